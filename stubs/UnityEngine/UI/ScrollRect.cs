// Stand-in for the Unity engine: ScrollRect, a scroll position (0..1 on each axis) that raises onValueChanged when it moves. Nothing is laid out.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public ScrollRectEvent onValueChanged => m_OnValueChanged;

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set
            {
                float position = Mathf.Clamp01(value);
                if (m_NormalizedPosition.x == position)
                {
                    return;
                }

                m_NormalizedPosition = new Vector2(position, m_NormalizedPosition.y);
                m_OnValueChanged.Invoke(m_NormalizedPosition);
            }
        }
    }
}
