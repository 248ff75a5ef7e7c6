/*
 * Periodically spawns vending machine customers. The delay between attempts is a random value
 * between the min and max delays, divided by the current reputation level plus the number of
 * active machines, so higher reputation and more machines give more frequent customers. Each
 * spawned character goes to the machine granted by TryUseVendingMachine, returns to the spawn
 * point and is destroyed on arrival.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class VendingMachinesCharacters : MonoBehaviour
    {
        [SerializeField]
        private List<TemporaryCharacterElement> _characterElements = new List<TemporaryCharacterElement>();
        [SerializeField]
        private Transform _spawnPoint;
        [SerializeField]
        private float _spawnMinDelay = 20f;
        [SerializeField]
        private float _spawnMaxDelay = 20f;
        
        private IVendingMachinesManager _machinesManager;
        private IReputationManager _reputationManager;
        private float _currentTime;
        private float _randomSpawnDelay;
        
        private void Awake()
        {
            _machinesManager = ServiceLocator.Get<IVendingMachinesManager>();
            _reputationManager = ServiceLocator.Get<IReputationManager>();
            CalculateSpawnDelay();
        }

        private void CalculateSpawnDelay()
        {
            // E.g. min and max of 20, reputation level 2 and 3 active machines give 20 / 5 = 4
            // seconds.
            _randomSpawnDelay = UnityEngine.Random.Range(_spawnMinDelay,_spawnMaxDelay) / (_reputationManager.GetCurrentReputationLevel() + _machinesManager.GetActiveVendingMachines());
            print(_randomSpawnDelay);
        }
        
        private void Update()
        {
            // The timer resets after every attempt, including when no machine was available and
            // nothing spawned.
            if (_currentTime >= _randomSpawnDelay)
            {
                SpawnCharacter();
                CalculateSpawnDelay();
                _currentTime = 0;
            }

            _currentTime += Time.deltaTime;
        }
        
        private void SpawnCharacter()
        {
            if (_machinesManager.TryUseVendingMachine(out var vendingMachine))
            {
                var temporaryCharacter = Instantiate(_characterElements[UnityEngine.Random.Range(0, _characterElements.Count)], _spawnPoint.position, _spawnPoint.rotation);
                temporaryCharacter.transform.parent = transform;
                // The spawn point doubles as the return position, so customers walk back to where
                // they appeared.
                temporaryCharacter.Initialize(_machinesManager, vendingMachine, _spawnPoint, OnFinishCharacterMission);
            }
        }
        
        private void OnFinishCharacterMission(GameObject character)
        {
            Destroy(character);
        }
    }
}
