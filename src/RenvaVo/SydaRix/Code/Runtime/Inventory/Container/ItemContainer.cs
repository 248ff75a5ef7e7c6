/*
 * Holds a fixed array of slots and a list of restrictions; Initialize, run from the constructor
 * and again from OnLoad, attaches each slot, forwards its changes as SlotChanged then
 * ContainerChanged, and lets each restriction bind to the container. Adds first ask
 * GetAllowedCount, where each restriction may only lower the count, and then grow an existing
 * stack of the same id or fill an empty slot. Removals ask the restrictions the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.Inventory.Container
{
    /// <summary>
    /// Slots that merge units of the same definition into one stack. Units of a new definition
    /// take the first empty slot.
    /// </summary>
    [Serializable]
    public sealed class ItemContainer : IItemContainer
    {
        [SerializeField]
        private string m_Name;

        [SerializeField]
        private ItemSlot[] m_Slots;

        /// <summary>
        /// Serialized by reference, so restrictions of different subclasses keep their own type.
        /// </summary>
        [SerializeReference]
        private ContainerRestriction[] m_Restrictions;

        public ItemContainer(string name, int capacity, params ContainerRestriction[] restrictions)
        {
            m_Name = name;
            // A negative capacity gives no slots.
            m_Slots = new ItemSlot[Mathf.Max(capacity, 0)];
            for (int i = 0; i < m_Slots.Length; i++)
                m_Slots[i] = new ItemSlot();

            m_Restrictions = restrictions ?? Array.Empty<ContainerRestriction>();
            Initialize();
        }

        public string Name => m_Name;

        public int Capacity => m_Slots.Length;

        public IReadOnlyList<ItemSlot> Slots => m_Slots;

        public IEnumerable<ContainerRestriction> Restrictions => m_Restrictions;

        public event UnityAction ContainerChanged;

        public event ItemSlotChangedDelegate SlotChanged;

        /// <summary>
        /// Binds the slots and restrictions again after the container was read from a save.
        /// </summary>
        public void OnLoad()
        {
            // Arrays missing from the loaded data become empty so Initialize can still run.
            m_Slots ??= Array.Empty<ItemSlot>();
            m_Restrictions ??= Array.Empty<ContainerRestriction>();
            Initialize();
        }

        public int AddItem(IItem item)
        {
            // Adding an instance that already sits in a slot returns 0.
            if (item == null || ContainsItem(item))
                return 0;

            int allowed = GetAllowedCount(item, item.StackCount);
            if (allowed <= 0)
                return 0;

            // Merging raises the existing stack's count; the passed item is left as it was.
            if (TryGetSlotWithId(item.Id, out ItemSlot stack))
            {
                stack.Item.StackCount += allowed;
                return allowed;
            }

            foreach (ItemSlot slot in m_Slots)
            {
                if (slot.HasItem)
                    continue;

                // The passed instance goes in the slot only when all its units fit; otherwise a
                // new item with the allowed units does, for example 3 of a stack of 5.
                slot.Item = allowed == item.StackCount && item is InventorySystem.Item
                    ? item
                    : new InventorySystem.Item(item.Definition, allowed);
                return allowed;
            }

            return 0;
        }

        public int AddItem(int id, int count)
        {
            ItemDefinition definition = DataDefinition<ItemDefinition>.GetWithId(id);
            if (definition == null || count <= 0)
                return 0;

            return AddItem(new InventorySystem.Item(definition, count));
        }

        public bool RemoveItem(IItem item)
        {
            foreach (ItemSlot slot in m_Slots)
            {
                // Matches by reference, not by id.
                if (item == null || slot.Item != item)
                    continue;

                // All or nothing: if any restriction would keep part of the stack, nothing is
                // removed.
                if (GetAllowedRemoveCount(item, item.StackCount) < item.StackCount)
                    return false;

                slot.Item = null;
                return true;
            }

            return false;
        }

        public int RemoveItem(int id, int count)
        {
            int removed = 0;
            foreach (ItemSlot slot in m_Slots)
            {
                // Stops once count units are gone; a count of 0 or less removes nothing.
                if (removed >= count)
                    break;

                if (!slot.HasItem || slot.Item.Id != id)
                    continue;

                IItem item = slot.Item;
                // For example a request for 5 over stacks of 3 and 4 takes 3 from the first and 2
                // from the second.
                int amount = GetAllowedRemoveCount(item, Mathf.Min(count - removed, item.StackCount));
                // A slot the restrictions hold back is skipped, and later slots are still tried.
                if (amount <= 0)
                    continue;

                item.StackCount -= amount;
                removed += amount;
            }

            return removed;
        }

        public bool ContainsItem(IItem item)
        {
            if (item == null)
                return false;

            foreach (ItemSlot slot in m_Slots)
            {
                if (slot.Item == item)
                    return true;
            }

            return false;
        }

        public int GetAllowedCount(IItem item, int count)
        {
            if (item == null || count <= 0)
                return 0;

            // New units need a stack of the same id or an empty slot.
            if (!TryGetSlotWithId(item.Id, out _) && !HasEmptySlot())
                return 0;

            // Each restriction sees the count already lowered by those before it.
            foreach (ContainerRestriction restriction in m_Restrictions)
                count = Mathf.Min(count, restriction.GetAllowedAddAmount(item, count));

            return Mathf.Max(count, 0);
        }

        public bool TryGetSlot(ItemDefinition definition, out ItemSlot slot)
        {
            foreach (ItemSlot itemSlot in m_Slots)
            {
                // Compares definitions by reference, while TryGetSlotWithId compares ids.
                if (itemSlot.HasItem && itemSlot.Item.Definition == definition)
                {
                    slot = itemSlot;
                    return true;
                }
            }

            slot = null;
            return false;
        }

        public bool TryGetContainerRestriction<T>(out T restriction) where T : ContainerRestriction
        {
            foreach (ContainerRestriction containerRestriction in m_Restrictions)
            {
                // The first match in array order wins, a subclass of T included.
                if (containerRestriction is T match)
                {
                    restriction = match;
                    return true;
                }
            }

            restriction = null;
            return false;
        }

        public IEnumerator<ItemSlot> GetEnumerator()
        {
            return ((IEnumerable<ItemSlot>)m_Slots).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Initialize()
        {
            foreach (ItemSlot slot in m_Slots)
            {
                slot.Attach(this);
                // Removing before adding keeps a repeated Initialize from subscribing the handler
                // twice.
                slot.ItemChanged -= OnSlotChanged;
                slot.ItemChanged += OnSlotChanged;
            }

            foreach (ContainerRestriction restriction in m_Restrictions)
                restriction.OnInitialized(this);
        }

        private int GetAllowedRemoveCount(IItem item, int count)
        {
            foreach (ContainerRestriction restriction in m_Restrictions)
                count = Mathf.Min(count, restriction.GetAllowedRemoveAmount(item, count));

            // Unlike GetAllowedCount, this is not floored at 0 or checked against the slots.
            return count;
        }

        private bool TryGetSlotWithId(int id, out ItemSlot slot)
        {
            foreach (ItemSlot itemSlot in m_Slots)
            {
                if (itemSlot.HasItem && itemSlot.Item.Id == id)
                {
                    slot = itemSlot;
                    return true;
                }
            }

            slot = null;
            return false;
        }

        private bool HasEmptySlot()
        {
            foreach (ItemSlot slot in m_Slots)
            {
                if (!slot.HasItem)
                    return true;
            }

            return false;
        }

        private void OnSlotChanged(ItemSlot.CallbackContext context)
        {
            // Slot listeners, such as a weight restriction, hear of a change before
            // ContainerChanged fires.
            SlotChanged?.Invoke(context);
            ContainerChanged?.Invoke();
        }
    }
}
