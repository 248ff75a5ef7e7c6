using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.InputSystem;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Popups
{
    [Serializable]
    public class PopupUISender
    {
        [SerializeField] private PopupUI popupPrefab;
        [SerializeField] private InputContextGroup popupInputContext;
        private PopupUI _instance;

        private IPopupManager Manager => ServiceLocator.Get<IPopupManager>();

        /// <summary>
        /// Each call overwrites the single tracked instance, so a second Show before Close leaves
        /// the earlier popup's cursor unlocker and input context held.
        /// </summary>
        public PopupUISender Show(Action onClose = null)
        {
            _instance = Manager.Show(popupPrefab);
            // The popup's own close path runs Close first, then the caller's callback, so the
            // callback sees input and cursor already restored.
            _instance.OnClose = () => OnClose(onClose);

            CursorLocker.AddCursorUnlocker(_instance);
            InputManager.PushContext(popupInputContext);

            return this;
        }

        private void OnClose(Action onCloseEvent)
        {
            Close();
            onCloseEvent?.Invoke();
        }

        public void Close()
        {
            // Cursor unlock and input context are released before the object is destroyed, in the
            // reverse order from Show.
            CursorLocker.RemoveCursorUnlocker(_instance);
            InputManager.PopContext(popupInputContext);
            UnityEngine.Object.Destroy(_instance.gameObject);
        }
    }
}
