/*
 * Controls a parking customer's car through its BaseStateMachine. Every Start method other than
 * StartPatrol configures one state with a route, parking lot or payment, switches to it, and
 * reactivates the vehicle collider. Awake builds a CarAIData carrying the front and back points
 * and gives it to all six registered states. Setup must run before anything that uses the parking
 * lot or the driver, since it stores the lot and picks the CharacterView. Damage records the
 * damage data, knocks out the nearest wheel or the door, and makes the later payment use the
 * damage cost instead of the hourly charge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites.Materials;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using Plugins.EditorAttributes;
using UnityEngine;
using UnityEngine.Playables;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents
{
    public class VehicleElement : MonoBehaviour
    {
        [SerializeField] private CarSoundsUtils _soundUtils;
        [SerializeField] private VehicleHonkManager _honkManager;

        [SerializeField] private VehicleAnimationData _animationData;

        /// <summary>
        /// Groups the inspector-assigned anchor transforms; the front and back points go into
        /// CarAIData, and the character points are exposed to callers.
        /// </summary>
        [Serializable]
        public class VehiclePoints
        {
            public VehiclePoint FrontPoint;
            public VehiclePoint BackPoint;

            public VehiclePoint InitialCharacterPoint;
            public VehiclePoint FinalCharacterPoint;
        }

        /// <summary>
        /// Reads position and rotation from the transform on every access, so the values follow the
        /// moving car.
        /// </summary>
        [Serializable]
        public class VehiclePoint
        {
            public Transform PointTransaform;
            public Vector3 Position => PointTransaform.position;
            public Quaternion Rotation => PointTransaform.rotation;
        }

        /// <summary>
        /// Door animation data exposed through AnimationData; the two rotations are stored values,
        /// not read from Door.
        /// </summary>
        [Serializable]
        public class VehicleAnimationData
        {
            public CarSoundsUtils Sounds;
            public Transform Door;

            public PlayableAnimations Playable;

            public Quaternion InitialRotation;
            public Quaternion DesiredRotation;
        }

        [Serializable]
        public class PlayableAnimations
        {
            public PlayableDirector Director;
            public PlayableAsset EnterAnimation;
        }

        [SerializeField] private VehiclePoints _vehiclePoints;

        [SerializeField] private VehicleWheels _wheelsTr;

        public VehiclePoint InitialCharacterPoint => _vehiclePoints.InitialCharacterPoint;
        public VehiclePoint FinalCharacterPoint => _vehiclePoints.FinalCharacterPoint;
        public VehicleAnimationData AnimationData => _animationData;
        public VehicleWheels WheelsTr => _wheelsTr;
        public View VehicleDoor => _doorView;

        private BaseStateMachine _stateMachine;
        private VehicleDoorColor _doorColor;

        private CarAIData _carAI;
        private CharacterView _character;
        private MaterialColorPicker _materialColorPicker;

        private ParkingLot _currentParkingLot;
        private Action _onFinishCurrentState;

        private Material _vehicleMaterialInstance;

        [SerializeField] private View _doorView;
        [SerializeField] private List<CharacterView> _characterViews = new List<CharacterView>();

        /// <summary>
        /// Only ever set to true here, by Damage or DamageVehicle, and nothing in this class clears
        /// it.
        /// </summary>
        public bool IsDamaged { get; private set; }

        /// <summary>
        /// Set only by Damage, and read by DamagedCost and by the damaged branch of
        /// StartPayingWaiting.
        /// </summary>
        private CarDamageData _damageData;

        [SerializeField] private int _index;
        [SerializeField] private GameObject _vehicleCollider;

        /// <summary>
        /// Stored by StartPayingWaiting and read only by DebugInfo.
        /// </summary>
        private float _waitedHours;

        public int Index => _index;

        private void Awake()
        {
            // The points must be set before SetupStateMachine, which hands this same instance to
            // every state.
            _carAI = new CarAIData()
            {
                FrontPoint = _vehiclePoints.FrontPoint,
                BackPoint = _vehiclePoints.BackPoint
            };

            _materialColorPicker = GetComponentInChildren<MaterialColorPicker>();

            SetupStateMachine();
        }

        private void SetupStateMachine()
        {
            _stateMachine = GetComponent<BaseStateMachine>();
            _stateMachine.AddState<CarPatrolState>(GetComponent<CarPatrolState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarFollowPathState>(GetComponent<CarFollowPathState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarIdleState>(GetComponent<CarIdleState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarParkingEnterState>(GetComponent<CarParkingEnterState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarParkingExitState>(GetComponent<CarParkingExitState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarPayingWaitingState>(GetComponent<CarPayingWaitingState>()).SetupCarState(_carAI);
        }

        public void Setup(int characterID, ParkingLot parkingLot)
        {
            _currentParkingLot = parkingLot;

            // Falls back to the first view when no Index matches, for example ID 7 with views
            // indexed 0 to 2; First throws if the list is empty.
            _character = _characterViews.FirstOrDefault(x => x.Index == characterID);

            if (_character == null)
            {
                _character = _characterViews.First();
            }
        }

        public void OnRayGunDestroy()
        {
            if (_honkManager)
            {
                _honkManager.Disable();
            }

            // Uses the lot stored by Setup, so Setup must have run first.
            _currentParkingLot.Release();
        }

        public void StartPatrol()
        {
            _stateMachine.SwitchState<CarPatrolState>();
        }

        public void DisableCollider()
        {
            // For a GameObject, .gameObject returns the object itself, so this checks the
            // collider's own active flag.
            if (_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(false);
            }
        }

        public void StopEngine()
        {
            _character.Disable();
            // Entering CarIdleState is what CarLightningsManager treats as being parked.
            _stateMachine.SwitchState<CarIdleState>();
        }

        public void StartMoveToParking(ParkingLot necessaryLot, SplinePoint startSplinePoint, Action onFinish)
        {
            _onFinishCurrentState = onFinish;
            _character.Enable();
            // The target is the lot's entry point and the start point goes second, the order every
            // CarFollowPathState setup here uses.
            _stateMachine.GetState<CarFollowPathState>().Setup(necessaryLot.GetEntryPoint(), startSplinePoint, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();

            // Reactivates the collider that DisableCollider may have switched off, a step every
            // movement start repeats.
            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void SetMaterial(Material material)
        {
            _vehicleMaterialInstance = material;
            _materialColorPicker.SetVehicleMaterial(material);
        }

        public void StartParkingExit(Action onFinish)
        {
            // Stops any alarm before the car leaves the lot.
            ToggleAlarm(false);
            _character.Enable();
            _onFinishCurrentState = onFinish;

            _stateMachine.GetState<CarParkingExitState>().Setup(onFinish);
            _stateMachine.SwitchState<CarParkingExitState>();

            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void StartMoveToExit(SplinePoint parkingExitPoint, Action onFinish)
        {
            _onFinishCurrentState = onFinish;
            // Routes from the stored lot's exit point to parkingExitPoint.
            _stateMachine.GetState<CarFollowPathState>().Setup(parkingExitPoint, _currentParkingLot.GetExitPoint(), onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();

            // Honking is started only here, and StartPayingWaiting and OnRayGunDestroy stop it.
            if (_honkManager)
            {
                _honkManager.Enable(_soundUtils);
            }

            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void StartParkingEnter(Action onFinish)
        {
            _onFinishCurrentState = onFinish;
            _stateMachine.GetState<CarParkingEnterState>().Setup(_currentParkingLot, onFinish);
            _stateMachine.SwitchState<CarParkingEnterState>();

            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void StartPayingWaiting(float waitedHours, float waitPayingTime, Action onFinish)
        {
            if (_honkManager)
            {
                _honkManager.Disable();
            }

            _onFinishCurrentState = onFinish;
            _waitedHours = waitedHours;
            // The cast truncates: 12.5 per hour for 3.5 hours is 43.75, charged as 43.
            int cost = (int)(_currentParkingLot.GetCostPerHour() * waitedHours);
            // Damage replaces the hourly charge entirely, whatever the waited hours.
            if (IsDamaged)
            {
                cost = _damageData.Cost;
            }

            _stateMachine.GetState<CarPayingWaitingState>().Setup(cost, waitPayingTime, onFinish);
            _stateMachine.SwitchState<CarPayingWaitingState>();

            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void StartMoveToPool(SplinePoint start, SplinePoint finish, Action onFinish)
        {
            DebugInfo();
            _onFinishCurrentState = onFinish;

            _stateMachine.GetState<CarFollowPathState>().Setup(finish, start, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();

            if (!_vehicleCollider.gameObject.activeSelf)
            {
                _vehicleCollider.SetActive(true);
            }
        }

        public void ToggleAlarm(bool isPlaying)
        {
            _soundUtils.ToggleAlarm(isPlaying);
        }

        public void Damage(Vector3 position, CarDamageData damageData)
        {
            _damageData = damageData;
            IsDamaged = true;

            // Any damage type other than WheelDamage falls through to the door.
            if (_damageData.Type == CarDamageType.WheelDamage)
            {
                OnWheelDamage(position);
                return;
            }

            OnDoorDamage();
        }

        private void OnWheelDamage(Vector3 position)
        {
            // Sorts every CarWheelDamageable under this car by distance to the hit point and
            // disables the closest; when there are none, nothing happens.
            var damageable = GetComponentsInChildren<CarWheelDamageable>().ToList()
                .OrderBy(x => Vector3.Distance(x.transform.position, position)).ToList();

            damageable.FirstOrDefault()?.Disable();
        }

        private void OnDoorDamage()
        {
            _doorView.Disable();

            // Records the material from SetMaterial as the door colour in the damage data; it is
            // null if SetMaterial was never called.
            _doorColor = new VehicleDoorColor()
            {
                Material = _vehicleMaterialInstance
            };

            _damageData.DoorColor = _doorColor;
        }

        public int DamagedCost()
        {
            // Valid only after Damage has stored damage data.
            return _damageData.Cost;
        }

        [Button]
        public void DamageVehicle()
        {
            // Sets the flag without storing damage data, unlike Damage.
            IsDamaged = true;
        }

        private void DebugInfo()
        {
            Debug.Log("=============================");
            Debug.Log("> Time: " + _waitedHours.ToString());
            Debug.Log("> Cost per hour : " + _currentParkingLot.GetCostPerHour().ToString());
            // Logs the untruncated product, so it can read 43.75 where StartPayingWaiting charged
            // 43, and it does not reflect any damage cost.
            Debug.Log("> Total cost : " + (_currentParkingLot.GetCostPerHour() * _waitedHours).ToString());
            Debug.Log("=============================");
        }
    }

    /// <summary>
    /// Serializable wrapper for the wheel transforms, exposed through WheelsTr.
    /// </summary>
    [Serializable]
    public class VehicleWheels
    {
        public List<Transform> Wheels = new List<Transform>();
    }
}
