// Stand-in for the Unity engine: Button. A click is onClick.Invoke() on an interactable, active button that no later
// sibling's image (an overlay with no control of its own) covers.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>What a click of the pointer does: nothing unless the button is active, interactable and not covered.</summary>
        public void Click()
        {
            if (IsActive() && IsInteractable() && !IsCovered())
            {
                m_OnClick.Invoke();
            }
        }

        private bool IsCovered()
        {
            Transform parent = transform.parent;
            for (int i = transform.GetSiblingIndex() + 1; parent != null && i < parent.childCount; i++)
            {
                Image image = parent.GetChild(i).GetComponent<Image>();
                if (image != null && image.IsActive() && image.GetComponent<Selectable>() == null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
