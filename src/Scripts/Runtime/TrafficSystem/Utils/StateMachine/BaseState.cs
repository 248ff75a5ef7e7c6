/*
 * Base class for the states a BaseStateMachine drives. The machine calls StateEnter, StateUpdate
 * and StateExit, and each of these runs pre, main and post virtual hooks that subclasses override.
 * IsActive is true from before the enter hooks until after the exit hooks finish. States ask for
 * transitions through the machine they were registered with.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine
{
    public abstract class BaseState : MonoBehaviour
    {
        private BaseStateMachine _stateMachine;

        public void SetStateMachine(BaseStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
        }
        
        public void StateEnter()
        {
            IsActive = true;
            
            OnPreStateEnter();
            OnStateEnter();
            OnPostStateEnter();
        }

        public void StateUpdate()
        {
            OnPreStateUpdate();
            OnStateUpdate();
            OnPostStateUpdate();
        }

        public void StateExit()
        {
            OnPreStateExit();
            OnStateExit();
            OnPostStateExit();
            
            IsActive = false;
        }
        
        /// <summary>
        /// Needs SetStateMachine to have run first, which AddState does. This state's exit hooks
        /// run inside this call.
        /// </summary>
        protected void SwitchState<T>() where T : BaseState
        {
            _stateMachine.SwitchState<T>();
        }
        
        protected bool IsActive { get; private set; }

        protected virtual void OnPreStateEnter() { }
        protected virtual void OnStateEnter() { }
        protected virtual void OnPostStateEnter() { }

        protected virtual void OnPreStateUpdate() { }
        protected virtual void OnStateUpdate() { }
        protected virtual void OnPostStateUpdate() { }

        protected virtual void OnPreStateExit() { }
        protected virtual void OnStateExit() { }
        protected virtual void OnPostStateExit() { }
    }
}
