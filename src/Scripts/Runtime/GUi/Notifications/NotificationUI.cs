/*
 * Notification view whose message falls back to the prefab's text. The manager sets the
 * auto-destroy flag, the sender and the destroy time.
 */
using TMPro;
using UnityEngine;
using _Project.Scripts.Runtime.GUi.Utilities;
using RenvaVo.OdinSerializer.Utilities;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    public class NotificationUI : SmoothView
    {
        [SerializeField] private TextMeshProUGUI _message;

        public bool IsAutoDestroy { get; set; }
        public NotificationSender Sender { get; set; }
        public float DestroyTime { get; set; }

        private string _defaultText;

        private void Awake()
        {
            // Captured in Awake, before any Setup call overwrites the text.
            _defaultText = _message.text;
        }

        public void Setup(string text = "")
        {
            // Whitespace-only text also falls back to the default.
            if (text.IsNullOrWhitespace())
                text = _defaultText;
            _message.text = text;
        }
    }
}
