/*
 * Spawns one cleaner per work shift at the hire position, sends it toward the start-work position,
 * and tracks it under that shift's data. StartWork and EndWork look the cleaner up by shift, so
 * they need an earlier StartHire for the same shift. EndWork sends the cleaner back toward the
 * hire position, and the cleaner is removed and destroyed only in the completion callback.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Employee.Manager;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem
{
    public class CleanerManager : MonoBehaviour, IWorkerManager
    {
        [SerializeField] private Cleaner _cleanerPrefab;
        [SerializeField] private Transform _hirePosition;
        [SerializeField] private Transform _startWorkPosition;

        private Dictionary<WorkShiftData, Cleaner> _activeWorkers = new();

        public void StartHire(WorkShiftData shiftData)
        {
            Cleaner cleaner = Instantiate(_cleanerPrefab, transform);
            cleaner.transform.position = _hirePosition.position;

            _activeWorkers[shiftData] = cleaner;

            cleaner.Hire(_startWorkPosition.position);
        }

        public void StartWork(WorkShiftData shiftData)
        {
            _activeWorkers[shiftData].StartWork();
        }

        public void EndWork(WorkShiftData shiftData)
        {
            Cleaner cleaner = _activeWorkers[shiftData];
            cleaner.EndWork(_hirePosition.position, () =>
            {
                _activeWorkers.Remove(shiftData);
                Destroy(cleaner.gameObject);
            });
        }
    }
}
