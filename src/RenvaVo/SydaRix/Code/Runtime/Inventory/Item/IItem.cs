using RenvaVo.InventorySystem;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Item
{
    /// <summary>
    /// A stack of one item definition with its properties.
    /// </summary>
    public interface IItem
    {
        int Id { get; }

        string Name { get; }

        ItemDefinition Definition { get; }

        IItemProperty[] Properties { get; }

        int StackCount { get; set; }

        /// <summary>
        /// The definition's weight times StackCount.
        /// </summary>
        float TotalWeight { get; }

        event UnityAction PropertyChanged;

        event UnityAction StackCountChanged;
    }
}
