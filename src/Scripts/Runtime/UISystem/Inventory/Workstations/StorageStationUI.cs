/*
 * Inspector panel for a storage station. While a station is inspected, its item container is shown
 * through the item container UI, which is detached again when inspection ends.
 */
using _Project.Scripts.Runtime.Workstations;
using RenvaVo.UISystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.UISystem.Inventory.Workstations
{
    public sealed class StorageStationUI : WorkstationInspectorBaseUI<StorageStation>
    {
        [SerializeField]
        private ItemContainerUI m_ItemContainer;
        
        protected override void OnInspectionStarted(StorageStation workstation)
        {
            m_ItemContainer.AttachToContainer(workstation.ItemContainer);
        }
        
        protected override void OnInspectionEnded(StorageStation workstation)
        {
            m_ItemContainer.DetachFromContainer();
        }
    }
}
