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

        private bool _selected;

        public void OnSelect(BaseEventData eventData)
        {
            if (transform.parent != null)
            {
                foreach (SelectableTabUI tab in transform.parent.GetComponentsInChildren<SelectableTabUI>(true))
                {
                    if (tab != this && tab.transform.parent == transform.parent)
                    {
                        tab.Deselect();
                    }
                }
            }

            _selected = true;
            _panel.SetActive(true);
        }

        public void Deselect()
        {
            if (!_selected)
            {
                return;
            }

            _selected = false;
            _panel.SetActive(false);
        }
    }
}
