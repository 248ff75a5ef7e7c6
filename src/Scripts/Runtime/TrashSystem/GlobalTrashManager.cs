/*
 * The scene-wide register of trash objects, whose members turn each registered trash item into a
 * reputation change through the ranged base manager. Adding and removing an item apply the same
 * clamped amount, in opposite directions, and then raise ChangeTrashAmount. TryThrowTrash
 * rate-limits how often characters may drop trash and picks the prefab they drop.
 * GetTrashObjectByDistance finds the nearest registered item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.ReputationSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public sealed class GlobalTrashManager : RangedObjectReputationManager, IGlobalTrashManager, IGameService
    {
        // private
        private readonly List<Trash> _sceneTrashObjects = new List<Trash>();
        [field: SerializeField] public int MaxMultipliedTrashReputation { get; private set; } = 10;

        // public

        public int TrashSubtractAmount => CurrentReputationAmount;
        public Action ChangeTrashAmount { get; set; } = null;

        // private

        private float _nextThrowTrashTime;
        [SerializeField] private float throwTrashDelay = 5f;

        [SerializeField] private List<Trash> charactersTrash = new List<Trash>();

        // base methods

        private void Awake()
        {
            // Drops any handler assigned before Awake, so subscribers must attach after this runs.
            ChangeTrashAmount = null;
        }

        // IGlobalTrashManager

        public void AddTrashObject(Trash trash)
        {
            if (_sceneTrashObjects.Contains(trash)) return;

            _sceneTrashObjects.Add(trash);
            // Only negative reputation counts, and it is capped at MaxMultipliedTrashReputation.
            // For example, with a cap of 10, a value of -25 adds -10, a value of -4 adds -4, and
            // any positive value adds 0.
            AddReputation(Mathf.Clamp(trash.Reputation,-MaxMultipliedTrashReputation, 0));
            ChangeTrashAmount?.Invoke();
        }

        public void RemoveTrashObject(Trash trash)
        {
            if (!_sceneTrashObjects.Contains(trash)) return;

            _sceneTrashObjects.Remove(trash);
            // The same clamp as in AddTrashObject, so the two calls cancel out as long as
            // trash.Reputation returns the same value at both times.
            SubtractReputation(Mathf.Clamp(trash.Reputation, -MaxMultipliedTrashReputation, 0));
            ChangeTrashAmount?.Invoke();
        }

        public bool ExistsTrashInScene()
        {
            return _sceneTrashObjects.Any();
        }

        public int GetSceneTrashCount()
        {
            return _sceneTrashObjects.Count;
        }

        public bool TryThrowTrash(out Trash trashPrefab)
        {
            trashPrefab = null;
            // A throw is allowed only once the delay has passed and the reputation is above the
            // base minimum. With a delay of 5, a success at t=12 blocks every later call until
            // after t=17. charactersTrash must hold at least one prefab by then.
            if (_nextThrowTrashTime < Time.time && CurrentReputationAmount > MinObjectReputation)
            {
                _nextThrowTrashTime = Time.time + throwTrashDelay;
                trashPrefab = charactersTrash[Random.Range(0, charactersTrash.Count)];
                return true;
            }

            return false;
        }

        public Trash GetTrashObjectByDistance(Vector3 position)
        {
            // Sorts every registered item by distance and takes the closest one. It returns null
            // when none are registered.
            return _sceneTrashObjects.OrderBy(x => Vector3.Distance(position, x.transform.position)).FirstOrDefault();
        }
    }
}
