/*
 * Shows interaction buttons while the item selector has a slot holding an item selected, and hides
 * them otherwise. Sell and Place run their configured item actions for the player found in Awake
 * on the last shown slot.
 */
using System.Collections.Generic;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InventorySystem;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Tests.Scripts
{
    public class TestSelection : MonoBehaviour
    {
        [SerializeField]
        private List<UnityEngine.UI.Button> _interactionButtons = new List<Button>();

        [SerializeField]
        private ItemAction _sellAction;

        [SerializeField]
        private ItemAction _placeAction;
    
        private ItemSlotUI _slotUI;

        private Player _player;

        private void Awake()
        {
            _player = FindObjectOfType<Player>();
        }

        private void UpdateShownSlot(ItemSlotUI slot)
        {
            // A null or empty slot hides every button but leaves the remembered slot as it was.
            if (slot == null || slot.HasItem == false)
            {
                _interactionButtons.ForEach(x => x.gameObject.SetActive(false));
                return;
            }

            _slotUI = slot;
            _interactionButtons.ForEach(x => x.gameObject.SetActive(true));
        }

        public void Sell()
        {
            _sellAction.PerformAction(_player, _slotUI.ItemSlot);
        }

        public void Place()
        {
            _placeAction.PerformAction(_player, _slotUI.ItemSlot);
        }
        
        private void OnEnable()
        {
            // Subscribing to the static event only while enabled keeps a disabled panel from
            // reacting, and the removal in OnDisable drops the static reference to this object.
            ItemSelectorUI.SelectedSlotChanged += UpdateShownSlot;
        }

        private void OnDisable()
        {
            ItemSelectorUI.SelectedSlotChanged -= UpdateShownSlot;
        }
    }
}
