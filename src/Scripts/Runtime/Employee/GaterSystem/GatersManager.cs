/*
 * Spawns, tracks and removes gate operators per work shift as an IWorkerManager. StartHire
 * instantiates the prefab under this object at the hire point and stores the new worker by shift.
 * StartWork and EndWork look the worker up by shift, so StartHire must have been called for that
 * shift first, or the dictionary indexer throws.
 */
using _Project.Scripts.Runtime.Employee.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem
{
    public class GatersManager : MonoBehaviour, IWorkerManager
    {
        [SerializeField] 
        private Gater _gaterPrefab;

        [SerializeField] 
        private Transform _hirePosition = default;

        [SerializeField] 
        private Transform _startWorkPosition = default;
        
        [SerializeField]
        private Transform _pausePosition;

        private Dictionary<WorkShiftData, Gater> _activeWorkers = new Dictionary<WorkShiftData, Gater>();
        
        public void StartHire(WorkShiftData shiftData)
        {
            var gater = Instantiate(_gaterPrefab, transform);
            gater.transform.position = _hirePosition.position;
            // Assigning through the indexer replaces any worker already stored for this shift
            // instead of throwing.
            _activeWorkers[shiftData] = gater;

            gater.Hire(_startWorkPosition.position, _pausePosition);
        }

        public void StartWork(WorkShiftData shiftData)
        {
            _activeWorkers[shiftData].StartWork();
        }

        public void EndWork(WorkShiftData shiftData)
        {
            var gater = _activeWorkers[shiftData];
            // The worker walks back to the hire point, and only when it arrives is it removed from
            // the dictionary and destroyed.
            gater.EndWork(_hirePosition.position, () =>
            {
                _activeWorkers.Remove(shiftData);
                Destroy(gater.gameObject);
            });
        }
    }
}
