/*
 * Runs a cleaner worker's shift by registering sibling state components on the required
 * BaseStateMachine and switching between them. Awake must run before Hire, StartWork or EndWork,
 * because those methods look up states registered there. Hire sends the worker walking to its work
 * spot. StartWork can come before or after that walk ends, so the shared
 * _data.IsStartWorkRequested flag records the request and OnFinishMoveToWork reads it to pick
 * trash waiting or idle waiting. EndWork reuses the navigation state to walk the worker out and
 * passes completion to the caller's callback.
 */
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem
{
    [RequireComponent(typeof(BaseStateMachine))]
    public class Cleaner : MonoBehaviour
    {
        [SerializeField] 
        private CleanerStatesData _data = new CleanerStatesData();
        
        private BaseStateMachine _baseStateMachine;

        private void Awake()
        {
            _baseStateMachine = GetComponent<BaseStateMachine>();

            _baseStateMachine.AddState<WorkerNavigationState>(GetComponent<WorkerNavigationState>());
            _baseStateMachine.AddState<WorkerIdleState>(GetComponent<WorkerIdleState>());
            _baseStateMachine.AddState<WorkerWaitStartWorkingState>(GetComponent<WorkerWaitStartWorkingState>());
            // Both cleaner-specific states receive the same _data instance, so the flags set here
            // are visible to them.
            _baseStateMachine.AddState<States.WaitForTrashCleanerState>(GetComponent<States.WaitForTrashCleanerState>())
                .SetCleanerStateData(_data);
            _baseStateMachine.AddState<States.MoveToTrashCleanerState>(GetComponent<States.MoveToTrashCleanerState>())
                .SetCleanerStateData(_data);
        }

        public void Hire(Vector3 startWorkPosition)
        {
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(startWorkPosition, OnFinishMoveToWork);

            _baseStateMachine.SwitchState<WorkerNavigationState>();
            // The flag is cleared on each hire, so a StartWork from an earlier hire does not skip
            // the waiting state when this walk ends.
            _data.IsStartWorkRequested = false;
        }

        public void StartWork()
        {
            // If the worker has already arrived and is waiting, work starts now; otherwise only
            // the flag is set and OnFinishMoveToWork acts on it.
            if (_baseStateMachine.CheckStateActive(typeof(WorkerWaitStartWorkingState)))
            {
                _baseStateMachine.SwitchState<States.WaitForTrashCleanerState>();
            }

            _data.IsStartWorkRequested = true;
        }

        public void EndWork(Vector3 exitPosition, Action onFinish)
        {
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(exitPosition, onFinish);
            _baseStateMachine.SwitchState<WorkerNavigationState>();
        }
        
        // Working
        private void OnFinishMoveToWork()
        {
            if (_data.IsStartWorkRequested)
            {
                _baseStateMachine.SwitchState<States.WaitForTrashCleanerState>();
                return;
            }

            _baseStateMachine.SwitchState<WorkerWaitStartWorkingState>();
        }
    }
}
