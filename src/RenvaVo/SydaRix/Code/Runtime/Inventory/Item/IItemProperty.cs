using RenvaVo.InventorySystem;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Item
{
    /// <summary>
    /// One value of an item, read and written through the accessor of its Type.
    /// </summary>
    public interface IItemProperty
    {
        int Id { get; }

        string Name { get; }

        ItemPropertyType Type { get; }

        bool Boolean { get; set; }

        int Integer { get; set; }

        float Float { get; set; }

        int ItemId { get; set; }

        event PropertyChangedCallback Changed;

        IItemProperty GetClone();
    }
}
