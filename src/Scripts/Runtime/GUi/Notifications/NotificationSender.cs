/*
 * Serializable handle for one notification prefab that asks the notifications manager to show or
 * hide it. The sender itself is passed as the key, so Hide removes the notification this sender
 * showed.
 */
using _Project.Scripts.Runtime.LocatorServices;
using System;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    [Serializable]
    public class NotificationSender
    {
        [UnityEngine.SerializeField] private NotificationUI prefab;

        /// <summary>
        /// An empty or blank message makes the shown notification keep its prefab text.
        /// </summary>
        public void Send(string message = "", bool autoDestroy = true)
        {
            var notificationsManager = ServiceLocator.Get<INotificationsManager>();
            notificationsManager.ShowNotification(prefab, this, message, autoDestroy);
        }

        public void Hide()
        {
            var notificationsManager = ServiceLocator.Get<INotificationsManager>();
            notificationsManager.HideNotification(this);
        }
    }
}
