using UnityEngine;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// Something a character can do with the item in a slot, such as placing it.
    /// </summary>
    public abstract class ItemAction : ScriptableObject
    {
        public abstract bool IsViableForItem(ICharacter character, ItemSlot itemSlot);

        public abstract float GetDuration(ICharacter character, ItemSlot itemSlot);

        public abstract void PerformAction(ICharacter character, ItemSlot itemSlot);
    }
}
