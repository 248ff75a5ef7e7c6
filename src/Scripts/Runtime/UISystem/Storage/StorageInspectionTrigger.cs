/*
 * Relays the storage handler's inspection start and end events to UnityEvents configured in the
 * inspector, attaching on attachment and detaching on detachment of this behaviour.
 */
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.UISystem.Storage
{
    public class StorageInspectionTrigger : PlayerUIBehaviour
    {
        [SerializeField]
        private UnityEvent _inspectionStarted;
        [SerializeField]
        private UnityEvent _inspectionStopped;

        protected override InitMode GetInitMode() => InitMode.Awake;

        protected override void OnAttachment()
        {
            var computer = GetModule<IStorageHandler>();
            // These Invoke method-group delegates bind the same UnityEvent instances, so the
            // removals in OnDetachment match these additions.
            computer.OnInspectionStarted += _inspectionStarted.Invoke;
            computer.OnInspectionEnded += _inspectionStopped.Invoke;

            // If storage is already active at attachment, the start event fired earlier, so
            // listeners receive it now.
            if (computer.StorageActive)
            {
                _inspectionStarted.Invoke();
            }
        }

        protected override void OnDetachment()
        {
            var computer = GetModule<IStorageHandler>();
            computer.OnInspectionStarted -= _inspectionStarted.Invoke;
            computer.OnInspectionEnded -= _inspectionStopped.Invoke;
        }
    }
}
