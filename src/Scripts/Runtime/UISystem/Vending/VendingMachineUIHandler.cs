/*
 * Screen view for choosing an item amount at a vending machine. It registers itself with the
 * ServiceLocator on Awake so other code can reach it as a game service. EnableUI stores a finish
 * callback, refreshes the amount display and shows the view. The increment and decrement methods
 * change the amount and refresh the display, _Exit runs the stored callback, and DisableUI hides
 * the view.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.OfficeComputer;
using RenvaVo.UISystem;
using System;
using TMPro;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.UISystem.Vending
{
    public class VendingMachineUIHandler: PlayerUIBehaviour, IVendingMachineUIHandler, IGameService
    {
        [SerializeField, Header("SupplyInfo")] 
        private TextMeshProUGUI _supplyName;
        [SerializeField] 
        private TextMeshProUGUI _supplyQuantity;
        
        [SerializeField] 
        private Button _decrementButton;
        [SerializeField]
        private Button _incrementButton;

        [SerializeField] 
        private TextMeshProUGUI _amountText;
        
        [SerializeField] 
        private GameObject _view;

        private Action _onFinishInspection;
        private IVendingPlace _vendingPlace;
        private int _currentAmount;

        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        private void UpdateData()
        {
            // Decrement is disabled at zero, which keeps the button from taking the amount below
            // zero.
            _decrementButton.interactable = _currentAmount > 0;
            _amountText.text = _currentAmount.ToString();
        }

        public void EnableUI(IVendingPlace vendingPlace, Action onFinishInspection)
        {
            // The amount is not reset here, so a reopened view starts from the last count.
            _onFinishInspection = onFinishInspection;
            
            UpdateData();
            
            _view.SetActive(true);
        }

        public void _IncrementItemAmount()
        {
            _currentAmount++;
            UpdateData();
        }

        public void _DecrementItemAmount()
        {
            _currentAmount--;
            UpdateData();
        }

        public void _Exit()
        {
            // _Exit only runs this callback; hiding the view is left to DisableUI.
            _onFinishInspection?.Invoke();
        }

        public void DisableUI()
        {
            _view.SetActive(false);
        }
    }
}
