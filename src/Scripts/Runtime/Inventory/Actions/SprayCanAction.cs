/*
 * An item action asset that first looks up the slot's item in the item database and stops if it
 * has no buildable definition. Otherwise it stops inventory inspection and equips the spray can.
 * Equip gets two callbacks: one consumes a stack from the remembered slot, the other reports
 * whether that slot still holds an item. The action is always viable, and its duration is the
 * serialized select time.
 */
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;
using System;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Inventory.Controllers;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Weldable;

namespace _Project.Scripts.Runtime.Inventory.Actions
{
    [CreateAssetMenu(menuName = "RenvaVo/Items/Actions/SpryCan Action",
        fileName = "(Action) Spry")]
    public class SprayCanAction : ItemAction
    {
        [SerializeField, Range(0f, 15f)] private float _selectDuration;
        
        /// <summary>
        /// Overwritten by each PerformAction; the callbacks passed to Equip read this field when
        /// invoked rather than a captured slot.
        /// </summary>
        private ItemSlot _itemSlot;
        public override bool IsViableForItem(ICharacter character, ItemSlot itemSlot)
        {
            return true;
        }

        public override float GetDuration(ICharacter character, ItemSlot itemSlot)
        {
            return _selectDuration;
        }

        public override void PerformAction(ICharacter character, ItemSlot itemSlot)
        {
            _itemSlot = itemSlot;
            if (ServiceLocator.Get<IItemDataBase>().TryGetBuildableDefinition(itemSlot.Item.Definition, out var definition))
            {
                character.GetModule<IInventoryInspectManager>().StopInspection();
                character.GetModule<ISprayCanWieldableManager>().Equip(definition, OnSubtractStack, CanContinueBuilding);
            }
        }
        

        private void OnSubtractStack()
        {
            var item = _itemSlot.Item.Definition;
            _itemSlot.Item.StackCount--;
            // When the slot reports no item after the decrement, it switches to another slot in
            // the same container holding that definition, so CanContinueBuilding keeps returning
            // true.
            if (!_itemSlot.HasItem && _itemSlot.Container.TryGetSlot(item, out var slot))
            {
                _itemSlot = slot;
            }
        }

        private bool CanContinueBuilding()
        {
            return _itemSlot.HasItem;
        }
    }
}
