/*
 * A wieldable that, after the base equip logic, immediately starts inventory inspection on its
 * assigned manager with all three arguments null.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Inventory.Controllers;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;

namespace _Project.Tests.Scripts
{
    public class RapidInventoryWeldable : Wieldable
    {
        private List<InventoryOpenPanel> _openPanels;

        [UnityEngine.SerializeField]
        private InventoryInspectManager _inventoryInspectManager;

        public override void OnEquip()
        {
            base.OnEquip();
            _inventoryInspectManager.StartInspection(null,null,null);
        }
    }
}
