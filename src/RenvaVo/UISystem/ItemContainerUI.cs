/*
 * Mirrors one container's slots onto a pool of ItemSlotUI views. AttachToContainer detaches first,
 * grows the pool from the template up to the container's Capacity, then gives each view its slot
 * by index. DetachFromContainer clears every view's data.
 */
using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// Shows a container's slots, one ItemSlotUI per slot, making more from the template when the container
    /// has more slots than the list; unused slots are hidden.
    /// </summary>
    public class ItemContainerUI : MonoBehaviour
    {
        [SerializeField]
        private List<ItemSlotUI> _slots = new List<ItemSlotUI>();

        [SerializeField]
        private ItemSlotUI _slotTemplate;

        [SerializeField]
        private Transform _slotsRoot;

        private IItemContainer _container;

        public void AttachToContainer(IItemContainer container)
        {
            DetachFromContainer();

            _container = container;
            if (container == null)
            {
                return;
            }

            // The pool only grows and never shrinks; without a template it stays as it is. New
            // views go under the slots root, or under this object if no root is set.
            while (_slots.Count < container.Capacity && _slotTemplate != null)
            {
                _slots.Add(Instantiate(_slotTemplate, _slotsRoot != null ? _slotsRoot : transform));
            }

            for (int i = 0; i < _slots.Count; i++)
            {
                // With 8 views and a Capacity of 5, views 0–4 are shown with slots 0–4, and views
                // 5–7 are hidden and given null.
                bool used = i < container.Capacity;
                _slots[i].gameObject.SetActive(used);
                _slots[i].SetData(used ? container.Slots[i] : null);
            }
        }

        public void DetachFromContainer()
        {
            // When nothing is attached, this returns early and leaves the views untouched.
            if (_container == null)
            {
                return;
            }

            foreach (ItemSlotUI slot in _slots)
            {
                slot.SetData(null);
            }

            _container = null;
        }
    }
}
