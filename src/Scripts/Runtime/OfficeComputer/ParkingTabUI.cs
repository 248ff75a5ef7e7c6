/*
 * Keeps a tab of parking upgrade panels current and switches two scroll shortcut buttons. On
 * attachment it subscribes to each panel's OnInternalUpdate, to reputation max level changes, to
 * currency changes and to the scroll view. Panel, reputation and currency events lead to
 * UpdateData, which redraws every panel and rechecks the buttons; scroll changes recheck the
 * buttons only. Reputation and currency updates are skipped while the object is inactive, and
 * OnEnable redraws to catch up.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ParkingTabUI : PlayerUIBehaviour
    {
        [SerializeField]
        private List<ParkingUpgradeBaseUI> upgradeUIElements;

        [SerializeField]
        private ScrollRect scrollView;

        [SerializeField]
        private View moveScrollToStartButton;
        [SerializeField] 
        private View moveScrollToEndButton;
        
        protected override void OnAttachment()
        {
            upgradeUIElements.ForEach(x =>
            {
                // After a purchase in any panel, every panel re-reads the manager, not just the
                // one clicked.
                x.OnInternalUpdate += UpdateData;
            });

            void OnUpdate()
            {
                if (gameObject.activeSelf)
                    UpdateData();
            }
            
            IReputationManager reputationManager = ServiceLocator.Get<IReputationManager>();
            reputationManager.OnReputationMaxLevelUpdated += OnUpdate;
            
            ICurrencyManager currencyManager = ServiceLocator.Get<ICurrencyManager>();
            currencyManager.CurrencyAmountUpdated += OnUpdate;
            
            scrollView.onValueChanged.AddListener(OnScrollValueChanged);
        }

        private void OnScrollValueChanged(Vector2 normalizedPosition)
        {
            CheckScrollPosition();
        }

        private void OnEnable()
        {
            UpdateData();
        }

        private void UpdateData()
        {
            upgradeUIElements.ForEach(x =>
            {
                x.OnUpdateData();
            });
            
            CheckScrollPosition();
        }

        private void CheckScrollPosition()
        {
            // Past the midpoint the shortcut back to the start is shown, otherwise the one to the
            // end. For example, 0.7 shows the start button, while exactly 0.5 shows the end
            // button.
            if (scrollView.horizontalNormalizedPosition > 0.5f)
            {
                moveScrollToStartButton.gameObject.SetActive(true);
                moveScrollToEndButton.gameObject.SetActive(false);
            }
            else
            {
                moveScrollToStartButton.gameObject.SetActive(false);
                moveScrollToEndButton.gameObject.SetActive(true);
            }
        }

        public void _SetScroll(float scroll)
        {
            // The value is clamped to the normalized range, so 1.4 becomes 1 and -0.2 becomes 0.
            scroll = Mathf.Clamp01(scroll);
            scrollView.horizontalNormalizedPosition = scroll;
        }
    }
}
