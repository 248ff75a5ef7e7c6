/*
 * Holds one instance per state type, keeps at most one as current, and runs it every frame from
 * Unity's Update. AddState registers a state and links it back to this machine. SwitchState exits
 * the current state, enters the new one, then raises OnStateChanged with the new type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine
{
    public class BaseStateMachine : MonoBehaviour
    {
        public Action<Type> OnStateChanged;
        
        private readonly Dictionary<Type, BaseState> _states = new();
        private BaseState _currentState;

        public Type GetCurrentStateType()
        {
            // Uses Unity's bool conversion, so a destroyed current state counts as no state.
            if (!_currentState)
            {
                return null;
            }
            return _currentState.GetType();
        }
        
        public bool CheckStateActive(Type stateType)
        {
            // Compares the exact runtime type, so a derived state does not match its base type.
            return _currentState != null && _currentState.GetType() == stateType;
        }
        
        public T AddState<T>(T state) where T : BaseState
        {
            // The key is the generic type argument, not the runtime type. A subclass instance
            // added through a base-typed variable is registered under the base type.
            Type type = typeof(T);
            if (_states.ContainsKey(type))
            {
                Debug.LogError($"State {type} already exists. Cannot add the same state twice.");
                // A duplicate is logged and the passed instance is returned unregistered, without
                // a link to this machine.
                return state;
            }

            _states.Add(type, state);
            state.SetStateMachine(this);
            return state;
        }

        public void SwitchState<T>() where T : BaseState
        {
            Type type = typeof(T);
            if (!_states.ContainsKey(type))
            {
                Debug.LogError($"State {type} does not exist. Cannot switch to an unknown state.");
                return;
            }

            // Switching to the type that is already current still runs its exit and enter hooks.
            if (_currentState)
            {
                _currentState.StateExit();
            }

            _currentState = _states[type];
            _currentState.StateEnter(); 
            
            OnStateChanged?.Invoke(type);
        }

        public T GetState<T>() where T : BaseState
        {
            Type type = typeof(T);
            if (_states.TryGetValue(type, out BaseState state))
            {
                return state as T;
            }

            Debug.LogError($"State {type} does not exist.");
            return null;
        }
        
        public Dictionary<Type, BaseState> GetAllStates()
        {
            return _states;
        }

        private void Update()
        {
            if (_currentState)
            {
                _currentState.StateUpdate();
            }
        }
    }
}
