using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// Makes a new stack of a set definition and count.
    /// </summary>
    [Serializable]
    public sealed class ItemGenerator
    {
        [SerializeField]
        private DataIdReference<ItemDefinition> m_Item;

        [SerializeField, Min(1)]
        private int m_Count = 1;

        public IItem GenerateItem()
        {
            return new Item(m_Item.Def, m_Count);
        }
    }
}
