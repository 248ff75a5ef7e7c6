/*
 * Fading popup view whose _Close only raises OnClose, leaving what closing means to the
 * subscriber.
 */
namespace _Project.Scripts.Runtime.GUi.Popups
{
    using _Project.Scripts.Runtime.GUi.Utilities;
    using System;

    public class PopupUI : SmoothView
    {
        public Action OnClose;

        public void _Close()
        {
            OnClose?.Invoke();
        }
    }
}
