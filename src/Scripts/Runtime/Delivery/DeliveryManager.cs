/*
 * Runs one delivery at a time. StartDelivery stores the items and spawns a truck, which drives
 * from the spawn point to the storage entry and waits for the storage doors to open, then locks
 * them. The truck then drives in along a spline, waits to unload, and finally drives out to the
 * base, where it is destroyed. Each stage's callback starts the next stage and records it in
 * TruckData.State. Unloading succeeds only when storage accepts the total weight; otherwise a
 * storage-full notification is sent and the truck is not sent away. The pending items and the
 * active flag are saved.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Delivery
{
    public class DeliveryManager : MonoBehaviour, IDeliveryManager, ISaveableComponent, IGameService
    {
        [SerializeField] private DeliveryTruck _deliveryTruckPrefab;
        [SerializeField] private TrafficSystem.RoadSystem.SplineSystem.Spline _storageEnterSpline;
        [SerializeField] private NotificationSender _deliveryArivedNotification;
        [SerializeField] private NotificationSender _storageFullNotification;

        private IDeliveryPoints _deliveryPoints;
        private IStorage _storage;
        private IStorageDoors _storageDoors;

        /// <summary>
        /// _isDeliveryActive stays true from StartDelivery until the items are unloaded, so
        /// CanStartDelivery refuses a second order meanwhile. _isArrivedAtPlace covers the span
        /// from arrival at the entry point until departure.
        /// </summary>
        private bool _isDeliveryActive = false;
        private bool _isArrivedAtPlace = false;

        private List<DeliveryItem> _deliveryItems = new List<DeliveryItem>();
        
        
        /// <summary>
        /// _truckData is the truck still working through the delivery. On unload it moves to
        /// _toDestroy, so a new delivery can create its own _truckData while the old truck drives
        /// away.
        /// </summary>
        private TruckData _truckData = null;
        private TruckData _toDestroy = null;

        private enum TruckState
        {
            MovetoStorage = 0,
            WaitStorageEnter = 1,
            StorageEnter = 2,
            WaitUnload = 3,
            StorageExit = 4,
            MoveToBase = 5,
        }

        private class TruckData
        {
            public DeliveryTruck Truck;
            public TruckState State;
        }

        private void Awake()
        {
            _deliveryPoints = ServiceLocator.Get<IDeliveryPoints>();
            _storage = ServiceLocator.Get<IStorage>();
            _storageDoors = ServiceLocator.Get<IStorageDoors>();
        }

        public bool IsActiveDelivery()
        {
            return _isDeliveryActive;
        }

        public bool IsArrivedAtPlace()
        {
            return _isArrivedAtPlace;
        }

        public bool CanStartDelivery()
        {
            return !IsActiveDelivery();
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, and TryUnloadPackages clears that
        /// list after unloading.
        /// </summary>
        public void StartDelivery(List<DeliveryItem> deliveryItems)
        {
            _isDeliveryActive = true;
            _deliveryItems = deliveryItems;

            SendTruck();
        }

        private DeliveryTruck SpawnTruck()
        {
            Transform spawnTransform = _deliveryPoints.SpawnPoint.transform;
            return Instantiate(_deliveryTruckPrefab, spawnTransform.position + Vector3.up, spawnTransform.rotation);
        }

        private void SendTruck()
        {
            _truckData = new TruckData();
            _truckData.Truck = SpawnTruck();

            _truckData.Truck.StartMoveToStorage(
                _deliveryPoints.SpawnPoint,
                _deliveryPoints.StorageEntryPoint, OnMoveToStorageFinish);

            _truckData.State = TruckState.MovetoStorage;
        }

        private void OnMoveToStorageFinish()
        {
            _isArrivedAtPlace = true;

            _deliveryArivedNotification.Send("", false);
            StartWaitStorageEnter();
        }
        
        private void StartWaitStorageEnter()
        {
            _truckData.State = TruckState.WaitStorageEnter;
            StartCoroutine(WaitStorageEnter());
        }

        /// <summary>
        /// Stops the engine and waits a fixed second, then WaitUntil polls IsOpened every frame.
        /// Once the doors are open they are locked before the truck drives in, and they stay locked
        /// until UnlockDoors runs three seconds after departure.
        /// </summary>
        IEnumerator WaitStorageEnter()
        {
            _truckData.Truck.StopEngine();

            yield return new WaitForSeconds(1f);

            yield return new WaitUntil(() => _storageDoors.IsOpened);

            _storageDoors.Lock();

            OnWaitStorageEnterFinish();
        }

        private void OnWaitStorageEnterFinish()
        {
            StartStorageEnter();
        }

        private void StartStorageEnter()
        {
            _truckData.State = TruckState.StorageEnter;
            _truckData.Truck.StartEnterStorageState(_storageEnterSpline, OnStorageEnterFinish);
        }

        private void OnStorageEnterFinish()
        {
            StartUnloadWaiting();
        }

        private void StartUnloadWaiting()
        {
            _truckData.State = TruckState.WaitUnload;
            _truckData.Truck.StartUnloadWaiting(OnUnloadWaitingFinish);
        }

        /// <summary>
        /// On a failed unload the method returns early and keeps _truckData, so the notification is
        /// not hidden, the truck does not leave, and the delivery stays active.
        /// </summary>
        private void OnUnloadWaitingFinish()
        {

            if (!TryUnloadPackages())
            {
                return;
            }
            
            _deliveryArivedNotification.Hide();

            _toDestroy = _truckData;
            _truckData = null;
            
            StartMoveToBase();

        }

        private bool TryUnloadPackages()
        {
            // Weight is checked for all items together, so either the whole delivery is added to
            // storage or none of it is.
            var dummyItems = _deliveryItems.Select((x => x.DummyItem));

            if (_storage.CheckWeight(dummyItems))
            {
                _isDeliveryActive = false;

                foreach (DeliveryItem deliveryItem in _deliveryItems)
                {
                    _storage.AddItem(new Item(deliveryItem.ItemDefinition, deliveryItem.Amount));
                }

                _deliveryItems.Clear();
                return true;
            }
            else
            {
                _storageFullNotification.Send("", true);
                return false;
            }
        }

        /// <summary>
        /// Captures the leaving truck in a local, so the callback destroys that truck even if
        /// _toDestroy changes before the truck arrives.
        /// </summary>
        private void StartMoveToBase()
        {
            _isArrivedAtPlace = false;
            _toDestroy.State = TruckState.MoveToBase;
            TruckData leaving = _toDestroy;
            _toDestroy.Truck.StartMoveToBase(_deliveryPoints.StorageExitPoint, _deliveryPoints.BasePoint,
                () => OnMoveToBaseFinish(leaving));
            // The doors unlock on a 3-second timer started at departure, not when the truck
            // reaches the base.
            Invoke(nameof(UnlockDoors), 3);
        }

        private void UnlockDoors()
        {
            _storageDoors.Unlock();
        }

        private void OnMoveToBaseFinish(TruckData leaving)
        {
            Destroy(leaving.Truck.gameObject);
            _toDestroy = null;
        }

        /// <summary>
        /// Null or empty input is returned from early, leaving the active flag false. SaveMembers
        /// writes an empty array whenever no items are pending.
        /// </summary>
        public void LoadMembers(object[] members)
        {
            if (members == null || members.Length == 0)
            {
                return;
            }


            _isDeliveryActive = (bool)members[0];

            if (_isDeliveryActive)
            {
                DeliveryItemsSaveData[] deliveryItems = (DeliveryItemsSaveData[])members[1];

                _deliveryItems = new List<DeliveryItem>();

                foreach (DeliveryItemsSaveData saveData in deliveryItems)
                {
                    _deliveryItems.Add(new DeliveryItem(
                        DataDefinition<ItemDefinition>.GetWithId(saveData.ItemID), saveData.ItemAmount));
                }

                // A loaded delivery always starts again from the spawn point, whatever step it had
                // reached when saved, once the scene has woken.
                Invoke(nameof(SendTruck), 0f);
            }
        }

        /// <summary>
        /// Writes an empty array when no items are pending; otherwise the layout is the active flag
        /// followed by the array of save entries.
        /// </summary>
        public object[] SaveMembers()
        {
            if (_deliveryItems == null || _deliveryItems.Count == 0)
            {
                return new object[0];
            }

            DeliveryItemsSaveData[] deliveryItems =
                _deliveryItems.Select(x => new DeliveryItemsSaveData(x.ItemDefinition, x.Amount)).ToArray();
            return new object[]
            {
                _isDeliveryActive,
                deliveryItems
            };
        }
    }
}
