/*
 * Provides a placeholder item whose id, name and weight come from an optional Definition, with 0,
 * an empty string and 0 when it is null. It has no properties, and its change events discard
 * subscribers, so they never fire.
 */
using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine.Events;

namespace RenvaVo.InventorySystem
{
    public sealed class DummyItem : RenvaVo.SydaRix.Code.Runtime.Inventory.Item.IItem
    {
        #region Properties

        public _Project.Scripts.Runtime.Building.Buildables.BuildableDefinition BuildableDefinition { get; }

        public ItemDefinition Definition { get; set; }

        public int Id => Definition != null ? Definition.Id : 0;

        public string Name => Definition != null ? Definition.Name : String.Empty;

        public IItemProperty[] Properties { get; } = Array.Empty<IItemProperty>();

        public int StackCount { get; set; }

        /// <summary>
        /// Weight scales with the stack: a definition weight of 2.5 and StackCount 4 give 10.
        /// </summary>
        public float TotalWeight => Definition != null ? Definition.Weight * StackCount : 0f;

        public event UnityAction PropertyChanged { add { } remove { } }
        public event UnityAction StackCountChanged { add { } remove { } }

        #endregion
    }
}
