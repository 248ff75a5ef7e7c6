using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace RenvaVo.InputSystem
{
    /// <summary>
    /// Holds the input contexts and the Escape callbacks, both as stacks. While a context is pushed, the newest one
    /// decides which of the actions registered through InputHelper are enabled; with none pushed, all of them are.
    /// Each frame in which the Escape action is pressed, the newest pushed Escape callback runs, and only that one.
    /// </summary>
    public sealed class InputManager : MonoBehaviour
    {
        [SerializeField]
        private InputActionReference _escapeInput;

        private static readonly List<InputContextGroup> Contexts = new List<InputContextGroup>();
        private static readonly List<UnityAction> EscapeCallbacks = new List<UnityAction>();
        private static readonly List<InputAction> Actions = new List<InputAction>();

        static InputManager()
        {
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        public static bool HasEscapeCallbacks => EscapeCallbacks.Count > 0;

        private static InputContextGroup ActiveContext => Contexts.Count > 0 ? Contexts[Contexts.Count - 1] : null;

        /// <summary>
        /// Makes the context the active one. A null context is ignored.
        /// </summary>
        public static void PushContext(InputContextGroup context)
        {
            if (context == null)
            {
                return;
            }

            Contexts.Add(context);
            UpdateActions();
        }

        /// <summary>
        /// Removes the newest push of the context; the context below it becomes active again. A context that is not
        /// pushed is ignored.
        /// </summary>
        public static void PopContext(InputContextGroup context)
        {
            int index = Contexts.LastIndexOf(context);
            if (index < 0)
            {
                return;
            }

            Contexts.RemoveAt(index);
            UpdateActions();
        }

        public static void PushEscapeCallback(UnityAction callback)
        {
            if (callback != null)
            {
                EscapeCallbacks.Add(callback);
            }
        }

        /// <summary>
        /// Removes the newest push of the callback, wherever it is in the stack.
        /// </summary>
        public static void PopEscapeCallback(UnityAction callback)
        {
            int index = EscapeCallbacks.LastIndexOf(callback);
            if (index >= 0)
            {
                EscapeCallbacks.RemoveAt(index);
            }
        }

        internal static void RegisterAction(InputAction action)
        {
            if (action == null || Actions.Contains(action))
            {
                return;
            }

            Actions.Add(action);
            UpdateAction(action);
        }

        private static void UpdateActions()
        {
            foreach (InputAction action in Actions.ToArray())
            {
                UpdateAction(action);
            }
        }

        private static void UpdateAction(InputAction action)
        {
            InputContextGroup context = ActiveContext;
            if (context == null || context.Contains(action))
            {
                if (!action.enabled)
                {
                    action.Enable();
                }
            }
            else
            {
                action.Disable();
            }
        }

        private static void InvokeEscape()
        {
            if (EscapeCallbacks.Count > 0)
            {
                EscapeCallbacks[EscapeCallbacks.Count - 1].Invoke();
            }
        }

        private static void OnSceneUnloaded(Scene scene)
        {
            Contexts.Clear();
            EscapeCallbacks.Clear();
            Actions.Clear();
        }

        private void OnEnable()
        {
            if (_escapeInput != null && _escapeInput.action != null)
            {
                _escapeInput.action.Enable();
            }
        }

        private void Update()
        {
            if (_escapeInput != null && _escapeInput.action != null && _escapeInput.action.WasPressedThisFrame())
            {
                InvokeEscape();
            }
        }
    }
}
