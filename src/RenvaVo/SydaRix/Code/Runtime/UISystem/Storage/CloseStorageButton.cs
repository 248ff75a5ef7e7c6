/*
 * Binds the click of the Button on the same GameObject to the storage handler's StopInspection
 * once the player UI attaches, so pressing it ends the current storage inspection.
 */
using _Project.Scripts.Runtime.Storage;
using RenvaVo.UISystem;
using UnityEngine.UI;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    public class CloseStorageButton : PlayerUIBehaviour
    {
        private IStorageHandler _storageHandler;
        private Button _clickedButton;
        protected override void OnAttachment()
        {
            this.GetModule(out _storageHandler);
            _clickedButton = GetComponent<Button>();
            _clickedButton.onClick.AddListener(_storageHandler.StopInspection);
        }
    }
}
