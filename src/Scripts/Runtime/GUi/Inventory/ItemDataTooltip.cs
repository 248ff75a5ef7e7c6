/*
 * Tooltip view that fills the description, icon and weight from a slot's item definition, then
 * enables itself.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using RenvaVo.InventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Inventory
{
    public class ItemDataTooltip : View
    {
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI weight;

        public void Enable(ItemSlot slot)
        {
            // A null or empty slot leaves the tooltip untouched and doesn't enable it.
            if (slot == null || !slot.HasItem) return;
            var definition = slot.Item.Definition;
            description.text = definition.Description;
            icon.sprite = definition.Icon;
            // A weight of 3 reads "3 KG".
            weight.text = definition.Weight.ToString() + " KG";

            Enable();
        }
    }
}
