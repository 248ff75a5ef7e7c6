/*
 * Runs the shop cart UI: each added purchasable gets one row, created on its first add and
 * incremented after, and row events keep the purchase button and total in sync. The purchase
 * button is enabled only while storage accepts the cart's combined weight and no delivery is
 * active. Buying checks the total against current currency, subtracts each row's cost, and hands
 * the rows to the delivery manager as one delivery. It then clears the cart. Currency changes
 * refresh the total while the cart is active, and the cart registers itself with the service
 * locator on Awake.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.Delivery;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.Shop;
using _Project.Scripts.Runtime.Storage;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using RenvaVo.UISystem;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ShoppingCart : PlayerUIBehaviour, IShoppingCart, IGameService
    {
        [SerializeField] private Button _purchaseButton;
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private ShoppingCartItem _shoppingCartItemPrefab;
        [SerializeField] private View _bottomBarVierw;
        [SerializeField] private PriceText _totalCost;
        
        private List<ShoppingCartItem> _items = new List<ShoppingCartItem>();
        private ICurrencyManager _currencyManager;
        private IDeliveryManager _deliveryManager;
        /// <summary>
        /// Sum of row costs, refreshed by CalculateTotalCost; _Buy compares currency against this
        /// cached value.
        /// </summary>
        private int _totalCostAmount;
        public int TotalCost => _totalCostAmount;
        public event System.Action OnChangeTotalCost;
        /// <summary>
        /// Scratch list reused by CheckWeight and cleared on each call.
        /// </summary>
        private List<IItem> _weightItems = new List<IItem>();

        private void Awake()
        {
            ServiceLocator.Register(this);
            _deliveryManager = ServiceLocator.Get<IDeliveryManager>();
            _currencyManager = ServiceLocator.Get<ICurrencyManager>();
            _currencyManager.CurrencyAmountUpdated += OnCurrencyAmountChanged;
        }

        public void AddItem(PurchasableDefinition itemPurchasableDefinition)
        {
            var targetItem = GetItem(itemPurchasableDefinition);
            // Unity null check: no row exists yet for this definition.
            if (!targetItem)
            {
                targetItem = CreateItem(itemPurchasableDefinition);
            }

            // Incrementing raises the row's OnUpdateCount, which runs OnChangeItem and
            // recalculates the total; a new row counts from zero, so its first add gives amount 1.
            targetItem._IncrementAmount();
            _purchaseButton.interactable = CheckWeight() && !_deliveryManager.IsActiveDelivery();
        }

        private ShoppingCartItem CreateItem(PurchasableDefinition itemPurchasableDefinition)
        {
            var item = Instantiate(_shoppingCartItemPrefab, _itemsContainer);
            item.Setup(itemPurchasableDefinition);
            item.OnUpdateCount += OnChangeItem;
            item.OnRemove += OnRemoveItem;
            _items.Add(item);
            _bottomBarVierw.Enable();
            return item;
        }

        private void OnChangeItem(PurchasableDefinition itemPurchasableDefinition)
        {
            _purchaseButton.interactable = CheckWeight() && !_deliveryManager.IsActiveDelivery();
            CalculateTotalCost();
        }

        private void OnRemoveItem(PurchasableDefinition itemPurchasableDefinition)
        {
            // Finds the row by definition and removes it only if found; the bottom bar hides once
            // the last row is gone.
            var item = GetItem(itemPurchasableDefinition);
            if (item)
            {
                _items.Remove(item);
                Destroy(item.gameObject);
            }
            _purchaseButton.interactable = CheckWeight() && !_deliveryManager.IsActiveDelivery();
            CalculateTotalCost();
            if (_items.Count == 0)
            {
                _bottomBarVierw.Disable();
            }
        }
        private void CalculateTotalCost()
        {
            _totalCostAmount = _items.Sum(x => x.Cost);
            // Tells the price text whether currency covers the total; e.g. currency 100 and total
            // 120 gives false.
            var availableAmount = _currencyManager.GetCurrencyAmount() >= _totalCostAmount;
            _totalCost.Set(_totalCostAmount, availableAmount);
            OnChangeTotalCost?.Invoke();
        }

        private ShoppingCartItem GetItem(PurchasableDefinition itemPurchasableDefinition)
        {
            return _items.FirstOrDefault(x => x.PurchasableDefinition.Equals(itemPurchasableDefinition));
        }
        
        private void OnCurrencyAmountChanged()
        {
            // Skipped while the cart object is inactive; OnEnable refreshes the button and the
            // total.
            if (!gameObject.activeSelf)
            {
                return;
            }
            
            CalculateTotalCost();
        }

        private void OnEnable()
        {
            _purchaseButton.interactable = CheckWeight() && !_deliveryManager.IsActiveDelivery();
            CalculateTotalCost();
        }

        public void _Buy()
        {
            // The whole cart is bought or none of it; e.g. with currency 50 and total 60 nothing
            // happens.
            if (_currencyManager.GetCurrencyAmount() < _totalCostAmount)
            {
                return;
            }

            var deliveryItems = new List<DeliveryItem>();
                
            foreach (var item in _items)
            {
                // Rows whose purchasable has no item definition are neither charged nor delivered,
                // but they are still cleared below.
                if (ServiceLocator.Get<IItemDataBase>().TryGetItemDefinition(item.PurchasableDefinition,
                        out var itemDefinition))
                {
                    deliveryItems.Add(new DeliveryItem(itemDefinition, item.Amount));
                    _currencyManager.SubtractCurrency(item.Cost);
                }
            }

            _deliveryManager.StartDelivery(deliveryItems);

            // Rows are destroyed directly without raising OnRemove, so OnRemoveItem does not run;
            // the total, bottom bar and button are reset by hand below.
            _items.ForEach(x =>
            {
                Destroy(x.gameObject);
            });
            _items.Clear();
            CalculateTotalCost();
            _bottomBarVierw.Disable();
            // Evaluated after StartDelivery, so IsActiveDelivery reflects the delivery just
            // started.
            _purchaseButton.interactable = CheckWeight() && !_deliveryManager.IsActiveDelivery();
        }
        
        private bool CheckWeight()
        {
            _weightItems.Clear();
            foreach (var item in _items)
            {
                if (ServiceLocator.Get<IItemDataBase>().TryGetItemDefinition(item.PurchasableDefinition,
                        out var itemDefinition))
                {
                    _weightItems.Add(new Item(itemDefinition, item.Amount));
                }
            }

            // Builds temporary Item objects with the row amounts so storage judges the whole cart
            // at once; rows without an item definition add no weight.
            return ServiceLocator.Get<IStorage>().CheckWeight(_weightItems);
        }
    }
}
