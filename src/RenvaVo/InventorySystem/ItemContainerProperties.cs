/*
 * Defines two container restrictions that limit how many of an item may be added or removed. The
 * property restriction allows an add only when the item's definition has every configured
 * property, and it never limits removal. The remove restriction allows every add and blocks every
 * removal.
 */
using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    [Serializable]
    public sealed class ContainerPropertyRestriction : ContainerRestriction
    {
        #region Fields

        [SerializeField]
        private DataIdReference<ItemPropertyDefinition>[] m_RequiredProperties;

        #endregion

        public DataIdReference<ItemPropertyDefinition>[] RequiredProperties => m_RequiredProperties;

        public ContainerPropertyRestriction(params DataIdReference<ItemPropertyDefinition>[] requiredProperties)
        {
            m_RequiredProperties = requiredProperties;
        }

        /// <summary>
        /// All or nothing: with required A and B, an item having only A gets 0 even for count 5,
        /// and one having both gets 5. An empty list leaves the flag true, so any count passes.
        /// </summary>
        public override int GetAllowedAddAmount(IItem item, int count)
        {
            bool hasAllProperties = true;
            var definition = item.Definition;

            foreach (var prop in m_RequiredProperties)
            {
                hasAllProperties &= definition.HasProperty(prop);
            }

            return hasAllProperties ? count : 0;
        }

        public override int GetAllowedRemoveAmount(IItem item, int count)
        {
            return count;
        }
    }

    [Serializable]
    public sealed class ContainerRemoveRestriction : ContainerRestriction
    {
        public override int GetAllowedAddAmount(IItem item, int count)
        {
            return count;
        }

        public override int GetAllowedRemoveAmount(IItem item, int count)
        {
            return 0;
        }
    }
}
