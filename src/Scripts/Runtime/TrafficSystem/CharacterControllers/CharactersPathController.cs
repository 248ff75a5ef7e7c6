/*
 * Keeps a pool of pedestrians moving between waypoints. Start spawns the day-sized pool, one
 * character every 0.05 seconds, then disables extras if the current time of day calls for fewer.
 * Each character reports arrival through SetPath, which re-targets it and tops up the active count
 * by enabling inactive pool members, or at night may retire the arriving character instead.
 * Characters are only disabled and re-enabled, never destroyed, so the pool never grows beyond the
 * day count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class CharactersPathController : MonoBehaviour
    {
        [SerializeField] 
        private int _dayCharactersCount = 20;
        [SerializeField] 
        private int _nightCharactersCount = 20;
        
        [SerializeField] 
        private List<CharacterNpcController> _characters = new List<CharacterNpcController>();
        [SerializeField]
        private List<Transform> _waypoints = new List<Transform>();
        [SerializeField]
        private Transform _charactersInstanceParent;
        /// <summary>
        /// Every spawned character, active or not; list order decides which inactive ones are
        /// re-enabled first.
        /// </summary>
        private List<CharacterNpcController> _movableCharacters = new List<CharacterNpcController>();


        private IEnumerator Start()
        {
            for (int i = 0; i < _dayCharactersCount; i++)
            {
               
                var spawnPoint = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
                // Spawn point and first destination are drawn independently, so a character can be
                // sent to the waypoint it stands on and report arrival on its next update.
                var character = Instantiate(_characters[UnityEngine.Random.Range(0, _characters.Count)], spawnPoint.position, Quaternion.identity);
                character.transform.SetParent(_charactersInstanceParent);
                
                var point = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
                character.MoveToPoint(point, SetPath);
                _movableCharacters.Add(character);
                
                yield return new WaitForSeconds(0.05f);
            }
            
            
            // Day or night is checked once here, after the whole pool exists.
            var neededCharacters = EnviroSkyMgr.instance.IsNight() ? _nightCharactersCount : _dayCharactersCount;
            // For example 20 active and a night target of 12 disables the first 8 active ones.
            var activeCharacters = _movableCharacters.FindAll(x => x.gameObject.activeSelf);
            var remainingCharacters = activeCharacters.Count - neededCharacters;

            if (remainingCharacters >0)
            {
                for (int i = 0; i < remainingCharacters; i++)
                {
                    activeCharacters[i].Disable();
                }
            }
          
        }
        

        private void SetPath(CharacterNpcController character)
        {
            
            // Day or night is read again at each arrival, so the population drifts toward the new
            // target as characters finish their paths.
            if (EnviroSkyMgr.instance.IsNight())
            {
                OnNightAction(character);
                return;
            }

            OnDayAction(character);
        }


        private void OnNightAction(CharacterNpcController character)
        {
            var activeCharactersList = _movableCharacters.FindAll(x => x.gameObject.activeSelf);


            // The count includes the arriving character; e.g. with a night target of 12 and 12
            // active it is disabled, leaving 11, and the next arrival keeps walking and enables
            // one more.
            if (_nightCharactersCount > activeCharactersList.Count)
            {
                var nextPoint = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
                character.MoveToPoint(nextPoint, SetPath);
                
                int missingPeopleCount = _nightCharactersCount - activeCharactersList.Count;
                int counter = 0;
                
                foreach (var characterNpc in _movableCharacters)
                {
                    if (counter >= missingPeopleCount)
                        return;
                  
                    if (!characterNpc.gameObject.activeSelf)
                    {
                        counter++;
                        // Enable comes before MoveToPoint because the agent must be active to take
                        // a destination, and the new target replaces the stale one before the
                        // character's next update.
                        characterNpc.Enable();
                        var point = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
                        characterNpc.MoveToPoint(point, SetPath);
                    }
                }
            }
            else
            {
                character.Disable();
            }

     
            
        }
        
        private void OnDayAction(CharacterNpcController character)
        {
            var activeCharactersList = _movableCharacters.FindAll(x => x.gameObject.activeSelf);
            var nextPoint = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
            // By day the arriving character always keeps walking; e.g. a target of 20 with 15
            // active re-enables the first 5 inactive characters in list order.
            character.MoveToPoint(nextPoint, SetPath);
            
            if (_dayCharactersCount > activeCharactersList.Count)
            {
                int missingPeopleCount = _dayCharactersCount - activeCharactersList.Count;
                int counter = 0;
                foreach (var characterNpcController in _movableCharacters)
                {
                    if (counter >= missingPeopleCount)
                        return;
                  
                    if (!characterNpcController.gameObject.activeSelf)
                    {
                        counter++;
                        characterNpcController.Enable();
                        var point = _waypoints[UnityEngine.Random.Range(0, _waypoints.Count)];
                        characterNpcController.MoveToPoint(point, SetPath);
                    }

         
                }
            }
        }
    }
}
