/*
 * Game service that shows notification prefabs per sender and hides them by that sender; message
 * defaults to empty and autoDestroy to true.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    public interface INotificationsManager : IGameService
    {
        void ShowNotification(NotificationUI notificationPrefab, NotificationSender sender, string message = "", bool autoDestroy = true);
        void HideNotification(NotificationSender sender);
    }
}
