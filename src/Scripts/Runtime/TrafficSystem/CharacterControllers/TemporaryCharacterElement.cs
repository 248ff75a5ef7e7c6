/*
 * Runs a short-lived vending machine customer as a state machine: walk to the machine and queue,
 * use it, then walk back to the return point while drinking. Initialize must be called once after
 * spawning; it caches the trash and snack helpers, registers the four states and enters the
 * move-to-machine state. The vending machine sets queue spacing through GetQueueDistance and
 * OnQueueUpdated, and the owner's callback is told when the character is back at its return point.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class TemporaryCharacterElement : BaseStateMachine<ParkingNpcState>, IQueueElement
    {
        [SerializeField] 
        private NavMeshAgent _agent;
        [SerializeField]
        private Animator _animator;
        private CharacterElementTrashManager _trashManager;
        private IVendingMachinesManager _vendingMachinesManager;
        private VendingMachine _vendingMachine;
        private SnackObject _snackObject;
        private Transform _returnPosition;
        private Action<GameObject> _onPathFinish;
        
        private float NormalizedSpeed => _agent.velocity.magnitude / _agent.speed;
        private float _remainingUseTime = 0;
        /// <summary>
        /// Seconds spent at the machine before heading back.
        /// </summary>
        private float _useTime = 8f;
        
        
        private static readonly int LocomotionSpeed = Animator.StringToHash("LocomotionSpeed");
        private static readonly int Drink = Animator.StringToHash("Drink");
        private static readonly int Purchase = Animator.StringToHash("Purchase");

       
        
        public void Initialize(IVendingMachinesManager machinesManager, VendingMachine vendingMachine, Transform returnPosition, Action<GameObject> onFinish)
        {
            _returnPosition = returnPosition;
            _vendingMachinesManager = machinesManager;
            _vendingMachine = vendingMachine;
            _onPathFinish = onFinish;
            _trashManager = GetComponent<CharacterElementTrashManager>();
            _snackObject = GetComponentInChildren<SnackObject>();
            
            AddState(ParkingNpcState.MOVE_TO_VENDINGMACHINE, OnEnterMoveToVendingMachineState, OnExitMoveToVendingMachineState, OnUpdateMoveToVendingMachineState);
            
            AddState(ParkingNpcState.WAIT_TO_USE_WENDINGMACHINE, OnEnterWaitToUseMachineState, OnExitWaitToUseMachineState,OnUpdateWaitToUseMachineState);
            
            AddState(ParkingNpcState.USE_VENDINGMACHINE, OnEnterUseMachineState, OnExitUseVendingMachineState, OnUpdateUseVendingMachineState);
            AddState(ParkingNpcState.MOVE_TO_RANOM_POSTION, OnEnterMoveState, OnExitMoveState, OnUpdateMoveState);


            SetState(ParkingNpcState.MOVE_TO_VENDINGMACHINE);
        }
        
        
        private void OnEnterMoveToVendingMachineState()
        {

            _agent.enabled = true;
            _vendingMachine.JoinToQueue(this);
            // Set from this character's queue distance, so the agent halts that far from the
            // vending place.
            _agent.stoppingDistance = _vendingMachine.GetQueueDistance(this);
            _agent.destination = _vendingMachine.VendingPlace.position;
        }

        private void OnUpdateMoveToVendingMachineState()
        {
            // A destroyed machine compares equal to null in Unity, so the character gives up and
            // goes back.
            if (_vendingMachine == null)
            {
                SetState(ParkingNpcState.MOVE_TO_RANOM_POSTION);
                return;
            }

            var distanceToVending = Vector3.Distance(transform.position, _vendingMachine.VendingPlace.position);

          
            
            
            var distance = _vendingMachine.GetQueueDistance(this);
            
            if (distanceToVending > distance)
            {
                // Below 5% the blend is zero, otherwise it is held between 0.5 and 1; e.g. 1.0 of
                // a 3.5 top speed gives 0.29, raised to 0.5.
                var normalizedSpeed = NormalizedSpeed < 0.05f ? 0f : Mathf.Clamp(NormalizedSpeed, 0.5f, 1f);
                
                _animator.SetFloat(LocomotionSpeed, normalizedSpeed);
                return;
            }

            // Inside the queue distance the character uses the machine only when TryStartUse
            // accepts it; until then it stands still and retries every update.
            if (_vendingMachine.TryStartUse(this))
            {
               
                SetState(ParkingNpcState.WAIT_TO_USE_WENDINGMACHINE);
            }
            else
            {
                _animator.SetFloat(LocomotionSpeed, 0f);
            }
        }

        private void OnExitMoveToVendingMachineState()
        {
          
            // Reset so the later walk back stops at the return point itself rather than at the
            // queue distance.
            _agent.stoppingDistance = 0;
        }
        
        public void OnQueueUpdated()
        {
            // Ignored in other states, where the character is no longer queueing.
            if(CurrentStateID == ParkingNpcState.MOVE_TO_VENDINGMACHINE)
                _agent.stoppingDistance = _vendingMachine.GetQueueDistance(this);
        }
        private void OnEnterUseMachineState()
        {
            _remainingUseTime = _useTime;
            // Turning the agent off keeps it from steering the character while it buys.
            _agent.enabled = false;
            
            _animator.SetFloat(LocomotionSpeed, 0f);
            _animator.SetTrigger(Purchase);
            
            _vendingMachine.OnPurchase();
            if (_snackObject)
            {
                _snackObject.Enable(_vendingMachine.Supply);
            }
        }
        
        private IEnumerator WaitDrink()
        {
            _animator.SetTrigger(Drink);
            // Waits a random 3 to 5 seconds; if the object is destroyed or deactivated sooner, the
            // coroutine stops and no trash is spawned.
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f));

            if (_snackObject)
            {
                _snackObject.Disable();
            }
            
            // Still goes through CharacterElementTrashManager's checks, so at most one piece per
            // character and only on the allowed area.
            _trashManager.SpawnTrash(_vendingMachine.Supply);
                
        }

        

        private void OnUpdateUseVendingMachineState()
        {
            _remainingUseTime -= Time.deltaTime;
                // The state switch comes before the coroutine starts, so the drink and trash
                // happen during the walk back.
                if (_remainingUseTime <= 0)
                {
                    SetState(ParkingNpcState.MOVE_TO_RANOM_POSTION);
                    StartCoroutine(WaitDrink());
                }
        }

        private void OnExitUseVendingMachineState()
        {
            // Unity's bool check skips the release when the machine has already been destroyed.
            if (_vendingMachine)
            {
                _vendingMachine.EndUse(gameObject);
            }
        }

        private void OnEnterWaitToUseMachineState()
        {
            // Passes straight on to the use state; the wait state's update and exit handlers do
            // nothing.
            SetState(ParkingNpcState.USE_VENDINGMACHINE);
        }

        private void OnUpdateWaitToUseMachineState()
        {
        }

        private void OnExitWaitToUseMachineState()
        {
        }

        private void OnEnterMoveState()
        {
            _agent.enabled = true;
            _agent.destination = _returnPosition.position;
        }
        private void OnUpdateMoveState()
        {
            var distanceToReturn = Vector3.Distance(transform.position, _returnPosition.position);
            var normalizedSpeed = NormalizedSpeed < 0.01f ? 0f : Mathf.Clamp(NormalizedSpeed, 0.5f, 1f);
                
            _animator.SetFloat(LocomotionSpeed, normalizedSpeed);
            
            // Fires every update while within one unit, so the owner's callback has to cope with
            // repeated calls or remove the character.
            if (distanceToReturn <= 1f)
            {
                _onPathFinish?.Invoke(gameObject);
            }
        }
        private void OnExitMoveState()
        {
        }
    }
}
