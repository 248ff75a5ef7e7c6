/*
 * Shows the currency amount with a dollar prefix in a text label. It subscribes to the currency
 * manager's update event and draws the label once straight away, so the label is correct before
 * the first event.
 */
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using TMPro;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Currency
{
    public class CurrencyAmountViewer : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textAmount;

        private void Start()
        {
            var currencyManager = ServiceLocator.Get<ICurrencyManager>();
            currencyManager.CurrencyAmountUpdated += OnUpdateAmount;
            OnUpdateAmount();
        }

        private void OnUpdateAmount()
        {
            // Looks up the currency manager again on each update rather than keeping the one from
            // Start.
            _textAmount.text = "$ " + ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount();
        }
    }
}
