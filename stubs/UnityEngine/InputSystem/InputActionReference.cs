// Stand-in for the Input System package: InputActionReference, an asset that points at an action.
namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
        private InputAction m_Action;

        public InputAction action => m_Action;

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.m_Action = action;
            reference.name = action?.name ?? "";
            return reference;
        }
    }
}
