/*
 * Holds one item of a container and turns the item's own events into ItemChanged callbacks tagged
 * with a CallbackType. Replacing the item moves the subscriptions from the old item to the new
 * one. Attach rebinds them after creation or a load, since the container reference is not
 * serialized. A stack count that drops to 0 clears the slot, which then reports ItemRemoved
 * instead of StackChanged.
 */
using System;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// One place of a container. It reports every change of its item through ItemChanged and
    /// empties itself when the item's stack reaches 0.
    /// </summary>
    [Serializable]
    public sealed class ItemSlot
    {
        public enum CallbackType
        {
            ItemAdded,
            ItemRemoved,
            StackChanged,
            PropertyChanged
        }

        public readonly struct CallbackContext
        {
            public CallbackContext(ItemSlot slot, CallbackType type)
            {
                Slot = slot;
                Type = type;
            }

            public ItemSlot Slot { get; }

            public CallbackType Type { get; }
        }

        [SerializeReference]
        private IItem m_Item;

        [NonSerialized]
        private IItemContainer m_Container;

        public bool HasItem => m_Item != null;

        public IItem Item
        {
            get => m_Item;
            internal set
            {
                // This is a reference comparison: assigning the same item, or null over null,
                // raises nothing.
                if (m_Item == value)
                    return;

                Unsubscribe(m_Item);
                m_Item = value;
                Subscribe(m_Item);

                // Null means removed; swapping one item directly for another reports only
                // ItemAdded.
                ItemChanged?.Invoke(new CallbackContext(this, value != null ? CallbackType.ItemAdded : CallbackType.ItemRemoved));
            }
        }

        public IItemContainer Container => m_Container;

        public event ItemSlotChangedDelegate ItemChanged;

        /// <summary>
        /// Binds the slot to its container and listens to its item, after creation or a load.
        /// </summary>
        internal void Attach(IItemContainer container)
        {
            m_Container = container;
            // Unsubscribing first keeps a repeated Attach from subscribing the handlers twice.
            Unsubscribe(m_Item);
            Subscribe(m_Item);
        }

        private void Subscribe(IItem item)
        {
            if (item == null)
                return;

            item.StackCountChanged += OnStackCountChanged;
            item.PropertyChanged += OnPropertyChanged;
        }

        private void Unsubscribe(IItem item)
        {
            if (item == null)
                return;

            item.StackCountChanged -= OnStackCountChanged;
            item.PropertyChanged -= OnPropertyChanged;
        }

        private void OnStackCountChanged()
        {
            // StackCount never goes below 0, so reaching 0 empties the slot through the Item
            // setter, which also unsubscribes from the emptied item.
            if (m_Item.StackCount <= 0)
            {
                Item = null;
                return;
            }

            ItemChanged?.Invoke(new CallbackContext(this, CallbackType.StackChanged));
        }

        private void OnPropertyChanged()
        {
            ItemChanged?.Invoke(new CallbackContext(this, CallbackType.PropertyChanged));
        }
    }
}
