/*
 * One cart row: it shows a purchasable's icon and name, tracks the ordered amount and its cost,
 * and reports changes through OnUpdateCount and OnRemove. Both events carry the row's definition.
 * Setup must run before any amount changes, since the cost reads the definition's buy price.
 */
using System;
using _Project.Scripts.Runtime.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ShoppingCartItem : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _cost;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private Button _incrementButton;

        public Action<PurchasableDefinition> OnUpdateCount;
        public Action<PurchasableDefinition> OnRemove;
        private int _amountValue = 0;
        private int _costAmount;
        public int Amount => _amountValue;
        private PurchasableDefinition _purchasableDefinition;
        public PurchasableDefinition PurchasableDefinition => _purchasableDefinition;
        public int  Cost => _costAmount;

        public void Setup(PurchasableDefinition item)
        {
            _purchasableDefinition = item;
            _icon.sprite = item.Icon;
            _name.text = item.Name;
        }

        public void _IncrementAmount(int amount = 1)
        {
            _amountValue += amount;
            // The increment button is interactable only below 99; e.g. at 98 one more click
            // reaches 99 and disables it.
            _incrementButton.interactable = _amountValue < 99;
            _amount.text = _amountValue.ToString();
            CalculateCost();
            OnUpdateCount?.Invoke(_purchasableDefinition);
        }

        public void _DecrementAmount(int amount = 1)
        {
            _amountValue -= amount;
            _incrementButton.interactable = _amountValue < 99;
            _amount.text = _amountValue.ToString();
            CalculateCost();
            // At zero or below it raises OnRemove instead of OnUpdateCount, and the shown cart
            // then destroys this row.
            if (_amountValue <= 0)
            {
                OnRemove?.Invoke(_purchasableDefinition);
                return;
            }
            OnUpdateCount?.Invoke(_purchasableDefinition);
        }

        public void _Remove()
        {
            OnRemove?.Invoke(_purchasableDefinition);
        }

        private void CalculateCost()
        {
            // E.g. amount 3 at buy price 25 gives cost 75, shown as $75.
            _costAmount = _amountValue * _purchasableDefinition.BuyPrice;
            _cost.text = "$" + _costAmount.ToString();
        }
    }
}
