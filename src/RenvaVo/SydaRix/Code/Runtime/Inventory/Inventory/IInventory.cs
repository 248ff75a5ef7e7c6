using System.Collections.Generic;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory
{
    /// <summary>
    /// A character's item containers, used as one store.
    /// </summary>
    public interface IInventory
    {
        IReadOnlyList<IItemContainer> Containers { get; }

        /// <summary>
        /// Offers the item to each container in turn; returns how many units were added.
        /// </summary>
        int AddItem(IItem item);

        /// <summary>
        /// True when the items' total weight still fits the inventory's weight limit.
        /// </summary>
        bool CheckWeight(List<IItem> items);

        bool ContainsItem(ItemDefinition definition);

        /// <summary>
        /// Removes up to count units with this definition id; returns how many went.
        /// </summary>
        int RemoveItemsWithId(int id, int count);
    }
}
