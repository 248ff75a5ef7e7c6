using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Inventory.Controllers
{
    /// <summary>
    /// Opens and closes the character's inventory view, optionally beside a storage station: the
    /// cursor is unlocked, the inventory input context and an Esc callback are pushed, and the
    /// station's inspector UI is told. StopInspection undoes all of it.
    /// </summary>
    public class InventoryInspectManager : CharacterBehaviour, IInventoryInspectManager
    {
        [SerializeField]
        private InputContextGroup _inventoryContext;

        private StorageStation _workstation;
        private UnityAction _onInspectionEnded;

        public bool InspectionActive { get; private set; }

        public event UnityAction InspectionStarted;

        public event UnityAction AfterInspectionEnded;

        /// <summary>
        /// Every argument may be null. A call while the view is open is ignored.
        /// </summary>
        public void StartInspection(StorageStation workstation, UnityAction onInspectionStarted, UnityAction onInspectionEnded)
        {
            if (InspectionActive)
                return;

            InspectionActive = true;
            _workstation = workstation;
            _onInspectionEnded = onInspectionEnded;

            CursorLocker.AddCursorUnlocker(this);
            InputManager.PushEscapeCallback(ForceStopInspection);
            InputManager.PushContext(_inventoryContext);

            if (_workstation != null)
                WorkstationInspectorBaseUI<StorageStation>.StartInspection(_workstation);

            InspectionStarted?.Invoke();
            onInspectionStarted?.Invoke();
        }

        public void StopInspection()
        {
            if (!InspectionActive)
                return;

            CursorLocker.RemoveCursorUnlocker(this);
            InputManager.PopEscapeCallback(ForceStopInspection);
            InputManager.PopContext(_inventoryContext);

            InspectionActive = false;

            if (_workstation != null)
                WorkstationInspectorBaseUI<StorageStation>.EndInspection(_workstation);

            var onInspectionEnded = _onInspectionEnded;
            _workstation = null;
            _onInspectionEnded = null;

            onInspectionEnded?.Invoke();
            AfterInspectionEnded?.Invoke();
        }

        private void ForceStopInspection()
        {
            StopInspection();
        }
    }
}
