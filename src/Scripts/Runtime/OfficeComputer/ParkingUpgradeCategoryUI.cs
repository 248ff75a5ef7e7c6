/*
 * Shows one buyable category in one of four states, set by two lock flags and an opened flag. It
 * prints the level requirement and price and wires the open button to the given upgrade action.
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
    public class ParkingUpgradeCategoryUI : MonoBehaviour
    {
        [SerializeField]
        private View linearLockedView;
        [SerializeField]
        private View levelLockedView;
        [SerializeField]
        private View unlockedView;
        [SerializeField]
        private View openedView;

        [SerializeField]
        private TextMeshProUGUI levelLockedText;
        [SerializeField]
        private TextMeshProUGUI priceText;

        [SerializeField]
        private Button openButton;

        public void ShowInfo(bool isLinearLocked, bool isLevelUnlocked, bool isOpened,
            int price, int level, Action onUpgrade)
        {
            linearLockedView.SetActive(isLinearLocked);
            // The level lock shows only once the linear lock is passed; the unlocked view needs
            // both checks passed and the category not yet opened.
            levelLockedView.SetActive(!isLinearLocked && !isLevelUnlocked);
            unlockedView.SetActive(!isLinearLocked && isLevelUnlocked && !isOpened);

            levelLockedText.text = "LVL " + level;
            priceText.text = "$" + price;
            
            // Clearing first keeps repeated ShowInfo calls from stacking actions, so one click
            // triggers one purchase.
            openButton.onClick.RemoveAllListeners();
            openButton.onClick.AddListener(() => { onUpgrade?.Invoke(); });
            
            openedView.SetActive(isOpened);

            // This depends only on money against price, not on the lock flags: with 300 money and
            // a price of 250 the button is interactable.
            openButton.interactable = ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount() >= price;
        }
    }
}
