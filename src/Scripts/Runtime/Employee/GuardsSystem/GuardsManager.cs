/*
 * Spawns, tracks and removes guards per work shift as an IWorkerManager. StartHire must be called
 * for a shift first, because StartWork and EndWork look the guard up by that key and the
 * dictionary indexer throws if it is missing.
 */
using _Project.Scripts.Runtime.Employee.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem
{
    public class GuardsManager : MonoBehaviour, IWorkerManager
    {
        [SerializeField] 
        private Guard _guardPrefab;

        [SerializeField] 
        private Transform _hirePosition;

        [SerializeField] 
        private Transform _startWorkPosition;

        private Dictionary<WorkShiftData, Guard> _activeWorkers = new Dictionary<WorkShiftData, Guard>();

        public void StartHire(WorkShiftData shiftData)
        {
            var guard = Instantiate(_guardPrefab, transform);
            guard.transform.position = _hirePosition.position;
            _activeWorkers[shiftData] = guard;

            guard.Hire(_startWorkPosition.position);
        }

        public void StartWork(WorkShiftData shiftData)
        {
            _activeWorkers[shiftData].StartWork();
        }

        public void EndWork(WorkShiftData shiftData)
        {
            var guard = _activeWorkers[shiftData];
            // Removal and Destroy both wait for the callback that runs when the guard reaches the
            // hire point.
            guard.EndWork(_hirePosition.position,
                () =>
                {
                    _activeWorkers.Remove(shiftData);
                    Destroy(guard.gameObject);
                });
        }
    }
}
