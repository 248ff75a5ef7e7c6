using System;
using UnityEngine.InputSystem;

namespace RenvaVo.InputSystem
{
    /// <summary>
    /// Binds callbacks to the actions of action references. A registered action is enabled or disabled by the
    /// InputManager's active context.
    /// </summary>
    public static class InputHelper
    {
        public static void RegisterStarted(InputActionReference actionReference, Action<InputAction.CallbackContext> callback)
        {
            if (actionReference == null || actionReference.action == null)
            {
                return;
            }

            actionReference.action.started += callback;
            InputManager.RegisterAction(actionReference.action);
        }

        public static void UnregisterStarted(InputActionReference actionReference, Action<InputAction.CallbackContext> callback)
        {
            if (actionReference == null || actionReference.action == null)
            {
                return;
            }

            actionReference.action.started -= callback;
        }
    }
}
