using UnityEngine;
using UnityEngine.InputSystem;

namespace RenvaVo.InputSystem
{
    /// <summary>
    /// An input context: the actions that stay enabled while it is the active (newest pushed) context of the
    /// InputManager.
    /// </summary>
    [CreateAssetMenu(menuName = "RenvaVo/Input/Context Group")]
    public sealed class InputContextGroup : ScriptableObject
    {
        [SerializeField]
        private InputActionReference[] _actions = new InputActionReference[0];

        public bool Contains(InputAction action)
        {
            foreach (InputActionReference reference in _actions)
            {
                if (reference != null && reference.action == action)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
