/*
 * Editor button that shows the configured popup and logs "Close" when that popup's close callback
 * runs.
 */
using _Project.Scripts.Runtime.GUi.Popups;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    public class TestPopupManager : MonoBehaviour
    {
        [SerializeField] private PopupUISender popupUISender;

        [Plugins.EditorAttributes.Button]
        public void ShowPopup()
        {
            popupUISender.Show(OnClose);
        }

        private void OnClose()
        {
            Debug.Log("Close");
        }
    }
}
