/*
 * Runs a gate operator's shift. Awake registers the generic worker states and four gate states on
 * the BaseStateMachine, and the gate states share one GaterStatesData. Hire sets the walk-in
 * target and the pause seat, then starts navigating. StartWork and OnFinishMoveToWork both lead to
 * the pause state in whichever order they arrive, and _data.IsStartWorkRequested holds an early
 * start request. Before the pause state is entered, the worker claims the exit gate through
 * IFenceGateExitWorkerInteract by passing its own GameObject. EndWork walks the worker to the exit
 * and runs the caller's callback on arrival.
 */
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GaterSystem
{
    [RequireComponent(typeof(BaseStateMachine))]
    public class Gater : MonoBehaviour
    {
        [SerializeField] 
        private GaterStatesData _data = new GaterStatesData();
        
        private BaseStateMachine _baseStateMachine;

        private void Awake()
        {
            _baseStateMachine = GetComponent<BaseStateMachine>();

            _baseStateMachine.AddState<WorkerNavigationState>(GetComponent<WorkerNavigationState>());
            _baseStateMachine.AddState<WorkerIdleState>(GetComponent<WorkerIdleState>());
            _baseStateMachine.AddState<WorkerWaitStartWorkingState>(GetComponent<WorkerWaitStartWorkingState>());
            // All four gate states share this _data, so the start flag and other state data are
            // the same for each of them.
            _baseStateMachine.AddState<GaterSystem.States.GaterOpenGateState>(GetComponent<GaterSystem.States.GaterOpenGateState>())
                .SetGaterStateData(_data);
            _baseStateMachine.AddState<GaterSystem.States.GaterPauseState>(GetComponent<GaterSystem.States.GaterPauseState>())
                .SetGaterStateData(_data);
            _baseStateMachine.AddState<GaterSystem.States.GaterCloseGateState>(GetComponent<GaterSystem.States.GaterCloseGateState>())
                .SetGaterStateData(_data);
            _baseStateMachine.AddState<GaterSystem.States.GaterCollectMoneyState>(GetComponent<GaterSystem.States.GaterCollectMoneyState>())
                .SetGaterStateData(_data);
        }

        public void Hire(Vector3 startWorkPosition, Transform pausePosition)
        {
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(startWorkPosition, OnFinishMoveToWork);
            // The pause seat must be set before any switch into GaterPauseState, because that
            // state moves to _pausePosition as soon as it is entered.
            _baseStateMachine.GetState<GaterSystem.States.GaterPauseState>()
                .SetGatePausePosition(pausePosition);

            _baseStateMachine.SwitchState<WorkerNavigationState>();
            _data.IsStartWorkRequested = false;
        }

        public void StartWork()
        {
            if (_baseStateMachine.CheckStateActive(typeof(WorkerWaitStartWorkingState)))
            {
                // The gate is claimed with this GameObject, which is the same object the gate
                // states later pass to CanStartUseByWorker.
                ServiceLocator.Get<IFenceGateExitWorkerInteract>().StartUseByWorker(gameObject);
                _baseStateMachine.SwitchState<GaterSystem.States.GaterPauseState>();
            }

            _data.IsStartWorkRequested = true;
        }

        public void EndWork(Vector3 exitPosition, Action onFinish)
        {
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(exitPosition, onFinish);
            _baseStateMachine.SwitchState<WorkerNavigationState>();
        }

        private void OnFinishMoveToWork()
        {
            // Runs when the walk in ends. If StartWork was already called, the worker claims the
            // gate and goes straight to pause; otherwise it waits for StartWork.
            if (_data.IsStartWorkRequested)
            {
                ServiceLocator.Get<IFenceGateExitWorkerInteract>().StartUseByWorker(gameObject);
                _baseStateMachine.SwitchState<GaterSystem.States.GaterPauseState>();
                return;
            }

            _baseStateMachine.SwitchState<WorkerWaitStartWorkingState>();
        }
    }
}
