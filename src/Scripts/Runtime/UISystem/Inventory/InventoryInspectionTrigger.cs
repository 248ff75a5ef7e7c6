/*
 * Forwards the inventory manager's start and after-end events to two serialized UnityEvents while
 * attached, hooking them on attachment and unhooking the same delegates on detachment.
 */
using _Project.Scripts.Runtime.Inventory.Controllers;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.UISystem.Inventory
{
    /// <summary>
    /// Shows and hides the inventory screen: its events follow the character's inventory inspection.
    /// </summary>
    public class InventoryInspectionTrigger : PlayerUIBehaviour
    {
        [SerializeField]
        private UnityEvent _inspectionStarted;
        [SerializeField]
        private UnityEvent _inspectionStopped;

        private InventoryInspectManager _inventoryInspectManager;

        protected override InitMode GetInitMode() => InitMode.Awake;

        protected override void OnAttachment()
        {
            GetModule(out _inventoryInspectManager);
            _inventoryInspectManager.InspectionStarted += _inspectionStarted.Invoke;
            // The after-end event fires once the manager has cleared its state and run the
            // caller's end callback.
            _inventoryInspectManager.AfterInspectionEnded += _inspectionStopped.Invoke;

            // A view already open when attaching would otherwise never raise the start event here.
            if (_inventoryInspectManager.InspectionActive)
            {
                _inspectionStarted.Invoke();
            }
        }

        protected override void OnDetachment()
        {
            _inventoryInspectManager.InspectionStarted -= _inspectionStarted.Invoke;
            _inventoryInspectManager.AfterInspectionEnded -= _inspectionStopped.Invoke;
        }
    }
}
