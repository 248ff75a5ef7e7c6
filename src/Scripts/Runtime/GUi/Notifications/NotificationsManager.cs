using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.LocatorServices;
using System.Linq;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    /// <summary>
    /// Holds up to maxNotificationCount notifications in fixed slots; new ones fill from the last
    /// slot backwards and eviction takes the oldest one.
    /// </summary>
    public class NotificationsManager : MonoBehaviour, INotificationsManager, IGameService
    {
        [SerializeField] private float maxNotificationLiveTime = 5f;
        [SerializeField] private int maxNotificationCount = 5;
        [SerializeField] private SoundsPlayer _notificationSound;
        [SerializeField] private VerticalLayoutGroup parent;

        private NotificationUI[] _activeNotifications;

        private void Awake()
        {
            // Slot count is fixed here; changing maxNotificationCount after Awake would make the
            // loops index past the array.
            _activeNotifications = new NotificationUI[maxNotificationCount];
            
            ServiceLocator.Register(this);
        }

        public void ShowNotification(NotificationUI notificationPrefab, NotificationSender sender, string message = "", bool autoDestroy = true)
        {
            // When every slot is taken the oldest notification is dropped to make room, so the
            // count never exceeds the limit.
            if (IsFull())
                RemoveLastNotification();

            var notification = Instantiate(notificationPrefab, parent.transform);
            _notificationSound.PlaySound();
            
            notification.IsAutoDestroy = autoDestroy;
            // Lifetime is measured from creation; it only applies when IsAutoDestroy is true,
            // otherwise the notification stays until hidden or evicted.
            notification.DestroyTime = Time.time + maxNotificationLiveTime;
            notification.Sender = sender;
            notification.Setup(message);
            
            notification.Enable();
            Add(notification);
        }

        public void HideNotification(NotificationSender sender)
        {
            // Stops at the first match, so a sender with several active notifications needs one
            // call per notification.
            for (var i = 0; i < maxNotificationCount; i++)
            {
                if (_activeNotifications[i] != null && _activeNotifications[i].Sender == sender)
                {
                    Destroy(_activeNotifications[i].gameObject);
                    _activeNotifications[i] = null;
                    return;
                }
            }
        }

        private void Update()
        {
            for (var i = 0; i < maxNotificationCount; i++)
            {
                var notification = _activeNotifications[i];
                // The Unity null check also skips slots whose object was destroyed elsewhere.
                if (notification && notification.IsAutoDestroy && notification.DestroyTime <= Time.time)
                {
                    _activeNotifications[i] = null;
                    Destroy(notification.gameObject);
                }
            }
        }

        private void RemoveLastNotification()
        {
            var notification = Remove();
            Destroy(notification.gameObject);
        }

        private bool IsFull()
        {
            // Checks slots for null, not for count, since freed slots are left as gaps in the
            // array.
            return _activeNotifications.All(x => x != null);
        }

        private NotificationUI Peek()
        {
            return _activeNotifications.FirstOrDefault(x => x != null);
        }

        private void Add(NotificationUI notification)
        {
            // Scans from the end, so with 5 slots the first notification goes to slot 4, the next
            // to slot 3.
            for (var i = maxNotificationCount - 1; i >= 0; i--)
            {
                if (_activeNotifications[i] == null)
                {
                    _activeNotifications[i] = notification;
                    return;
                }
            }
        }

        private NotificationUI Remove()
        {
            // Returns null on an empty array; the caller only runs when the array is full. Freed
            // slots are refilled, so the slot order is not the age order: the oldest is found by
            // its DestroyTime.
            var oldest = -1;
            for (var i = 0; i < maxNotificationCount; i++)
            {
                if (_activeNotifications[i] != null && (oldest < 0 || _activeNotifications[i].DestroyTime <= _activeNotifications[oldest].DestroyTime))
                    oldest = i;
            }

            if (oldest < 0)
                return null;

            var removed = _activeNotifications[oldest];
            _activeNotifications[oldest] = null;
            return removed;
        }
    }
}
