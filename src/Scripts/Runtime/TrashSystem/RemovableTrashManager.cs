/*
 * Runs a paid garbage-truck service that clears every TrashContainer under this object.
 * StartRemovingTrash charges the price and spawns a truck that follows splines to the container
 * point. The truck then waits WaitingDelay seconds while the containers' trash is destroyed, and
 * finally drives to the base, where it is destroyed and the service becomes available again. Only
 * one truck exists at a time, held in _truckData. Callers are expected to check CanRemoveTrash
 * before starting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class RemovableTrashManager : MonoBehaviour, IRemoveTrashManager, IGameService
    {
        public int Price => _servicePrice;
        public bool IsActiveTrashRemoving { get; private set; }
        public bool CanStartRemovingTrash => !IsActiveTrashRemoving;

        [SerializeField] private GarbageTruck _truckPrefab;
        [SerializeField] private TrashTruckPoints _points;
        [SerializeField] private int _servicePrice;

        private TruckData _truckData;

        private ICurrencyManager _currencyManager;
        private List<TrashContainer> _containers = new();

        private enum TruckState
        {
            MoveToContainer,
            WaitUnload,
            MoveToBase
        }

        private class TruckData
        {
            public GarbageTruck Truck;
            public TruckState State;
        }

        private void Awake()
        {
            _currencyManager = ServiceLocator.Get<ICurrencyManager>();
        }

        public bool CanRemoveTrash()
        {
            // Both conditions must hold: enough currency for the price, and no run already in
            // progress.
            return _currencyManager.GetCurrencyAmount() >= _servicePrice && CanStartRemovingTrash;
        }

        public void StartRemovingTrash()
        {
            // This method itself checks neither the funds nor the busy flag. It sets the flag
            // first, so that CanRemoveTrash blocks a second run until the truck reaches the base.
            IsActiveTrashRemoving = true;
            _currencyManager.SubtractCurrency(_servicePrice);
            SendTruck();
        }

        private GarbageTruck SpawnTruck()
        {
            var point = _points.Spawn.transform;
            // The truck is spawned one unit above the spawn point and facing the same way as that
            // point.
            return Instantiate(_truckPrefab, point.position + Vector3.up, point.rotation);
        }

        private void SendTruck()
        {
            _truckData = new TruckData();
            _truckData.Truck = SpawnTruck();
            _truckData.Truck.StartMoveToContainer(_points.Spawn, _points.Container, OnMoveContainerFinish);
            _truckData.State = TruckState.MoveToContainer;
        }

        private void OnMoveContainerFinish()
        {
            StartLoadTrash();
        }

        private void StartLoadTrash()
        {
            _truckData.State = TruckState.WaitUnload;
            // The containers are gathered again on every run, at arrival time, so containers added
            // as children since the last run are included.
            _containers = GetComponentsInChildren<TrashContainer>().ToList();
            StartCoroutine(LoadTrashRoutine());
        }

        private IEnumerator LoadTrashRoutine()
        {
            // The delay uses scaled game time. Containers destroyed during the wait appear as null
            // and are skipped.
            yield return new WaitForSeconds(_points.WaitingDelay);
            _containers.ForEach(x =>
            {
                if (x != null)
                {
                    x.DestroyTrash();
                }
            });

            StartMoveToBase();
        }

        private void StartMoveToBase()
        {
            _truckData.State = TruckState.MoveToBase;
            _truckData.Truck.StartMoveToBase(_points.Exit, _points.Base, OnMoveToBaseFinish);
        }

        /// <summary>
        /// Ends the run: the flag is cleared, the truck is destroyed and the data reset, so that
        /// the next StartRemovingTrash starts fresh.
        /// </summary>
        private void OnMoveToBaseFinish()
        {
            IsActiveTrashRemoving = false;
            Destroy(_truckData.Truck.gameObject);
            _truckData = null;
        }
    }

    [System.Serializable]
    public class TrashTruckPoints
    {
        public float WaitingDelay;
        public SplinePoint Spawn;
        public SplinePoint Container;
        public SplinePoint Exit;
        public SplinePoint Base;
    }
}
