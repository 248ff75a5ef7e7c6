namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// The kind of value an item property holds.
    /// </summary>
    public enum ItemPropertyType
    {
        Boolean,
        Integer,
        Float,
        Item
    }
}
