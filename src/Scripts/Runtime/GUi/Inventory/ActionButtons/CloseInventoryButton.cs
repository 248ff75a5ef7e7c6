/*
 * Makes the Button on this GameObject stop inventory inspection once the player UI attaches this
 * component.
 */
using _Project.Scripts.Runtime.Inventory.Controllers;
using RenvaVo.UISystem;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Inventory.ActionButtons
{
    public class CloseInventoryButton : PlayerUIBehaviour
    {
        private IInventoryInspectManager _inventoryInspectManager;
        private Button _clickedButton;

        protected override void OnAttachment()
        {
            GetModule(out _inventoryInspectManager);
            // Requires a Button on the same GameObject; without one, the next line fails.
            _clickedButton = GetComponent<Button>();

            _clickedButton.onClick.AddListener(_inventoryInspectManager.StopInspection);
        }
    }
}
