using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// A behaviour of a character: its character is the one it sits under, else the local player. It gets
    /// OnBehaviourEnabled once, in Start, when every object of the scene has woken.
    /// </summary>
    public abstract class CharacterBehaviour : MonoBehaviour
    {
        private ICharacter _character;

        protected ICharacter Character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponentInParent<ICharacter>(true) ?? Player.LocalPlayer;
                }

                return _character;
            }
        }

        protected virtual void OnBehaviourEnabled()
        {
        }

        protected T GetModule<T>()
        {
            return Character.GetModule<T>();
        }

        protected void GetModule<T>(out T module)
        {
            module = Character.GetModule<T>();
        }

        protected bool TryGetModule<T>(out T module)
        {
            return Character.TryGetModule(out module);
        }

        private void Start()
        {
            OnBehaviourEnabled();
        }
    }
}
