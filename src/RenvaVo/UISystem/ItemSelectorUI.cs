using UnityEngine.Events;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// Keeps the item slot the player last selected and tells listeners when it (or its item) changes.
    /// </summary>
    public static class ItemSelectorUI
    {
        public static event UnityAction<ItemSlotUI> SelectedSlotChanged;

        public static ItemSlotUI SelectedSlot { get; private set; }

        public static void SelectSlot(ItemSlotUI slot)
        {
            SelectedSlot = slot;
            SelectedSlotChanged?.Invoke(slot);
        }
    }
}
