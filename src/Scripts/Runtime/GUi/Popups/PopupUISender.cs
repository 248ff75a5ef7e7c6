/*
 * Shows a popup through the popup manager and, while it is open, unlocks the cursor and pushes an
 * input context. Close reverses both and destroys the popup held in _instance.
 */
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
        /// Each call tracks the popup it shows; a popup's own close path closes that popup and
        /// keeps tracking a later one.
        /// </summary>
        public PopupUISender Show(Action onClose = null)
        {
            // The local copy keeps this popup in the lambda after later Show calls replace
            // _instance.
            PopupUI instance = _instance = Manager.Show(popupPrefab);
            _instance.OnClose = () => OnClose(instance, onClose);

            CursorLocker.AddCursorUnlocker(_instance);
            InputManager.PushContext(popupInputContext);

            return this;
        }

        private void OnClose(PopupUI instance, Action onCloseEvent)
        {
            // Swaps the closing popup into _instance so that Close acts on it, then restores the
            // previous value before running the caller's callback.
            PopupUI shown = _instance;
            _instance = instance;
            Close();
            _instance = shown;
            onCloseEvent?.Invoke();
        }

        public void Close()
        {
            CursorLocker.RemoveCursorUnlocker(_instance);
            // Pops by context group, not by a specific push, so each Show needs one matching
            // Close.
            InputManager.PopContext(popupInputContext);
            UnityEngine.Object.Destroy(_instance.gameObject);
        }
    }
}
