/*
 * Tells whether a storage UI slot is an inventory slot or a storage slot.
 */
namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    public enum SlotType
    {
        Inventory,
        Storage
    }
}
