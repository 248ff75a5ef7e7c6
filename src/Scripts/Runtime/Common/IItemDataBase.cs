/*
 * Game service that maps between item, buildable and purchasable definitions through try-pattern
 * lookups, which return false when no mapping exists.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Shop;
using RenvaVo.InventorySystem;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.Common
{
    public interface IItemDataBase : IGameService
    {
        bool TryGetBuildableDefinition(ItemDefinition itemDefinition, out BuildableDefinition buildableDefinition);
        bool TryGetItemDefinition(PurchasableDefinition purchasableDefinition, out ItemDefinition itemDefinition);
        bool TryGetPurchasableDefinition(ItemDefinition itemDefinition, out PurchasableDefinition purchasableDefinition);
        /// <summary>
        /// It shares its name with the purchasable overload, so a bare null first argument is
        /// ambiguous and needs a cast.
        /// </summary>
        bool TryGetItemDefinition(BuildableDefinition buildableDefinition, out ItemDefinition itemDefinition);
    }
}
