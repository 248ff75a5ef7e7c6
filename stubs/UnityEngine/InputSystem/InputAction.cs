// Stand-in for the Input System package: InputAction and its CallbackContext. The host or a test drives an action with Press and Release; an enabled action raises started at once (a callback's exception is logged and the others still run), and WasPressedThisFrame holds during the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static readonly HashSet<InputAction> Touched = new HashSet<InputAction>();

        private readonly string _name;
        private bool _pressed;
        private int _pressedFrame = -1;

        static InputAction()
        {
            EngineLoop.SceneReset += ResetAll;
        }

        public InputAction(string name = null)
        {
            _name = name;
        }

        public event Action<CallbackContext> started;

        public string name => _name;

        public bool enabled { get; private set; }

        public void Enable()
        {
            enabled = true;
        }

        /// <summary>Disables the action; a pressed action is released first.</summary>
        public void Disable()
        {
            _pressed = false;
            enabled = false;
        }

        /// <summary>Presses the action as a button: started on an enabled action that is not pressed already.</summary>
        public void Press()
        {
            if (!enabled || _pressed)
            {
                return;
            }

            Touched.Add(this);
            _pressed = true;
            _pressedFrame = Time.frameCount + 1;
            Raise(started);
        }

        /// <summary>Releases the action.</summary>
        public void Release()
        {
            if (enabled)
            {
                _pressed = false;
            }
        }

        public bool IsPressed()
        {
            return _pressed;
        }

        public bool WasPressedThisFrame()
        {
            return _pressedFrame == Time.frameCount;
        }

        private static void Raise(Action<CallbackContext> phase)
        {
            foreach (Action<CallbackContext> callback in phase?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    callback(new CallbackContext());
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void ResetAll()
        {
            foreach (InputAction action in Touched)
            {
                action._pressed = false;
                action._pressedFrame = -1;
            }

            Touched.Clear();
        }

        public struct CallbackContext
        {
        }
    }
}
