/*
 * Runs a garbage truck with a state machine on the same GameObject: Awake creates one CarAIData
 * and registers follow-path, idle and trash-removing states that all share it. Both public methods
 * reuse the follow-path state and differ only in route, and nothing here switches to the
 * trash-removing state.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents
{
    public class GarbageTruck : MonoBehaviour
    {
        private BaseStateMachine _stateMachine;
        private CarAIData _carAI;

        private void Awake()
        {
            _carAI = new CarAIData();

            SetupStateMachine();
        }

        private void SetupStateMachine()
        {
            _stateMachine = GetComponent<BaseStateMachine>();
            _stateMachine.AddState<CarFollowPathState>(GetComponent<CarFollowPathState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarIdleState>(GetComponent<CarIdleState>()).SetupCarState(_carAI);
            _stateMachine.AddState<CarTrashRemovingState>(GetComponent<CarTrashRemovingState>()).SetupCarState(_carAI);
        }
        
        public void StartMoveToContainer(SplinePoint startSplinePoint, SplinePoint containerSplinePoint, Action onFinish)
        {
            _stateMachine.GetState<CarFollowPathState>().Setup(containerSplinePoint, startSplinePoint, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();
        }

        public void StartMoveToBase(SplinePoint start, SplinePoint finish, Action onFinish)
        {
            // Passes finish before start, matching the target-then-start order
            // StartMoveToContainer uses.
            _stateMachine.GetState<CarFollowPathState>().Setup(finish, start, onFinish);
            _stateMachine.SwitchState<CarFollowPathState>();
        }
    }
}
