/*
 * Inspector-callable pair that selects or deselects one tab, passing null event data when
 * selecting.
 */
using RenvaVo.UISystem;
using UnityEngine;

namespace _Project.Tests.Scripts
{
    public class InventoryOpenPanel : MonoBehaviour
    {
        [SerializeField]
        private SelectableTabUI _selectableTab;


        public void Open()
        {
            _selectableTab.OnSelect(null);
        }

        public void Disable()
        {
            _selectableTab.Deselect();
        }
    }
}
