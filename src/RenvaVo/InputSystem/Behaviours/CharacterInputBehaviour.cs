using UnityEngine;

namespace RenvaVo.InputSystem.Behaviours
{
    /// <summary>
    /// An input behaviour of a character: its character is the one it sits under, else the local player. In Start
    /// it gets OnBehaviourEnabled, then OnInputEnabled; after that OnInputDisabled and OnInputEnabled follow the
    /// behaviour being disabled and enabled.
    /// </summary>
    public abstract class CharacterInputBehaviour : MonoBehaviour
    {
        private bool _attached;

        protected virtual void OnBehaviourEnabled(ICharacter character)
        {
        }

        protected abstract void OnInputEnabled();

        protected abstract void OnInputDisabled();

        private void Start()
        {
            _attached = true;
            OnBehaviourEnabled(GetComponentInParent<ICharacter>(true) ?? Player.LocalPlayer);
            OnInputEnabled();
        }

        private void OnEnable()
        {
            if (_attached)
            {
                OnInputEnabled();
            }
        }

        private void OnDisable()
        {
            if (_attached)
            {
                OnInputDisabled();
            }
        }
    }
}
