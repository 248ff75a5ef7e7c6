/*
 * Wieldable holding one child TrashViewData per item kind. EquipTrash enables the view whose
 * Definition matches the item, and ResetTrash disables that view again.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using UnityEngine;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class TrashCarryingWieldable : Wieldable
    {
        private List<TrashViewData> _trashViews;

        private TrashViewData _currentTrash;
        
        public void Initialize()
        {
            // Passing true includes inactive children, so views hidden in the prefab are still
            // found. Initialize must run before EquipTrash.
            _trashViews = GetComponentsInChildren<TrashViewData>(true).ToList();
        }

        public void EquipTrash(ItemDefinition definition)
        {
            // Matches by reference equality on the ItemDefinition and takes the first match in
            // child order.
            _currentTrash = _trashViews.Find(x => x.Definition == definition);
            _currentTrash.Enable();
        }

        public void ResetTrash()
        {
            _currentTrash.Disable();
        }
    }
}
