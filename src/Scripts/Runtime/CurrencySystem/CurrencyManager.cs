/*
 * Holds a currency balance as a single int that the save system persists. LoadMembers restores the
 * balance and sets _loaded, so Awake applies the starting money only when nothing was loaded
 * before it ran. Every add or subtract raises CurrencyAmountUpdated.
 */
using System;
using RenvaVo;
using RenvaVo.SaveSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.CurrencySystem
{
    [RequireComponent(typeof(SaveableObject))]
    public sealed class CurrencyManager : MonoBehaviour, ICurrencyManager, IGameService, ISaveableComponent
    {
        private bool _loaded = false;
        private int _currencyAmount;

        [SerializeField] private int _startMoney = 5000;

        public Action CurrencyAmountUpdated { get; set; }

        private void Awake()
        {
            if (!_loaded)
            {
                _currencyAmount = _startMoney;
            }
        }

        public void AddCurrency(int amount)
        {
            _currencyAmount += amount;
            CurrencyAmountUpdated?.Invoke();
        }

        public int GetCurrencyAmount()
        {
            return _currencyAmount;
        }

        public void SubtractCurrency(int amount)
        {
            _currencyAmount -= amount;
            CurrencyAmountUpdated?.Invoke();
        }

        /// <summary>
        /// Expects the array written by SaveMembers, with the balance boxed as an int at index 0;
        /// any other layout throws on the cast.
        /// </summary>
        public void LoadMembers(object[] members)
        {
            _currencyAmount = (int)members[0];

            _loaded = true;
        }

        public object[] SaveMembers()
        {
            return new object[] { _currencyAmount };
        }
    }
}
