/*
 * Finds a container of an inventory by name with a linear search over its containers.
 */
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;

namespace RenvaVo.InventorySystem
{
    public static class InventoryUtility
    {
        /// <summary>
        /// The inventory's first container with this name, or null.
        /// </summary>
        public static IItemContainer GetContainerWithName(this IInventory inventory, string name)
        {
            foreach (IItemContainer container in inventory.Containers)
            {
                // The string comparison is exact and case-sensitive; when several containers share
                // a name, the first one enumerated wins.
                if (container.Name == name)
                    return container;
            }

            return null;
        }
    }
}
