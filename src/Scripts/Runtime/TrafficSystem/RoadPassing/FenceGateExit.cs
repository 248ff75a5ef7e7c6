/*
 * Lets vehicles leave through one gate socket, which may hold a manual gate, an automatic gate or
 * nothing. Vehicles register through TryPass or TryInstantPass, which add them to a pass list and
 * restart the wait timers. Each Update refreshes player range, drops vehicles that reached the
 * exit point, and drives the gate from that list. A manual close request waits until the list is
 * empty, while an automatic gate opens for waiting vehicles and closes once none remain.
 * TryInstantPass also applies timeouts that may break a manual gate, and the worker methods let
 * one worker at a time operate it.
 */
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.TrashSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    public class FenceGateExit : MonoBehaviour, IFenceGateExit
        ,IGameService,IFenceGateExitWorkerInteract
    {
        /// <summary>
        /// Distance within which the player counts as in range. While the player is in range, the
        /// out-of-range timer keeps restarting.
        /// </summary>
        [SerializeField] private float _playerRange = 20f;

        /// <summary>
        /// With no gate built and the player in range, vehicles get through after this many
        /// seconds.
        /// </summary>
        [SerializeField] private float _maxWaitTimeBrockenGate = 5f;
        /// <summary>
        /// Seconds out of range after which an opened manual gate lets a vehicle through, or after
        /// which a closed one breaks.
        /// </summary>
        [SerializeField] private float _maxWaitTimeOpenedGateOutOfRange = 10f;
        [SerializeField] private float _maxWaitTimeClosedGateOutOfRange = 20f;
        /// <summary>
        /// Seconds since the last vehicle joined after which an opened manual gate lets it pass, or
        /// a closed one breaks, even with the player nearby.
        /// </summary>
        [SerializeField] private float _maxWaitTimeOpenedGateInRange= 20f;
        [SerializeField] private float _maxWaitTimeClosedGateInRange= 40f;

        [SerializeField] private Transform _exitPoint;
        [SerializeField] private Transform _gateInteractionPosition;
        [SerializeField] private Transform _gateCollectMoneyPosition;

        [SerializeField] private TrashPickUp _brokenFenceGate;
        [SerializeField] private NotificationSender brokenGateNotification;
        [SerializeField] private NotificationSender gateQueueNotification;

        private Socket _socket;
        /// <summary>
        /// Time the most recent vehicle joined the pass list.
        /// </summary>
        private float _startCheckTime;
        /// <summary>
        /// Refreshed every frame the player is in range, and also whenever a vehicle joins.
        /// </summary>
        private float _lastTimePlayerInRange;
        /// <summary>
        /// Scratch list so ClearPassedVehicles removes entries only after it finishes iterating.
        /// </summary>
        private List<IGateVehicleUser> _toRemove=new List<IGateVehicleUser>();
        private List<IGateVehicleUser> _passVehicles=new List<IGateVehicleUser>();
        private bool _playerInRange;
        private Transform _playerTransform;
        private ManualFenceGate _manualFenceGate;
        private AutomaticFenceGate _automaticFenceGate;
        
        /// <summary>
        /// Set by a close interaction or CloseByWorker. The manual gate actually closes only when
        /// no vehicles remain.
        /// </summary>
        private bool _isCloseRequested;

        /// <summary>
        /// Worker currently holding the gate, or null when the gate is free.
        /// </summary>
        private GameObject _worker;

        private void Awake()
        {
            _socket = GetComponentInChildren<Socket>();
            _socket.OnBuild += OnAddGate;
            _socket.OnRemove += OnRemoveGate;

            // A gate built before this component woke raises no OnBuild, so it is picked up here.
            if (_socket.SocketBuildable != null)
            {
                OnAddGate();
            }
        }

        private void Update()
        {
            CheckPlayerInRange();
            ClearPassedVehicles();
            if (_manualFenceGate)
            {
                UpdateManualFenceGate();
            }
            else if (_automaticFenceGate)
            {
                UpdateAutomaticFenceGate();
            }
        }

        private void CheckPlayerInRange()
        {
            if (!_playerTransform)
            {
                // The scene is searched until a Player exists, and the transform is then cached.
                var playerInstance = FindObjectOfType<Player>();
                
                if(playerInstance)
                {
                    _playerTransform = playerInstance.transform;
                }
                else
                {
                    _playerInRange = false;
                    return;
                }
            }

            _playerInRange = Vector3.Distance(transform.position, _playerTransform.position) <= _playerRange;

            if (_playerInRange)
            {
                _lastTimePlayerInRange = Time.time;
            }
                
        }

        private void ClearPassedVehicles()
        {
            foreach (var vehicleUser in _passVehicles)
            {
                if (vehicleUser == null)
                {
                    continue;
                }
                // A vehicle within 5 units of the exit point has passed. Null entries are skipped
                // and stay in the list.
                if (Vector3.Distance(_exitPoint.position, vehicleUser.VehiclePosition)<5)
                {
                    _toRemove.Add(vehicleUser);
                }
            }

            // Removal happens after the loop, because changing a List during foreach throws.
            if (_toRemove.Any())
            {
                foreach (var toRemoveVehicleUser in _toRemove)
                {
                    _passVehicles.Remove(toRemoveVehicleUser);
                }
                _toRemove.Clear();
            }
        }

        private void OnAddManualGate(ManualFenceGate gate)
        {
            _manualFenceGate=gate;
            _manualFenceGate.OnOpenCloseInteract += OnManualGateOpenCloseInteract;
        }

        private void OnManualGateOpenCloseInteract()
        {
            var gateState=_manualFenceGate.CurrentGateState;

            // For Open or Opened, closing is only requested, so vehicles still in the list can
            // finish passing.
            if (gateState is FenceGateState.Opened
                or FenceGateState.Open)
            {
                _isCloseRequested = true;
            }
            else if(gateState is FenceGateState.Close
                    or FenceGateState.Closed)
            {
                // For Close or Closed, the gate opens at once.
                _manualFenceGate.Open();
            }
        }

        private void OnRemoveManualGate()
        {
            _isCloseRequested = false;
            _manualFenceGate = null;
        }

        private void UpdateManualFenceGate()
        {
            // Example: the player asks to close while two vehicles wait. The gate stays open until
            // ClearPassedVehicles has removed both.
            if (_isCloseRequested&&_passVehicles.Count==0)
            {
                CloseActiveGate();
            }
        }

        private void OnAddAutomaticGate(AutomaticFenceGate gate)
        {
            _automaticFenceGate=gate;
        }

        private void OnRemoveAutomaticGate()
        {
            _isCloseRequested = false;
            _automaticFenceGate = null;
        }

        private void UpdateAutomaticFenceGate()
        {
            var isWaitingVehicles=_passVehicles.Any();

            // Acts only when the state is exactly Closed or Opened. Any other state is left for a
            // later frame.
            switch (isWaitingVehicles)
            {
                case true when _automaticFenceGate.CurrentGateState is FenceGateState.Closed:
                    _automaticFenceGate.Open();
                    return;
                case false when _automaticFenceGate.CurrentGateState is FenceGateState.Opened:
                    _automaticFenceGate.Close();
                    break;
            }
        }

        private void CloseActiveGate()
        {
            if (_manualFenceGate)
            {
                _manualFenceGate.Close();
            }

            // The request is used up once the close is issued.
            _isCloseRequested = false;
        }

        private bool IsOpenedActiveGate()
        {
            // Only the exact Opened state counts, so a gate still in Open does not let TryPass
            // succeed.
            if (_manualFenceGate!=null&&_manualFenceGate.CurrentGateState==FenceGateState.Opened)
            {
                return true;
            }
            if (_automaticFenceGate!=null&&_automaticFenceGate.CurrentGateState==FenceGateState.Opened)
            {
                return true;
            }
            return false;
        }

        private void OnAddGate()
        {
            // If the buildable has both components, the manual gate is the one used.
            if (_socket.SocketBuildable.TryGetComponent<ManualFenceGate>(out var manualFenceGate))
            {
                OnAddManualGate(manualFenceGate);
            }
            else if(_socket.SocketBuildable.TryGetComponent<AutomaticFenceGate>(out var automaticFenceGate))
            {
                OnAddAutomaticGate(automaticFenceGate);
            }
        }

        private void OnRemoveGate()
        {
            if (_manualFenceGate)
            {
                OnRemoveManualGate();
            }
            else if (_automaticFenceGate)
            {
                OnRemoveAutomaticGate();
            }
        }

        // -- Break Gate Logic
        private void SpawnBrokenFenceGate()
        {
            // The broken piece spawns at the socket's position and rotation.
            var socketTransform = _socket.transform;
            Instantiate(_brokenFenceGate, socketTransform.position, socketTransform.rotation);
        }

        // Interface:

        // ------- Worker -------------
        public FenceGateState GetCurrentState()
        {
            if (_manualFenceGate)
            {
                return _manualFenceGate.CurrentGateState;
            }
            if (_automaticFenceGate)
            {
                return _automaticFenceGate.CurrentGateState;
            }
            
            // With no gate built the exit reports Opened, which matches TryPass letting vehicles
            // through.
            return FenceGateState.Opened;
        }
        public Vector3 GetGateInteractionPosition()
        {
            return _gateInteractionPosition.position;
        }

        public Quaternion GetGateInteractionRotation()
        {
            return _gateInteractionPosition.rotation;
        }

        public Vector3 GetGateCollectMoneyPosition()
        {
            return _gateCollectMoneyPosition.position;
        }

        public Quaternion GetGateCollectMoneyRotation()
        {
            return _gateCollectMoneyPosition.rotation;
        }

        public bool CanStartUseByWorker(GameObject worker)
        {
            // True only when a manual gate exists and either no worker holds it or the caller
            // already does. A destroyed worker object counts as free through Unity's null check.
            return ((!_worker||worker==_worker)&&_manualFenceGate);
        }

        public void StartUseByWorker(GameObject worker)
        {
            _worker = worker;
        }

        public void EndUseByWorker()
        {
            _worker = null;
        }

        public void OpenByWorker()
        {
            if (_manualFenceGate)
            {
                var gateState=_manualFenceGate.CurrentGateState;
                if(gateState is FenceGateState.Close
                    or FenceGateState.Closed)
                {
                    // Opening cancels any pending close request.
                    _isCloseRequested=false;
                    _manualFenceGate.Open();
                }
            }
        }

        public void CloseByWorker()
        {
            if (_manualFenceGate)
            {
                var gateState=_manualFenceGate.CurrentGateState;

                if (gateState is FenceGateState.Open
                    or FenceGateState.Opened)
                {
                    // As with the player, the actual close waits for an empty pass list.
                    _isCloseRequested = true;
                }
            }
        }


        public bool TryGetPayVehicle(out IGateVehicleUser gateVehicleUser)
        {
            // Returns the first vehicle in join order that reports ReadyToPay, or null when none
            // does.
            gateVehicleUser = _passVehicles.FirstOrDefault(x => x.ReadyToPay());
            return gateVehicleUser!=null;
        }

        public bool IsWorker()
        {
            // Unity object truthiness: true while a worker is set and not destroyed. The two
            // methods below work the same way for the gates.
            return _worker;
        }

        public bool IsManualPay()
        {
            return _manualFenceGate;
        }

        public bool IsAutomaticPay()
        {
            return _automaticFenceGate;
        }

        public bool IsPlayerInRange()
        {
            return _playerInRange;
        }

        public void BreakGate()
        {
            // Only a manual gate can break.
            if (!_manualFenceGate) return;

            brokenGateNotification.Send("", true);
            var structure=_manualFenceGate.GetComponent<StructureBuildable>();
            // Removes the gate's structure part from the socket's structure, then spawns the
            // broken piece in its place.
            _socket.SocketsStructure.RemovePart(structure);
            SpawnBrokenFenceGate();
        }

        public bool TryInstantPass(IGateVehicleUser vehicle)
        {
            // The vehicle is registered first, so the timers below count from its first call.
            AddWaitingVehicle(vehicle);

            var hasActiveGate=_manualFenceGate || _automaticFenceGate;

            // With no gate and no player nearby, the vehicle passes at once.
            if (!hasActiveGate&&!_playerInRange)
            {
                return true;
            }

            if (!hasActiveGate&&_playerInRange&&Time.time - _startCheckTime >= _maxWaitTimeBrockenGate)
            {
                return true;
            }


            // Without a manual gate this falls back to Closed. Every check below also needs a
            // manual gate, so an automatic gate always returns false here.
            var gateState=_manualFenceGate!=null ? _manualFenceGate.CurrentGateState : FenceGateState.Closed;
            // Time since the player was last in range; with the 10 s and 20 s limits, a closed gate
            // left alone for 20 s breaks.
            var timeOutOfRange=Time.time - _lastTimePlayerInRange;
            // Time since the last vehicle joined. A player standing by a closed gate keeps
            // timeOutOfRange near 0, so the gate breaks only once 40 s have passed.
            var elapsedTime=Time.time - _startCheckTime;
            
            if (_manualFenceGate&&gateState is FenceGateState.Closed&&
                timeOutOfRange >= _maxWaitTimeClosedGateOutOfRange)
            {
                BreakGate();
                return true;
            }
            // An opened gate left 10 s out of range lets the vehicle through without breaking.
            if (_manualFenceGate&&gateState is FenceGateState.Opened&&
                timeOutOfRange >= _maxWaitTimeOpenedGateOutOfRange)
            {
                return true;
            }

            if (_manualFenceGate&&gateState is FenceGateState.Closed&&
                elapsedTime >= _maxWaitTimeClosedGateInRange)
            {
                BreakGate();
                return true;
            }
            if (_manualFenceGate&&gateState is FenceGateState.Opened&&
                elapsedTime >= _maxWaitTimeOpenedGateInRange)
            {
                return true;
            }

            // States other than Opened and Closed never trigger a timeout.
            return false;
        }

        public bool TryPass(IGateVehicleUser vehicle)
        {
            AddWaitingVehicle(vehicle);

            // With no gate built, a vehicle always passes.
            if (_manualFenceGate == null&&_automaticFenceGate==null)
            {
                return true;
            }

            if (IsOpenedActiveGate())
            {
                return true;
            }
            
            return false;
        }

        private void AddWaitingVehicle(IGateVehicleUser vehicle)
        {
            // Repeated calls every frame are ignored, so they do not keep resetting the timers.
            if (_passVehicles.Contains(vehicle))
            {
                return;
            }

            // Notifies only when a manual gate needs someone and neither the player nor a worker
            // is there.
            if (!_playerInRange&&_worker==null&&_manualFenceGate)
            {
                gateQueueNotification.Send("", true);
            }
            
            _passVehicles.Add(vehicle);
            _startCheckTime = Time.time;
            // Also restarts the out-of-range timer, so the out-of-range limits never count from
            // before the vehicle arrived.
            _lastTimePlayerInRange = Time.time;
        }

        public void RemoveVehicle(IGateVehicleUser vehicle)
        {
            if (_passVehicles.Contains(vehicle))
            {
                _passVehicles.Remove(vehicle);
            }
        }
    }
}
