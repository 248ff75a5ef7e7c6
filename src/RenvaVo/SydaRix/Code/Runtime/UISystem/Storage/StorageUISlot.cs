/*
 * Shows one container slot as an icon with an "x"-prefixed stack count, and reports clicks to its
 * owner. InitializeData binds a slot, moving the ItemChanged subscription from any previous slot
 * to the new one, and draws the current state. Later changes arrive through OnChangeStorageData.
 * OnDestroy removes the subscription. A separate view marks the slot as selected.
 */
using System;
using RenvaVo.InventorySystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using _Project.Scripts.Runtime.GUi.Utilities;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    public class StorageUISlot : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _stackNumber;
        [SerializeField] private View _selectedView;
        
        private Action<StorageUISlot> _onSlotSelected;
        private InventorySystem.ItemSlot _itemSlot;
        public SlotType SlotType { get; private set; }
        public InventorySystem.ItemSlot Slot => _itemSlot;
        public void InitializeData(InventorySystem.ItemSlot itemSlot, SlotType type, Action<StorageUISlot> onSelected)
        {
            SlotType = type;
            // Unsubscribing from the old slot first means a rebound display never listens to two
            // slots.
            if (_itemSlot != null)
                _itemSlot.ItemChanged -= OnChangeStorageData;
            _itemSlot = itemSlot;
            _onSlotSelected = onSelected;
            _itemSlot.ItemChanged += OnChangeStorageData;
            if (itemSlot.HasItem)
            {
                _icon.enabled = true;
                _stackNumber.enabled = true;
                _icon.sprite = itemSlot.Item.Definition.Icon;
                // A stack of 12 is shown as "x12".
                _stackNumber.text = "x" + itemSlot.Item.StackCount;
                return;
            }
            _icon.enabled = false;
            _stackNumber.enabled = false;
        }

        private void OnChangeStorageData(InventorySystem.ItemSlot.CallbackContext context)
        {
            // Any callback type other than ItemRemoved is treated as the slot holding an item, and
            // the icon and count are redrawn from context.Slot.
            if (context.Type == InventorySystem.ItemSlot.CallbackType.ItemRemoved)
            {
                _icon.enabled = false;
                _stackNumber.enabled = false;
                return;
            }
            
            _icon.enabled = true;
            _stackNumber.enabled = true;
            _icon.sprite = context.Slot.Item.Definition.Icon;
            _stackNumber.text = "x" + context.Slot.Item.StackCount;
        }

        private void OnDestroy()
        {
            if (_itemSlot != null)
                _itemSlot.ItemChanged -= OnChangeStorageData;
        }

        /// <summary>
        /// Public so a scene button or event can call it. Before InitializeData the handler is null
        /// and the click is ignored.
        /// </summary>
        public void _OnSelect()
        {
            _onSlotSelected?.Invoke(this);
        }

        public void SetHighlighted(bool active)
        {
            _selectedView.SetActive(active);
        }
    }
}
