using UnityEngine;
using UnityEngine.EventSystems;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// A tab that shows its panel when selected and deselects the other tabs under the same parent.
    /// </summary>
    public class SelectableTabUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject _panel;

        public void OnSelect(BaseEventData eventData)
        {
            Transform parent = transform.parent;
            if (parent != null)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).TryGetComponent(out SelectableTabUI tab) && tab != this)
                    {
                        tab.Deselect();
                    }
                }
            }

            _panel.SetActive(true);
        }

        public void Deselect()
        {
            _panel.SetActive(false);
        }
    }
}
