using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base
{
    /// <summary>
    /// Base of the items the character holds. Its character is the one it sits under. It is visible from OnEquip
    /// until OnHolster, and equipping while its controller is still switching to it.
    /// </summary>
    public abstract class Wieldable : MonoBehaviour, IWieldable
    {
        private ICharacter _character;
        private IWieldablesController _controller;

        public ICharacter Character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponentInParent<ICharacter>(true);
                }

                return _character;
            }
        }

        public bool IsVisible { get; private set; }

        public event UnityAction HolsteringEnded;

        public bool IsEquipping()
        {
            if (_controller == null && Character != null)
            {
                _controller = Character.GetModule<IWieldablesController>();
            }

            return _controller != null && _controller.IsEquipping && ReferenceEquals(_controller.ActiveWieldable, this);
        }

        public virtual void OnEquip()
        {
            IsVisible = true;
        }

        public virtual void OnHolster(float holsterSpeed)
        {
            IsVisible = false;
        }

        public void OnHolsteringEnded()
        {
            HolsteringEnded?.Invoke();
        }
    }
}
