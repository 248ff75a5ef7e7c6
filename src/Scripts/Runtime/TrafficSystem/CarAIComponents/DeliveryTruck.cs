/*
 * Drives a delivery truck by handing its work to a state machine on the same GameObject. Awake
 * builds one CarAIData and registers four car states that all share it. Each public Start method
 * configures one state with a route or callback, then switches to it, and completion is left to
 * that state's onFinish callback. The load view is shown on the way to storage and hidden on the
 * way back. The NavMeshObstacle is turned on while the truck waits to unload and off when it heads
 * to base.
 */
using System;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents
{
    public class DeliveryTruck : MonoBehaviour
    {
        private BaseStateMachine _stateMachine;
        private CarAIData _carAI;
        
        private NavMeshObstacle _navMeshObstacle;

        [SerializeField] private View loadView;

        private void Awake()
        {
            _navMeshObstacle = GetComponent<NavMeshObstacle>();
            // The data must exist before SetupStateMachine hands it to every state.
            _carAI = new CarAIData();

            SetupStateMachine();
        }

        private void SetupStateMachine()
        {
            _stateMachine = GetComponent<BaseStateMachine>();
            _stateMachine.AddState<CarFollowPathState>(GetComponent<CarFollowPathState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarIdleState>(GetComponent<CarIdleState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarStorageEnterState>(GetComponent<CarStorageEnterState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarUnloadWaitingState>(GetComponent<CarUnloadWaitingState>()).SetupCarState(_carAI);
        }
        
        public void StopEngine()
        {
            _stateMachine.SwitchState<CarIdleState>();
        }

        public void StartMoveToStorage(SplinePoint startSplinePoint, SplinePoint storageEntrySplinePoint, Action onFinish)
        {
            // loadView is optional, and Unity's bool conversion skips it when it is unassigned or
            // destroyed.
            if (loadView)
            {
                loadView.Enable();
            }
            // The target point goes first and the start point second, the order every
            // CarFollowPathState setup here uses.
            _stateMachine.GetState<CarFollowPathState>().Setup(storageEntrySplinePoint, startSplinePoint, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();
        }

        public void StartEnterStorageState(Spline enterSpline, Action onFinish)
        {
            _stateMachine.GetState<CarStorageEnterState>().Setup(enterSpline, onFinish);
            _stateMachine.SwitchState<CarStorageEnterState>();
        }

        public void StartMoveToBase(SplinePoint start, SplinePoint finish, Action onFinish)
        {
            _navMeshObstacle.enabled = false;
            if (loadView)
            {
                loadView.Disable();
            }

            _stateMachine.GetState<CarFollowPathState>().Setup(finish, start, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();
        }
        public void StartUnloadWaiting(Action onFinish)
        {
            _navMeshObstacle.enabled = true;

            _stateMachine.GetState<CarUnloadWaitingState>().Setup(onFinish);
            _stateMachine.SwitchState<CarUnloadWaitingState>();
        }
    }
}
