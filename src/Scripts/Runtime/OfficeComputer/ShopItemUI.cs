/*
 * Displays one shop item with its name, icon, price, level requirement and optional income and
 * reputation rewards, and adds it to the shopping cart on request. OnAttachment resolves the
 * item's purchasable definition and reward data once and subscribes to reputation, currency and
 * cart total changes. It then calls SetupSlot for the static fields. OnUpdatePurchasableInfo
 * recomputes affordability and the level lock on each of those events and on enable. Affordability
 * counts what is already in the cart, so adding items can make other entries unaffordable.
 */
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.Shop;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.UISystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class ShopItemUI : PlayerUIBehaviour
    {
        [SerializeField]
        private View loackItemView;
        [SerializeField]
        private TextMeshProUGUI unlockLevelText;
        
        [SerializeField]
        private TextMeshProUGUI itemName;
        [SerializeField]
        private PriceText price;
        [SerializeField]
        private Image itemIcon;

        [SerializeField]
        private View incomeView;
        
        [SerializeField]
        private TextMeshProUGUI incomeAmountText;
        
        [SerializeField]
        private View reputationView;

        [SerializeField]
        private TextMeshProUGUI reputationAmountText;

        [SerializeField, DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        private DataIdReference<ItemDefinition> itemDefinition = new (0);

        [SerializeField]
        private ReputationIncomeDatabase _reputationIncomeDatabase;

        private PurchasableDefinition _purchasableDefinition;
        private int _reputationAmount;
        private float _incomeAmount;

        protected override void OnAttachment()
        {
            ServiceLocator.Get<IItemDataBase>().TryGetPurchasableDefinition(itemDefinition.Def, out _purchasableDefinition);
            
            IReputationManager reputationManager = ServiceLocator.Get<IReputationManager>();
            reputationManager.OnReputationMaxLevelUpdated += OnUpdatePurchasableInfo;
            
            ICurrencyManager currencyManager = ServiceLocator.Get<ICurrencyManager>();
            currencyManager.CurrencyAmountUpdated += OnUpdatePurchasableInfo;
            
            ServiceLocator.Get<IShoppingCart>().OnChangeTotalCost += OnUpdatePurchasableInfo;
            
            // Without a database, or without an entry for this item, both rewards stay at zero and
            // SetupSlot hides their views.
            if (_reputationIncomeDatabase && _reputationIncomeDatabase.TryGetItemReputationIncomeData(itemDefinition.Def, out var data))
            {
                _reputationAmount = data.Reputation;
                _incomeAmount = data.Income;
            }
            
            SetupSlot();
        }

        private void SetupSlot()
        {
            itemName.text = _purchasableDefinition.Name;
            itemIcon.sprite = _purchasableDefinition.Icon;

            incomeView.SetActive(_incomeAmount > 0);
            // The income text is set even when hidden; an income of 2.5 reads $2.5/h.
            incomeAmountText.text = "$" + _incomeAmount + "/h";
            
            reputationView.SetActive(_reputationAmount > 0);
            reputationAmountText.text = _reputationAmount.ToString();
            
            OnUpdatePurchasableInfo();
        }
        
        private void OnEnable()
        {
            // This skips the refresh while no definition has been resolved, as before OnAttachment
            // has run.
            if (_purchasableDefinition)
                OnUpdatePurchasableInfo();
        }

        /// <summary>
        /// Runs on reputation, money and cart changes; inactive entries skip the update and are
        /// refreshed when enabled again.
        /// </summary>
        private void OnUpdatePurchasableInfo()
        {
            if (!gameObject.activeSelf)
                return;
            
            // The cart total is added to this item's price, so the check asks whether money covers
            // the cart plus one more of this item.
            int cartCost = ServiceLocator.Get<IShoppingCart>().TotalCost;
            
            bool isLevelUnlocked = ServiceLocator.Get<IReputationManager>().GetMaxReputationLevel() 
                                   >= _purchasableDefinition.LevelRequirement;
            // For example, with 100 money, 60 already in the cart and a price of 50, 100 >= 110
            // fails and price.Set receives false.
            bool isPurchasable = ServiceLocator.Get<ICurrencyManager>().GetCurrencyAmount() 
                                 >= _purchasableDefinition.BuyPrice + cartCost;
            
            price.Set(_purchasableDefinition.BuyPrice, isPurchasable);

            unlockLevelText.text = _purchasableDefinition.LevelRequirement.ToString();
            // The lock view follows reputation level only; affordability reaches the display only
            // through the flag passed to price.Set.
            loackItemView.SetActive(!isLevelUnlocked);
        }

        public void _AddToCart()
        {
            // Any resulting cart total change reaches every subscribed entry through
            // OnChangeTotalCost.
            ServiceLocator.Get<IShoppingCart>().AddItem(_purchasableDefinition);
        }
    }
}
