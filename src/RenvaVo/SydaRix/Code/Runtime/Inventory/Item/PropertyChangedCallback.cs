/*
 * Callback that receives the item property that changed.
 */
namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Item
{
    public delegate void PropertyChangedCallback(IItemProperty property);
}
