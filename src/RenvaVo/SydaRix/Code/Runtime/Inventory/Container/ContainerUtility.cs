using RenvaVo.InventorySystem;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Container
{
    public static class ContainerUtility
    {
        /// <summary>
        /// The container's first restriction of type T, or null.
        /// </summary>
        public static T GetContainerRestriction<T>(IItemContainer container) where T : ContainerRestriction
        {
            return container != null && container.TryGetContainerRestriction(out T restriction) ? restriction : null;
        }
    }
}
