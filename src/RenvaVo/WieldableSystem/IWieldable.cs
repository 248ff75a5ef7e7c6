using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// An item the character can hold in its hands. The wieldables controller shows it and calls OnEquip, calls
    /// OnHolster when it starts putting it away, and OnHolsteringEnded once it is hidden again.
    /// </summary>
    public interface IWieldable
    {
        GameObject gameObject { get; }

        event UnityAction HolsteringEnded;

        void OnEquip();

        void OnHolster(float holsterSpeed);

        void OnHolsteringEnded();

        T GetComponent<T>();
    }
}
