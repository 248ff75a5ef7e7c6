using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// A rule of a container that limits how many units of an item may be added or removed.
    /// </summary>
    [Serializable]
    public abstract class ContainerRestriction
    {
        public abstract int GetAllowedAddAmount(IItem item, int count);

        public abstract int GetAllowedRemoveAmount(IItem item, int count);

        /// <summary>
        /// Called when the container that holds the restriction is created or loaded.
        /// </summary>
        internal virtual void OnInitialized(IItemContainer container)
        {
        }
    }
}
