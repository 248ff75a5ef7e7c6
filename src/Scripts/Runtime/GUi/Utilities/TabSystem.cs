/*
 * Tab switcher in which each TabContentData groups a content view with views shown while that tab
 * is selected or unselected. Selecting an id turns every tab off and then turns the chosen one on,
 * and enabling the component selects tab id 0.
 */
namespace _Project.Scripts.Runtime.GUi.Utilities
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class TabSystem : MonoBehaviour
    {
        [SerializeField] private List<TabContentData> _tabsContentData;
        
        private void OnEnable()
        {
            _EnableTabContent(0);
        }

        public void _EnableTabContent(int tabID)
        {
            // The first entry with the id wins, and an unknown id changes nothing.
            TabContentData activeTab = _tabsContentData.FirstOrDefault(x => x.id == tabID);

            if (activeTab == null)
                return;
            
            DisableAll();
            activeTab.EnableTab();
        }
        
        private void DisableAll()
        {
            _tabsContentData.ForEach(x => x.DisableTab());
        }
    }

    [System.Serializable]
    public class TabContentData
    {
        public int id;
        public View activeView;
        public View inactiveView;
        public View view;
        
        public void EnableTab()
        {
            // Unassigned views are skipped through Unity's object bool check.
            if(view)
                view.Enable();
            
            if(activeView)
                activeView.Enable();
            
            if(inactiveView)
                inactiveView.Disable();
        }

        public void DisableTab()
        {
            if(view)
                view.Disable();
            
            if(activeView)
                activeView.Disable();
            
            // An unselected tab shows inactiveView, so DisableAll must run before EnableTab, or
            // the chosen tab would end up switched off.
            if(inactiveView)
                inactiveView.Enable();
        }
    }
}
