/*
 * Drives the storage screen, pairing the player's backpack container, found by name, with a named
 * storage container from the service locator. On attachment, each container's slots are bound one
 * to one to UI slots, which report clicks back here. Selecting a slot shows its item details. If
 * the slot holds an item, a tooltip opens that moves items to the other container or sells them
 * for currency. After a move or sale, the tooltip is rebuilt while the slot still has an item;
 * otherwise everything is cleared. Every callback reads the shared _selected field.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.Delivery;
using _Project.Scripts.Runtime.GUi.Inventory;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Shop;
using _Project.Scripts.Runtime.Storage;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.UISystem;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    public class StorageUI : PlayerUIBehaviour
    {
        [SerializeField] private string inventoryName = "Backpack";
        [SerializeField] private string storageName = "Storage";
        [SerializeField] private List<StorageUISlot> storageUISlots = new List<StorageUISlot>();
        [SerializeField] private List<StorageUISlot> inventoryUISlots = new List<StorageUISlot>();
        [SerializeField] private StorageContainerWeightUI inventoryWeight;
        [SerializeField] private TextColorHighlight inventoryWeightHighlight;
        [SerializeField] private StorageContainerWeightUI storageWeight;
        [SerializeField] private TextColorHighlight storageWeightHighlight;
        [SerializeField] private StorageTooltip storageTooltip;
        [SerializeField] private StorageTooltip inventoryTooltip;
        [SerializeField] private ItemDataTooltip itemDataTooltip;
        
        private IItemContainer _inventory;
        private IItemContainer _storage;
        /// <summary>
        /// The highlighted slot, or null after DisableAll. The tooltip callbacks read it at click
        /// time, not when they were created.
        /// </summary>
        private StorageUISlot _selected;

        private bool IsActiveDelivery =>
            ServiceLocator.Get<IDeliveryManager>().IsActiveDelivery();
        
        /// <summary>
        /// Opening the screen starts with no selection, all tooltips hidden and no highlights.
        /// </summary>
        public void OnOpen()
        {
            DisableAll();
        }
        

        protected override void OnAttachment()
        {
            // Both containers are looked up by the serialized names, and each UI slot list must
            // match its container's capacity.
            _inventory = Player.Inventory.GetContainerWithName(inventoryName);
            _storage = ServiceLocator.Get<IStorage>().GetContainerByName(storageName);

            AttachToContainer(_inventory, inventoryUISlots, inventoryWeight, SlotType.Inventory);
            AttachToContainer(_storage, storageUISlots, storageWeight, SlotType.Storage);
        }

        private void AttachToContainer(IItemContainer container, List<StorageUISlot> slots, StorageContainerWeightUI weightUI, SlotType type)
        {
            // A count mismatch skips that whole container, weight display included. For example, a
            // 20-slot container with 18 UI slots gets no bindings at all. This check keeps
            // container.Slots[i] in range for every UI slot.
            if (slots == null || slots.Count != container.Capacity) return;
            
            weightUI.AttachContainer(container);
            
            for (int i = 0; i < slots.Count; i++)
            {
                // UI slot i shows container slot i and is tagged with its side, which
                // OnSlotSelected uses to choose the move direction.
                slots[i].InitializeData(container.Slots[i], type, OnSlotSelected);
            }
        }

        private void OnSlotSelected(StorageUISlot selected)
        {
            // Clearing first keeps at most one slot highlighted and one tooltip open.
            DisableAll();
            
            _selected = selected;
            // Details and highlight appear even for an empty slot; only the move/sell tooltip
            // needs an item.
            itemDataTooltip.Enable(_selected.Slot);
            _selected.SetHighlighted(true);
            
            if(!selected.Slot.HasItem) return;
            
            // Inventory slots get the tooltip that moves items to storage; storage slots get the
            // one that moves items to the inventory.
            if (selected.SlotType == SlotType.Inventory)
            {
                EnableMoveToStorageTooltip();
                return;
            }
            EnableMoveToInventoryTooltip();
        }

        private void EnableMoveToStorageTooltip()
        {
            // The move callback adds a new item of the same definition with the chosen amount to
            // storage, then subtracts that amount from the source stack. Moving 3 of 10 leaves 7,
            // and the tooltip is rebuilt from those 7. The storage weight text is the one
            // highlighted when storage cannot take the amount.
            inventoryTooltip.InitializeData(_selected.Slot, CanMoveToStorage,
                (stack => {
                    // An amount of zero does nothing and leaves the selection and tooltip as they
                    // are.
                    if(stack == 0) return;
                    
                    // The move button is interactable only when CanMoveToStorage accepted this
                    // exact amount, so storage is expected to take all of it.
                    _storage.AddItem(new Item(_selected.Slot.Item.Definition, stack));
                    _selected.Slot.Item.StackCount -= stack;
                    // If the slot still has an item, the tooltip is rebuilt for the smaller stack;
                    // otherwise the selection and tooltips are cleared.
                    if (_selected && _selected.Slot.HasItem)
                    {
                        EnableMoveToStorageTooltip();
                        return;
                    }
                    DisableAll();
                }),
                stack =>
                {
                    if(stack == 0) return;
                    
                    // The unit sell price comes from the item database, and the amount credited is
                    // price times amount: 4 units at 25 add 100. An item with no shop entry is not
                    // sold.
                    if (!ServiceLocator.Get<IItemDataBase>().TryGetPurchasableDefinition(_selected.Slot.Item.Definition, out PurchasableDefinition data)) return;
                    ServiceLocator.Get<ICurrencyManager>().AddCurrency(data.SellPrice * stack);
                    
                    // Selling removes the amount from the slot just as a move does, but nothing is
                    // added to either container.
                    _selected.Slot.Item.StackCount -= stack;
                    
                    if (_selected && _selected.Slot.HasItem)
                    {
                        EnableMoveToStorageTooltip();
                        return;
                    }
                    DisableAll();
                }, storageWeightHighlight);
        }

        /// <summary>
        /// Mirror of EnableMoveToStorageTooltip for storage slots: it moves items into the
        /// backpack, sells them with the same price rule, and highlights the backpack weight text
        /// when a move is refused.
        /// </summary>
        private void EnableMoveToInventoryTooltip()
        {
            storageTooltip.InitializeData(_selected.Slot, CanMoveToInventory,
                stack =>
                {
                    if(stack == 0) return;
                    _inventory.AddItem(new Item(_selected.Slot.Item.Definition, stack));
                    _selected.Slot.Item.StackCount -= stack;
                    if (_selected && _selected.Slot.HasItem)
                    {
                        EnableMoveToInventoryTooltip();
                        return;
                    }
                    DisableAll();
                }, 
                stack =>
                {
                    if(stack == 0) return;
                    
                    if (!ServiceLocator.Get<IItemDataBase>().TryGetPurchasableDefinition(_selected.Slot.Item.Definition, out PurchasableDefinition data)) return;
                    ServiceLocator.Get<ICurrencyManager>().AddCurrency(data.SellPrice * stack);
                    
                    _selected.Slot.Item.StackCount -= stack;
                    
                    if (_selected && _selected.Slot.HasItem)
                    {
                        EnableMoveToInventoryTooltip();
                        return;
                    }
                    DisableAll();
                }, inventoryWeightHighlight);
        }

        /// <summary>
        /// True only for a positive amount, on a slot that still holds an item, when storage would
        /// accept all of it. GetAllowedCount is asked with a one-unit sample of the same
        /// definition. Asking for 5 when storage allows 3 returns false, so partial moves are never
        /// offered.
        /// </summary>
        private bool CanMoveToStorage(int stack)
        {
            return stack > 0 && _selected.Slot.HasItem && _storage.GetAllowedCount(new Item(_selected.Slot.Item.Definition, 1), stack) >= stack;
        }

        private bool CanMoveToInventory(int stack)
        {
            // Same rule, checked against the backpack.
            return stack > 0 && _selected.Slot.HasItem && _inventory.GetAllowedCount(new Item(_selected.Slot.Item.Definition, 1), stack) >= stack;
        }

        /// <summary>
        /// Hides every tooltip and both weight highlights, unhighlights the selected slot, then
        /// forgets it. The Unity bool check on _selected is false for a destroyed slot, which is
        /// then skipped.
        /// </summary>
        private void DisableAll()
        {
            inventoryTooltip.Disable();
            storageTooltip.Disable();
            itemDataTooltip.Disable();
            inventoryWeightHighlight.SetHighlighted(false);
            storageWeightHighlight.SetHighlighted(false);
            if (_selected)
            {
                _selected.SetHighlighted(false);
            }
            _selected = null;
        }
    }
}
