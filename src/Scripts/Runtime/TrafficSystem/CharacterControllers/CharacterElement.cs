/*
 * Drives one parked visitor through a state machine: it leaves the vehicle on a timeline, queues
 * at and uses a vending machine if one is free, walks to a wander point and hides there, then
 * walks back and re-enters the vehicle. Setup must run before ExitVehicle, because the exit and
 * enter coroutines read the vehicle's animation data and director. ExitVehicle also sets the
 * wander point. The NavMeshAgent is switched off whenever a timeline or fixed animation moves the
 * character, and switched on again when each walking state starts. MoveToVehicle starts the
 * return, and its callback fires after the enter timeline's wait.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using Random = UnityEngine.Random;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    /// <summary>
    /// Each state is registered in Awake with enter, exit and update handlers. The serialized
    /// _index is exposed as Index for queue handling.
    /// </summary>
    public class CharacterElement : BaseStateMachine<ParkingNpcState>, IQueueElement
    {
        [SerializeField] private NavMeshAgent _agent;
        [SerializeField] private Animator _animator;
        [SerializeField] private CharacterLoanWaiting _loanWaitingInteractable;

        [SerializeField] private int _index;
        
        private IVendingMachinesManager _vendingMachinesManager;
        private VehicleElement.VehicleAnimationData _animationData;
        private VehicleElement _vehicleElement;

        public  int Index => _index;

        private static readonly int LocomotionSpeed = Animator.StringToHash("LocomotionSpeed");
        private static readonly int ExitCar = Animator.StringToHash("ExitCar");
        private static readonly int EnterCar = Animator.StringToHash("EnterCar");
        private static readonly int Drink = Animator.StringToHash("Drink");
        private static readonly int Purchase = Animator.StringToHash("Purchase");
        private static readonly int IsAngry = Animator.StringToHash("IsAngry");

        private Transform _movingPoint;
        private Transform _returningPoint;
        
        private Action _onReturnToCar;
        private SnackObject _snackObject;


        /// <summary>
        /// Arrival radius for the wander and return points. At or below this distance the walking
        /// states stop blending the walk and move on.
        /// </summary>
        private const float Threshold = 1.0f;
        /// <summary>
        /// Seconds ToggleDoor keeps slerping the door toward its target.
        /// </summary>
        private const float AnimationDuration = 1.75f;
        /// <summary>
        /// Seconds each exit or enter coroutine waits for its timeline before switching state or
        /// hiding the character.
        /// </summary>
        private const float AnimationWaiting = 5f;
        /// <summary>
        /// Seconds spent in the use state before drinking starts. It is copied into
        /// _remainingUseTime on each entry.
        /// </summary>
        private float _useTime = 8f;

        private CharacterElementTrashManager _trashManager;
        private VendingMachine _vendingMachine;
        private float _remainingUseTime;
        /// <summary>
        /// True while WaitDrink runs. It stops the wander state from hiding the character in the
        /// middle of a drink.
        /// </summary>
        private bool _drinking;

        /// <summary>
        /// Actual agent speed as a fraction of its maximum. For example, velocity 1.75 at speed 3.5
        /// gives 0.5.
        /// </summary>
        private float NormalizedSpeed =>  _agent.velocity.magnitude / _agent.speed;

        private void Awake()
        {
            // Resolved once here. ExitVehicle and AnimateExit both ask this manager for a machine.
            _vendingMachinesManager = ServiceLocator.Get<IVendingMachinesManager>();
            _trashManager =  GetComponent<CharacterElementTrashManager>();
            // The snack may be absent, so the use state and WaitDrink check it before touching it.
            _snackObject = GetComponentInChildren<SnackObject>();

            AddState(ParkingNpcState.ENTER_CAR, OnEnterEnterCarState, OnExitEnterCarState, OnUpdateEnterCarState);
            AddState(ParkingNpcState.EXIT_CAR, OnEnterExitCarState, OnExitExitCarState, OnUpdateExitCarState);
            AddState(ParkingNpcState.MOVE_TO_RANOM_POSTION, OnEnterMoveToRandomPositionState, OnExitMoveToRandomPositionState, OnUpdateMoveToRandomPositionState);
            AddState(ParkingNpcState.MOVE_TO_VEHICLE, OnEnterMoveToVehicleState, OnExitMoveToVehicleState, OnUpdateMoveToVehicleState);
            AddState(ParkingNpcState.MOVE_TO_VENDINGMACHINE, OnEnterMoveToVendingMachineState, OnExitMoveToVendingMachineState, OnUpdateMoveToVendingMachineState);
            AddState(ParkingNpcState.WAIT_TO_USE_WENDINGMACHINE, OnEnterWaitToUseMachineState, OnExitWaitToUseMachineState, OnUpdateWaitToUseMachineState);
            AddState(ParkingNpcState.USE_VENDINGMACHINE, OnEnterUseMachineState, OnExitUseVendingMachineState, OnUpdateUseVendingMachineState);
        }
        public void Setup(VehicleElement vehicleElement, VehicleElement.VehicleAnimationData vehicleAnimation)
        {
            _vehicleElement = vehicleElement;
            
            _animationData = vehicleAnimation;
            // Records the door's closed rotation so _CloseDoor can slerp back to it after
            // _OpenDoor has swung it.
            _animationData.InitialRotation = _animationData.Door.localRotation;
        }
        
        public void ExitVehicle(Transform movingPoint)
        {
            _vendingMachinesManager.TryUseVendingMachine(out _vendingMachine);
            
            _movingPoint = movingPoint;
            // Binds the current timeline's animation tracks to this animator and parents the
            // character under the director before EXIT_CAR plays it.
            UpdateTimeline();
            SetState(ParkingNpcState.EXIT_CAR);
        }

        public void MoveToVehicle(Transform returnPoint, Action onReturnToCar)
        {
            // Stored for AnimateEnter, which invokes it after hiding the character.
            _onReturnToCar = onReturnToCar;
            _returningPoint = returnPoint;
            
            SetState(ParkingNpcState.MOVE_TO_VEHICLE);
        }
        private void OnEnterEnterCarState()
        {
            _agent.enabled = false;
            // A damaged vehicle makes the visitor wait angrily for payment, and the enter
            // animation only starts from OnPay.
            if (_vehicleElement.IsDamaged)
            {
                WaitForPaying();
                return;
            }
            StartCoroutine(AnimateEnter());
        }

        private void OnUpdateEnterCarState()
        {
        }

        private void WaitForPaying()
        {
            _agent.enabled = false;
            _animator.SetBool(IsAngry, true);
            _loanWaitingInteractable.Enable(OnPay, _vehicleElement.DamagedCost());
        }
        private void OnPay()
        {
            StartCoroutine(AnimateEnter());
        }
        private void OnExitEnterCarState()
        {
        }

        private void OnEnterExitCarState()
        {
            StartCoroutine(AnimateExit());
        }

        private void OnUpdateExitCarState()
        {
        }

        private void OnExitExitCarState()
        {
            
        }

        private void OnEnterMoveToRandomPositionState()
        {
            // Every entry into the wander state drops trash first, then walks to the point given
            // to ExitVehicle.
            _trashManager.SpawnTrash();
            _agent.enabled = true;
            _agent.destination = _movingPoint.position;
        }

        private void OnUpdateMoveToRandomPositionState()
        {
            if (Vector3.Distance(transform.position, _movingPoint.position) > Threshold)
            {
                // Walk blend value: a near-zero speed gives 0, otherwise the speed is clamped
                // between 0.5 and 1. A normalized 0.3 plays at 0.5, and 0.8 plays at 0.8.
                var animationSpeed = (NormalizedSpeed < 0.01f) ? 0f : Mathf.Clamp(NormalizedSpeed, 0.5f, 1f);
                _animator.SetFloat(LocomotionSpeed, animationSpeed);
            }
            else if (!_drinking)
            {
                // Reaching the wander point hides the visitor, once any drink is finished, until
                // MoveToVehicle runs.
                _agent.enabled = false;
                gameObject.SetActive(false);
            }
        }

        private void OnExitMoveToRandomPositionState()
        {
        }

        private void OnEnterMoveToVendingMachineState()
        {
            _agent.enabled = true;
            // The queue is joined before its distance is asked for. That distance becomes the
            // stopping distance, so the agent halts at its place in line rather than at the
            // machine.
            _vendingMachine.JoinToQueue(this);
            _agent.stoppingDistance = _vendingMachine.GetQueueDistance(this);
            _agent.destination = _vendingMachine.VendingPlace.position;
        }

        private void OnUpdateMoveToVendingMachineState()
        {
            // A destroyed machine compares equal to null through Unity's overloaded equality,
            // which sends the visitor off to wander instead.
            if (_vendingMachine == null)
            {
                SetState(ParkingNpcState.MOVE_TO_RANOM_POSTION);
                return;
            }
            
            var distanceToVending = Vector3.Distance(transform.position, _vendingMachine.VendingPlace.position);
            // Recomputed each frame because the queue can shrink while the visitor walks.
            var queueDistance = _vendingMachine.GetQueueDistance(this);
            
            if (distanceToVending > queueDistance)
            {
                var animationSpeed = (NormalizedSpeed < 0.05f) ? 0f : Mathf.Clamp(NormalizedSpeed, 0.5f, 1f);
                _animator.SetFloat(LocomotionSpeed, animationSpeed);
            }
            else if(_vendingMachine.TryStartUse(this))
            {
                SetState(ParkingNpcState.WAIT_TO_USE_WENDINGMACHINE);
            }
            else
            {
                // The visitor is within its queue distance but the machine refused use, so it
                // stands idle and tries again next frame.
                _animator.SetFloat(LocomotionSpeed,0f);
            }
        }

        private void OnExitMoveToVendingMachineState()
        {
            // Reset so later walking states stop exactly at their targets.
            _agent.stoppingDistance = 0f;
        }

        public void OnQueueUpdated()
        {
            // Only refreshed while walking to the machine. In any other state the queue distance
            // no longer steers the agent.
            if (CurrentStateID==ParkingNpcState.MOVE_TO_VENDINGMACHINE)
            {
                _agent.stoppingDistance = _vendingMachine.GetQueueDistance(this);
            }
        }

        private void OnEnterUseMachineState()
        {
            // The countdown restarts every time the state is entered.
            _remainingUseTime = _useTime;
            
            _agent.enabled = false;
            _animator.SetFloat(LocomotionSpeed,0f);
            _animator.SetTrigger(Purchase);
            _vendingMachine.OnPurchase();
            if (_snackObject)
            {
                // The machine's Supply decides what the snack shows, and later what trash
                // WaitDrink drops.
                _snackObject.Enable(_vendingMachine.Supply);
            }
        }

        IEnumerator WaitDrink()
        {
            // Set before the first yield, so it is already true when the wander state next
            // updates.
            _drinking = true;
            _animator.SetTrigger(Drink);
            // Drinks for a random 3 to 5 seconds while already walking toward the wander point.
            yield return new WaitForSeconds(Random.Range(3f, 5f));
            if (_snackObject)
            {
                _snackObject.Disable();
            }
            _trashManager.SpawnTrash(_vendingMachine.Supply);
            _drinking = false;
        }

        private void OnUpdateUseVendingMachineState()
        {
            _remainingUseTime-=Time.deltaTime;
            if (_remainingUseTime <= 0f)
            {
                // Leaving this state runs OnExitUseVendingMachineState, which ends machine use.
                // The coroutine started afterwards still reads _vendingMachine.Supply for its
                // trash.
                SetState(ParkingNpcState.MOVE_TO_RANOM_POSTION);
                StartCoroutine(WaitDrink());
            }
        }

        private void OnExitUseVendingMachineState()
        {
            if(_vendingMachine)
            {
                _vendingMachine.EndUse(gameObject);
            }
        }

        private void OnEnterWaitToUseMachineState()
        {
            // The wait state passes straight through to the use state on entry.
            SetState(ParkingNpcState.USE_VENDINGMACHINE);
        }

        private void OnUpdateWaitToUseMachineState() { }

        private void OnExitWaitToUseMachineState()
        {
          
        }

        private void OnEnterMoveToVehicleState()
        {
            _agent.enabled = true;
            _agent.destination = _returningPoint.position;
            if (_vendingMachine)
            {
                // Leaves any queue it is still in, for example when called back while waiting at
                // the machine.
                _vendingMachine.RemoveFromQueue(this);    
            }
        }

        private void OnUpdateMoveToVehicleState()
        {
            if (Vector3.Distance(transform.position, _returningPoint.position) > Threshold)
            {
                var animationSpeed = (NormalizedSpeed < 0.01f) ? 0f : Mathf.Clamp(NormalizedSpeed, 0.5f, 1f);
                _animator.SetFloat(LocomotionSpeed, animationSpeed);
            }
            else
            {
                // The enter state then decides whether payment for damage comes first.
                SetState(ParkingNpcState.ENTER_CAR);
            }
        }

        private void OnExitMoveToVehicleState()
        {
        }

        private IEnumerator AnimateExit()
        {
            _agent.enabled = false;
            _animator.SetTrigger(ExitCar);

            // Plays whatever asset the director holds. UpdateTimeline in ExitVehicle has already
            // bound it to this animator.
            _animationData.Playable.Director.Play();
            yield return new WaitForSeconds(AnimationWaiting);
            //Is there vending machine left?
            if (_vendingMachinesManager.TryUseVendingMachine(out _vendingMachine))
            {
                SetState(ParkingNpcState.MOVE_TO_VENDINGMACHINE);
            }
            else
            {
                SetState(ParkingNpcState.MOVE_TO_RANOM_POSTION);
            }

        }

        private IEnumerator AnimateEnter()
        {
            _agent.enabled = false;
            // The asset is swapped before rebinding, because UpdateTimeline binds the tracks of
            // whichever asset the director currently holds.
            _animationData.Playable.Director.playableAsset = _animationData.Playable.EnterAnimation;
            UpdateTimeline();
            _animationData.Playable.Director.Play();
            _animator.SetTrigger(EnterCar);

            yield return new WaitForSeconds(AnimationWaiting);
            // The character is hidden before the callback runs, so the listener sees the visitor
            // already gone.
            gameObject.SetActive(false);
            _onReturnToCar?.Invoke();
        }

        public void _OpenDoor()
        {
            _animationData.Sounds.OpenVehicleDoor();
            StartCoroutine(ToggleDoor(true));
        }

        private IEnumerator ToggleDoor(bool isOpen)
        {
            var elapsedTime = 0f;

            while (elapsedTime < AnimationDuration)
            {
                if (isOpen)
                {
                    // t rises from 0 toward 1 while the start rotation is replaced every frame, so
                    // the door eases toward the target and slows as it nears it.
                    _animationData.Door.localRotation = Quaternion.Slerp(
                        _animationData.Door.localRotation, 
                        _animationData.DesiredRotation, 
                        elapsedTime / AnimationDuration);
                }
                else
                {
                    _animationData.Door.localRotation = Quaternion.Slerp(
                        _animationData.Door.localRotation,
                        _animationData.InitialRotation,
                        elapsedTime / AnimationDuration);
                }
                
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

        public void _CloseDoor()
        {
            _animationData.Sounds.CloseVehicleDoor();
            StartCoroutine(ToggleDoor(false));
        }

        private void UpdateTimeline()
        {
            // Null when the director holds no asset or an asset that is not a timeline. In that
            // case only the reparenting runs.
            var timelineAsset = _animationData.Playable.Director.playableAsset as UnityEngine.Timeline.TimelineAsset;
            
            if (timelineAsset != null)
            {
                var playableTracks = timelineAsset.GetOutputTracks();
                
                foreach (var track in playableTracks)
                {
                    if (track is UnityEngine.Timeline.AnimationTrack)
                    {
                        // Every AnimationTrack is bound to the animator's GameObject so its clips
                        // drive this character.
                        _animationData.Playable.Director.SetGenericBinding(track, _animator.gameObject);
                    }
                }
            }

            // Reparenting makes the character follow the director's transform.
            transform.parent = _animationData.Playable.Director.transform;
        }

        public void OnRayGunDestroy()
        {
        }
    }
    
}
