/*
 * Runs a guard's shift. Awake registers the generic worker states plus the patrol and defeat
 * states on the BaseStateMachine, shares one GuardStatesData among them and connects the
 * recognition trigger to OnFindEnemy. Hire walks the guard to work. StartWork and
 * OnFinishMoveToWork start patrolling in whichever order they arrive, and
 * _data.IsStartWorkRequested holds an early request. Recognizing an enemy stores it in the shared
 * data and switches to the defeat state. EndWork turns recognition off before walking the guard
 * out.
 */
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem
{
    [RequireComponent(typeof(BaseStateMachine))]
    public class Guard : MonoBehaviour
    {
        [SerializeField]
        private GuardRecognitionTrigger _recognitionTrigger;

        [SerializeField]
        private GuardStatesData _data = new GuardStatesData();

        private BaseStateMachine _baseStateMachine;
        private GuardStatesData _statesData;

        private void Awake()
        {
            _baseStateMachine = GetComponent<BaseStateMachine>();

            _baseStateMachine.AddState<WorkerNavigationState>(GetComponent<WorkerNavigationState>());
            _baseStateMachine.AddState<WorkerIdleState>(GetComponent<WorkerIdleState>());
            _baseStateMachine.AddState<WorkerWaitStartWorkingState>(GetComponent<WorkerWaitStartWorkingState>());
            _baseStateMachine.AddState<GuardsSystem.States.GuardPatrolState>(GetComponent<GuardsSystem.States.GuardPatrolState>())
                .SetGuardStateData(_data);
            _baseStateMachine.AddState<GuardsSystem.States.GuardDefeatState>(GetComponent<GuardsSystem.States.GuardDefeatState>())
                .SetGuardStateData(_data);

            _recognitionTrigger.Initialize(OnFindEnemy);
            // States reach the trigger through the shared data: the patrol state enables it and
            // the defeat state disables it.
            _data.Trigger = _recognitionTrigger;
        }

        public void Hire(Vector3 startWorkPosition)
        {
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(startWorkPosition, OnFinishMoveToWork);

            _baseStateMachine.SwitchState<WorkerNavigationState>();
            _data.IsStartWorkRequested = false;
        }

        public void StartWork()
        {
            if (_baseStateMachine.CheckStateActive(typeof(WorkerWaitStartWorkingState)))
            {
                _baseStateMachine.SwitchState<GuardsSystem.States.GuardPatrolState>();
            }

            _data.IsStartWorkRequested = true;
        }

        public void EndWork(Vector3 exitPosition, Action onFinish)
        {
            // Recognition is disabled first, so an enemy seen on the way out can't pull the guard
            // into the defeat state.
            _recognitionTrigger.Disable();
            _baseStateMachine.GetState<WorkerNavigationState>()
                .Setup(exitPosition, onFinish);
            _baseStateMachine.SwitchState<WorkerNavigationState>();
        }

        // Recognition feature

        private void OnFindEnemy(BasicEnemy enemy)
        {
            // The enemy is stored before the switch because GuardDefeatState reads
            // StatesData.Enemy when it is entered.
            _data.Enemy = enemy;

            _baseStateMachine.SwitchState<GuardsSystem.States.GuardDefeatState>();
        }

        // Working
        private void OnFinishMoveToWork()
        {
            if (_data.IsStartWorkRequested)
            {
                _baseStateMachine.SwitchState<GuardsSystem.States.GuardPatrolState>();
                return;
            }

            _baseStateMachine.SwitchState<WorkerWaitStartWorkingState>();
        }
    }
}
