/*
 * Walks the worker to the target given to Setup and runs the finish callback on arrival; the agent
 * is disabled again on exit.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.States
{
    public class WorkerNavigationState : WorkerState
    {
        private Vector3 _targetPosition;
        private Action _onFinishAction;

        /// <summary>
        /// Call before entering the state, because OnStateEnter reads these values.
        /// </summary>
        public void Setup(Vector3 targetPosition, Action onFinish)
        {
            _targetPosition = targetPosition;
            _onFinishAction = onFinish;
        }
        
        protected override void OnStateEnter()
        {
            EnableAgent();
            
            TryStartMoveTo(_targetPosition,() =>
                {
                    _onFinishAction?.Invoke();
                });
        }

        protected override void OnStateExit()
        {
            DisableAgent();
        }
    }
}
