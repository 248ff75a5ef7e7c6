/*
 * Pairs an item definition with an amount for a pending delivery. It builds an Item from them up
 * front, so storage weight can be checked before unloading.
 */
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;

namespace _Project.Scripts.Runtime.Delivery
{
    public class DeliveryItem
    {
        public ItemDefinition ItemDefinition;
        public IItem DummyItem;
        public int Amount;
        
        public DeliveryItem(ItemDefinition definition, int amount)
        {
            ItemDefinition = definition;
            Amount = amount;

            DummyItem = new Item(ItemDefinition, amount);
        }
    }
}
