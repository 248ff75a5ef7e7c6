/*
 * Limits additions to a container by weight: OnInitialized subscribes to the container's slot
 * changes to keep a cached total, and each add check recounts the total and divides the weight
 * left by the item's unit weight. Removals are never limited.
 */
using System;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Container
{
    /// <summary>
    /// Keeps a container's total weight at or below MaxWeight. TotalWeight follows every change of
    /// the container's slots.
    /// </summary>
    [Serializable]
    public sealed class ContainerWeightRestriction : ContainerRestriction
    {
        [SerializeField]
        private float m_MaxWeight;

        [NonSerialized]
        private IItemContainer m_Container;

        /// <summary>
        /// Sum of the item weights in occupied slots; 0 while no container is bound.
        /// </summary>
        [NonSerialized]
        private float m_TotalWeight;

        public ContainerWeightRestriction(float maxWeight)
        {
            m_MaxWeight = maxWeight;
        }

        public float MaxWeight => m_MaxWeight;

        public float TotalWeight => m_TotalWeight;

        public event UnityAction OnMaxWeightChanged;

        public void UpdateWeightRestriction(int maxWeight)
        {
            m_MaxWeight = maxWeight;
            OnMaxWeightChanged?.Invoke();
        }

        public void RecalculateWeight()
        {
            float totalWeight = 0f;
            if (m_Container != null)
            {
                foreach (ItemSlot slot in m_Container)
                {
                    if (slot.HasItem)
                        totalWeight += slot.Item.TotalWeight;
                }
            }

            m_TotalWeight = totalWeight;
        }

        /// <summary>
        /// The units that fit in the weight left; for example 2.5 left at 1 per unit gives 2.
        /// </summary>
        public override int GetAllowedAddAmount(IItem item, int count)
        {
            float unitWeight = item.Definition != null ? item.Definition.Weight : 0f;
            // Items with no definition or no positive unit weight pass in full.
            if (unitWeight <= 0f)
                return count;

            // Recounted here so the check uses the slots as they are now, not only as of the last
            // change event.
            RecalculateWeight();
            // The small bias keeps a quotient that rounding left just under a whole number, such
            // as 2.99999, counting as 3; past the max the result is negative and clamps to 0.
            int fitting = Mathf.FloorToInt((m_MaxWeight - m_TotalWeight) / unitWeight + 0.0001f);
            return Mathf.Clamp(fitting, 0, count);
        }

        public override int GetAllowedRemoveAmount(IItem item, int count)
        {
            return count;
        }

        internal override void OnInitialized(IItemContainer container)
        {
            // Unsubscribing from a previously bound container keeps a re-initialized restriction
            // from reacting to two containers.
            if (m_Container != null)
                m_Container.SlotChanged -= OnSlotChanged;

            m_Container = container;
            m_Container.SlotChanged += OnSlotChanged;
            RecalculateWeight();
        }

        private void OnSlotChanged(ItemSlot.CallbackContext context)
        {
            RecalculateWeight();
        }
    }
}
