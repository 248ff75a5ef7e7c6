/*
 * Runs a state machine keyed by enum values. Subclasses register enter, exit and update callbacks
 * for each state with AddState. SetState then exits the current state, enters the new one and
 * raises OnStateChange. The current state's update callback runs from FixedUpdate, so state logic
 * ticks on the physics step, not once per rendered frame. RemoveState only drops the registration,
 * so a state that is current keeps running until SetState moves away from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common
{
    public class BaseStateMachine<TEnum> : MonoBehaviour where TEnum : Enum
    {
        private class StateMachineItem
        {
            public Action OnStateEnter;
            public Action OnStateExit;
            public Action OnStateUpdate;
        }

        private Dictionary<TEnum, StateMachineItem> _stateMachineItems = new Dictionary<TEnum, StateMachineItem>();
        private StateMachineItem _currentStateItem;

        public TEnum CurrentStateID { get; private set; }

        public event Action<TEnum> OnStateChange;


        /// <summary>
        /// The call is ignored when the requested state is already current or was never registered.
        /// For example, calling SetState(X) twice enters X once and raises OnStateChange once.
        /// </summary>
        public void SetState(TEnum stateID)
        {
            // Before the first state is entered no state is current, so the enum's default value
            // can be entered too.
            if ((_currentStateItem != null && CurrentStateID.Equals(stateID)) || !_stateMachineItems.ContainsKey(stateID)) return;

            _currentStateItem?.OnStateExit?.Invoke();

            CurrentStateID = stateID;
            _currentStateItem = _stateMachineItems[stateID];

            _currentStateItem?.OnStateEnter?.Invoke();

            OnStateChange?.Invoke(stateID);
        }

        protected void AddState(TEnum stateID, Action onStateEnter, Action onStateExit, Action onStateUpdate)
        {
            var item = new StateMachineItem()
            {
                OnStateEnter = onStateEnter,
                OnStateExit = onStateExit,
                OnStateUpdate = onStateUpdate,
            };

            // Registration uses indexer assignment, so registering the same ID again replaces its
            // callbacks instead of throwing.
            _stateMachineItems[stateID] = item;
        }

        protected void RemoveState(TEnum stateID)
        {
            if (_stateMachineItems.ContainsKey(stateID))
            {
                _stateMachineItems.Remove(stateID);
            }
        }

        private void FixedUpdate()
        {
            _currentStateItem?.OnStateUpdate?.Invoke();
        }
    }
}
