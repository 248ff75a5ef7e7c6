/*
 * Builds a new ItemContainer from inspector settings, putting a weight restriction made from the
 * max weight ahead of the configured restrictions.
 */
using System;
using System.Collections.Generic;
using RenvaVo.InventorySystem;
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Container
{
    /// <summary>
    /// Settings for a new empty container. A max weight above 0 adds a weight restriction.
    /// </summary>
    [Serializable]
    public sealed class ContainerGenerator
    {
        [SerializeField]
        private string m_Name;

        [SerializeField, Min(0)]
        private int m_Capacity;

        [SerializeField, Tooltip("0 means no weight limit.")]
        private float m_MaxWeight;

        [SerializeReference]
        private ContainerRestriction[] m_Restrictions;

        public IItemContainer GenerateContainer()
        {
            var restrictions = new List<ContainerRestriction>();
            // Placed first, it is the one TryGetContainerRestriction finds for that type before
            // any configured weight restriction.
            if (m_MaxWeight > 0f)
                restrictions.Add(new ContainerWeightRestriction(m_MaxWeight));

            // A missing array adds nothing.
            if (m_Restrictions != null)
                restrictions.AddRange(m_Restrictions);

            return new ItemContainer(m_Name, m_Capacity, restrictions.ToArray());
        }
    }
}
