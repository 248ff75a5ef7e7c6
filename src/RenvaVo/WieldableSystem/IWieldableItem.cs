using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// An interface that provides the contract for accessing inventory item & wieldable information.
    /// </summary>
    public interface IWieldableItem 
    {
        /// <summary> The item attached this wieldable logic. </summary>
        IItem AttachedItem { get; }

        /// <summary> The default wieldable logic. </summary>
        IWieldable Wieldable { get; }

        /// <summary> Represents an event that is called when the attached item changes. </summary>
        event UnityAction<IItem> AttachedItemChanged;

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="item">The item.</param>
        void SetItem(IItem item);

        /// <summary>
        /// Lowercase names match UnityEngine.Component's own gameObject and transform, so a
        /// MonoBehaviour implementer fulfils them automatically; renaming them breaks that.
        /// </summary>
        GameObject gameObject { get; }
        Transform transform { get; }
    }
}
