/*
 * Shows one upgrade element's lock, price, level requirement and reputation reward, and wires its
 * open button to the given upgrade action. Unlike the category widget, its views overlap rather
 * than forming exclusive states.
 */
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using TMPro;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ParkingUpgradeElementUI : MonoBehaviour
    {
        [field: SerializeField]
        public int ElementID { get; private set; }

        [SerializeField]
        private TextMeshProUGUI priceText;

        [SerializeField]
        private TextMeshProUGUI reputation;

        [SerializeField]
        private View reputationView;

        [SerializeField]
        private View linearLockedView;
        [SerializeField]
        private View unlockedView;
        [SerializeField]
        private View levelLockedView;
        [SerializeField]
        private TextMeshProUGUI levelLockedText;
        [SerializeField]
        private View openedView;
        [SerializeField]
        private View openButtonView;

        [SerializeField]
        private Button openButton;


        public void ShowInfo(bool isLinearLocked, bool isLevelUnlocked, bool isOpened,
            int price, int level, int reputationAmount, Action onUpgrade)
        {
            linearLockedView.SetActive(isLinearLocked);
            // The unlocked view covers every case past the linear lock; the level lock, open
            // button and opened views then layer on top.
            unlockedView.SetActive(!isLinearLocked);

            levelLockedText.text = level.ToString();
            priceText.text = "$" + price;

            reputation.text = reputationAmount.ToString();
            // The reward row appears only when the element is past the linear lock and the amount
            // is positive; zero hides it.
            reputationView.SetActive(!isLinearLocked && reputationAmount > 0);
            
            openButton.onClick.RemoveAllListeners();
            openButton.onClick.AddListener(() => { onUpgrade?.Invoke(); });
            
            // This is not gated by the linear lock, so a linear-locked element whose level is
            // unmet shows both lock views.
            levelLockedView.SetActive(!isLevelUnlocked);
            openButtonView.SetActive(!isOpened && isLevelUnlocked);
            openedView.SetActive(isOpened);

            // Affordability compares money with this element's price alone.
            openButton.interactable = ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount() >= price;
        }
    }
}
