using System.Collections.Generic;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Container
{
    /// <summary>
    /// A named, fixed number of item slots with restrictions on what may be added or removed.
    /// </summary>
    public interface IItemContainer : IEnumerable<ItemSlot>
    {
        string Name { get; }

        int Capacity { get; }

        IReadOnlyList<ItemSlot> Slots { get; }

        IEnumerable<ContainerRestriction> Restrictions { get; }

        /// <summary>
        /// Raised after any slot changed, right after SlotChanged.
        /// </summary>
        event UnityAction ContainerChanged;

        event ItemSlotChangedDelegate SlotChanged;

        /// <summary>
        /// Adds as many units of the item as the restrictions and slots allow; returns that number.
        /// </summary>
        int AddItem(IItem item);

        int AddItem(int id, int count);

        /// <summary>
        /// Removes this very item, only if the restrictions allow its whole stack to go.
        /// </summary>
        bool RemoveItem(IItem item);

        /// <summary>
        /// Removes up to count units with this definition id; returns how many went.
        /// </summary>
        int RemoveItem(int id, int count);

        bool ContainsItem(IItem item);

        /// <summary>
        /// How many of count units of the item could be added now.
        /// </summary>
        int GetAllowedCount(IItem item, int count);

        bool TryGetSlot(ItemDefinition definition, out ItemSlot slot);

        bool TryGetContainerRestriction<T>(out T restriction) where T : ContainerRestriction;
    }
}
