// Stand-in for the Input System package: InputAction and its CallbackContext. The host or a test drives an action with Press, Release and SetValue; an enabled action raises started, performed and canceled at once (a callback's exception is logged and the others still run), and WasPressedThisFrame holds during the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private const float PressPoint = 0.5f;

        private static readonly HashSet<InputAction> Touched = new HashSet<InputAction>();

        private readonly string _name;
        private object _value;
        private bool _inProgress;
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

        public event Action<CallbackContext> performed;

        public event Action<CallbackContext> canceled;

        public string name => _name;

        public bool enabled { get; private set; }

        public void Enable()
        {
            enabled = true;
        }

        /// <summary>Disables the action; an action in progress is canceled first.</summary>
        public void Disable()
        {
            if (!enabled)
            {
                return;
            }

            if (_inProgress)
            {
                ChangeValue(null);
            }

            enabled = false;
        }

        /// <summary>Presses the action as a button (value 1): started and performed on an idle action.</summary>
        public void Press()
        {
            SetValue(1f);
        }

        /// <summary>Releases the action: canceled if it was in progress.</summary>
        public void Release()
        {
            SetValue(null);
        }

        /// <summary>
        /// Sets the control's value (float, bool, int, Vector2, Vector3; null is the rest value). From rest to an actuated
        /// value raises started then performed; a change while actuated raises performed; back to rest raises canceled.
        /// A disabled action ignores its control.
        /// </summary>
        public void SetValue(object value)
        {
            if (enabled)
            {
                ChangeValue(value);
            }
        }

        public bool IsPressed()
        {
            return Magnitude(_value) >= PressPoint;
        }

        public bool WasPressedThisFrame()
        {
            return _pressedFrame == Time.frameCount;
        }

        private void ChangeValue(object value)
        {
            Touched.Add(this);
            bool wasPressed = IsPressed();
            _value = value;
            if (!wasPressed && IsPressed())
            {
                _pressedFrame = Time.frameCount + 1;
            }

            bool actuated = Magnitude(value) > 0f;
            if (actuated)
            {
                if (!_inProgress)
                {
                    _inProgress = true;
                    Raise(started);
                }

                Raise(performed);
            }
            else if (_inProgress)
            {
                _inProgress = false;
                Raise(canceled);
            }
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

        private static float Magnitude(object value)
        {
            switch (value)
            {
                case null:
                    return 0f;
                case bool b:
                    return b ? 1f : 0f;
                case float f:
                    return Mathf.Abs(f);
                case double d:
                    return (float)Math.Abs(d);
                case int i:
                    return Math.Abs(i);
                case Vector2 v2:
                    return v2.magnitude;
                case Vector3 v3:
                    return v3.magnitude;
                default:
                    return 1f;
            }
        }

        private static void ResetAll()
        {
            foreach (InputAction action in Touched)
            {
                action._value = null;
                action._inProgress = false;
                action._pressedFrame = -1;
            }

            Touched.Clear();
        }

        public struct CallbackContext
        {
        }
    }
}
