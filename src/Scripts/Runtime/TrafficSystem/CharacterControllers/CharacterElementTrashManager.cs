/*
 * Spawns a single trash object beside a character. The prefab comes either from an inspector table
 * that maps supply items to trash prefabs or from the global trash manager. Awake caches the
 * NavMeshAgent and Animator and resolves IGlobalTrashManager, so the public SpawnTrash methods
 * need Awake to have run first. Both paths end in the private overload, which plays the throw
 * animation, places the prefab and sets a flag that is never cleared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class CharacterElementTrashManager : MonoBehaviour
    {
        /// <summary>
        /// Inspector row pairing a supply item definition with the trash prefab dropped after that
        /// supply is used.
        /// </summary>
        [Serializable]
        public record SupplyThrashLink
        {
            [SerializeField,DataReferenceDetails(HasAssetReference = true, HasNullElement = false)]  private DataIdReference<ItemDefinition> _supplyDefinition;
            [SerializeField] private Trash _trashPrefab;

            public DataIdReference<ItemDefinition> SupplyDefinition { get => _supplyDefinition; private set => _supplyDefinition = value; }

            public Trash TrashPrefab { get => _trashPrefab; private set => _trashPrefab = value; }
        }

        /// <summary>
        /// Searched in order, so for a supply listed twice only the first row counts.
        /// </summary>
        [SerializeField] private List<SupplyThrashLink> _supplyThrashLinks;
        [SerializeField] private float _randomRange = .25f;

        private IGlobalTrashManager _trashManager;
        private Animator _animator;
        private NavMeshAgent _agent;
        /// <summary>
        /// Set by the first spawn, after which CanSpawnTrash is false for the rest of this
        /// component's life.
        /// </summary>
        private bool _spawnedTrash = false;

        private static readonly int Throw = Animator.StringToHash("Throw");

        private void Awake()
        {
           
            _agent = GetComponent<NavMeshAgent>();
            _animator = GetComponent<Animator>();
            _trashManager = ServiceLocator.Get<IGlobalTrashManager>();
       
        }

        public bool CanSpawnTrash()
        {
            // The area test compares the string from GetCurrentNavMeshArea with a fixed value, so
            // trash only drops while the agent is on that area.
            return !_spawnedTrash && _agent.isActiveAndEnabled && _agent.GetCurrentNavMeshArea() == "8";
        }

        public void SpawnTrash(ItemDefinition supplyDefinition)
        {
            if (!CanSpawnTrash())
            {
                return;
            }
            
            
            // Matches on the referenced definition (Def); with no matching row nothing spawns and
            // the flag stays clear.
            var link = _supplyThrashLinks.FirstOrDefault(x => x.SupplyDefinition.Def == supplyDefinition);

            if (link == null)
            {
                return;
            }
            
            SpawnTrash(link.TrashPrefab);
        }

        public void SpawnTrash()
        {
            if (_trashManager.TryThrowTrash(
                    out var trash))
            {
                SpawnTrash(trash);
            }
        }

        private void SpawnTrash(Trash trashPrefab)
        {
            // Starts one unit above the pivot; e.g. a character at (10, 0, 5) with range 0.25
            // drops trash anywhere from (9.75, 1, 4.75) to (10.25, 1, 5.25), with a random yaw.
            var position = transform.position + Vector3.up;
            
            var trashPosition = GetRandomPositionInRange(position, _randomRange);
            
            var rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
            _animator.SetTrigger(Throw);
            Instantiate(trashPrefab, trashPosition, rotation);
            
            _spawnedTrash = true;
        }
        
        
        private Vector3 GetRandomPositionInRange(Vector3 center, float range)
        {
            var randomX = Random.Range(-range, range);
            var randomZ = Random.Range(-range, range);

            return center + new Vector3(randomX, 0f, randomZ);
        }
    }
}
