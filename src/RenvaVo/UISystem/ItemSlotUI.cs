/*
 * Displays an ItemSlot and keeps in step with it. SetData, from SlotUI, moves the ItemChanged
 * subscription from the old slot to the new one and redraws. A click or an item change updates
 * ItemSelectorUI. Destroying the view removes its subscription and clears the selection if this
 * view was the selected one.
 */
using RenvaVo.InventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// Shows an item slot's icon and stack count; a click makes it the selected slot (ItemSelectorUI).
    /// </summary>
    public class ItemSlotUI : SlotUI<ItemSlot>
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private TextMeshProUGUI _stackText;

        [SerializeField]
        private Button _button;

        public ItemSlot ItemSlot => Data;

        public bool HasItem => Data != null && Data.HasItem;

        protected override void OnDataChanged(ItemSlot previous, ItemSlot current)
        {
            // Unsubscribing from the old slot stops its changes from redrawing this view.
            if (previous != null)
            {
                previous.ItemChanged -= OnItemChanged;
            }

            if (current != null)
            {
                current.ItemChanged += OnItemChanged;
            }

            Refresh();
        }

        private void Awake()
        {
            if (_button != null)
            {
                _button.onClick.AddListener(Select);
            }

            // Draws the empty state before any data is set.
            Refresh();
        }

        private void OnDestroy()
        {
            if (Data != null)
            {
                Data.ItemChanged -= OnItemChanged;
            }

            // Keeps the selector from holding a destroyed view.
            if (ReferenceEquals(ItemSelectorUI.SelectedSlot, this))
            {
                ItemSelectorUI.SelectSlot(null);
            }
        }

        private void Select()
        {
            ItemSelectorUI.SelectSlot(this);
        }

        private void OnItemChanged(ItemSlot.CallbackContext context)
        {
            Refresh();

            // Selecting the same view again re-raises SelectedSlotChanged, so listeners see the
            // slot's new item.
            if (ReferenceEquals(ItemSelectorUI.SelectedSlot, this))
            {
                ItemSelectorUI.SelectSlot(this);
            }
        }

        private void Refresh()
        {
            bool hasItem = HasItem;

            if (_icon != null)
            {
                _icon.enabled = hasItem;
                // When the slot is empty, the icon is disabled and its sprite is cleared.
                _icon.sprite = hasItem ? Data.Item.Definition.Icon : null;
            }

            if (_stackText != null)
            {
                // The count is shown only above one: a stack of 1 shows nothing, and a stack of 3
                // shows "3".
                _stackText.text = hasItem && Data.Item.StackCount > 1 ? Data.Item.StackCount.ToString() : string.Empty;
            }
        }
    }
}
