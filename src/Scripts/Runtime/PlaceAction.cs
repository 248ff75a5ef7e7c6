/*
 * An item action that hands a buildable item to the character's building controller. PerformAction
 * looks up the item's buildable definition, stops inventory inspection and passes two callbacks:
 * one removes one unit from the remembered slot per placement, the other lets building continue
 * while that slot still holds an item.
 */
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Inventory.Controllers;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;

namespace _Project.Scripts.Runtime
{
  [CreateAssetMenu(menuName = "RenvaVo/Items/Actions/Place Action", fileName = "(Action) Place")]
  public class PlaceAction : ItemAction
  {
    [SerializeField, Range(0f, 15f)]
    private float m_DropDuration;

    private ItemSlot _itemSlot;

    public override bool IsViableForItem(ICharacter character, ItemSlot itemSlot)
    {
      return true;
    }

    public override float GetDuration(ICharacter character, ItemSlot itemSlot)
    {
      return m_DropDuration;
    }

    public override void PerformAction(ICharacter character, ItemSlot itemSlot)
    {
      // An item with no buildable definition makes the action do nothing.
      if (!ServiceLocator.Get<IItemDataBase>()
            .TryGetBuildableDefinition(itemSlot.Item.Definition, out var definition)) return;

      _itemSlot = itemSlot;
      character.GetModule<IInventoryInspectManager>().StopInspection();

      character.GetModule<IBuildingController>().SetBuildable(definition, OnSubtractStack, CanContinueBuilding);
    }


    private void OnSubtractStack()
    {
      var item = _itemSlot.Item.Definition;
      _itemSlot.Item.StackCount--;
      // When the slot empties, building moves on to another slot in the same container holding the
      // same definition, if one exists.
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
