/*
 * Wieldable that opens the inventory inspection when equipped and stops it when holstered. While
 * equipped it listens for the inspection ending, relays that through OnAutoClose, and then
 * unsubscribes so the relay fires once per equip.
 */
using _Project.Scripts.Runtime.Inventory.Controllers;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class InventoryWeldable : Wieldable, IWeldableAutoClose
    {
        private InventoryInspectManager _inventoryInspectManager;

        public bool IsOpened => true;

        public UnityAction OnAutoClose { get; set; }

        private void Start()
        {
            // Resolved in Start, so OnEquip and OnHolster depend on Start having run first.
            _inventoryInspectManager = FindObjectOfType<InventoryInspectManager>();
        }
        
        public override void OnEquip()
        {
            base.OnEquip();
            _inventoryInspectManager.StartInspection(null, null, null);
            _inventoryInspectManager.AfterInspectionEnded += OnCloseInventory;
        }

        private void OnCloseInventory()
        {
            OnAutoClose?.Invoke();
            _inventoryInspectManager.AfterInspectionEnded -= OnCloseInventory;
        }

        public override void OnHolster(float holsterSpeed)
        {
            base.OnHolster(holsterSpeed);
            // Also unsubscribed here, which covers holstering while the inventory is still open
            // and OnCloseInventory has not yet run.
            _inventoryInspectManager.AfterInspectionEnded -= OnCloseInventory;
            _inventoryInspectManager.StopInspection();
        }
    }
}
