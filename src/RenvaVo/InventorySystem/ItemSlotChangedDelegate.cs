/*
 * The signature of ItemSlot.ItemChanged handlers, which receive the slot and the change type.
 */
namespace RenvaVo.InventorySystem
{
    public delegate void ItemSlotChangedDelegate(ItemSlot.CallbackContext context);
}
