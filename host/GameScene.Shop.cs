/*
 * Sets up the shop's data, its screen and the delivery route. BuildShopData gives the items in
 * ShopItems their weights and creates one purchasable entry per item, with id = item id + 200,
 * then links each database slot to that id. It also builds a buildable category from three
 * buildable ids. BuildShop creates one screen row per ShopItems entry, in the same order, plus the
 * cart and its row prefab. ShopLines reads those rows and the cart back as text, finding children
 * by the names given here.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Delivery;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.Shop;
using RenvaVo;
using RenvaVo.InventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The shop: the items' weights and their shop entries (price, sell price, level) in one category, the
    /// buildables in theirs, the shop's rows on the computer screen, the cart with its
    /// row prefab, and the delivery manager with the points its truck drives by.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>Item id, weight, buy price, sell price and level of the items the shop sells.</summary>
        public static readonly (int item, float weight, int buy, int sell, int level)[] ShopItems =
        {
            (101, 10f, 100, 50, 1), (102, 15f, 150, 75, 1), (103, 5f, 80, 40, 2), (PaintItem, 5f, 50, 25, 1)
        };

        public DeliveryManager DeliveryManager { get; private set; }

        public ShoppingCart ShoppingCart { get; private set; }

        /// <summary>
        /// Filled by BuildShop in ShopItems order; ShopLines reads it.
        /// </summary>
        private readonly List<ShopItemUI> _shopRows = new List<ShopItemUI>();
        /// <summary>
        /// The cart total's text, kept so ShopLines can read it.
        /// </summary>
        private TextMeshProUGUI _cartTotal;
        /// <summary>
        /// ShopLines uses its active state to tell whether the bottom bar is shown, and its
        /// interactable flag to tell whether buying is possible.
        /// </summary>
        private Button _cartBuy;
        /// <summary>
        /// Parent of the cart's rows; ShopLines lists the ShoppingCartItems found under it.
        /// </summary>
        private Transform _cartRows;

        private void BuildShopData()
        {
            var database = Object.FindObjectOfType<ItemDatabase>();
            // The database's own slot list, changed in place, so the slot added below and the
            // links set in the loop stay in the database.
            var slots = (List<ItemDatabaseSlot>)Get(database, "_databaseSlot");
            var category = ScriptableObject.CreateInstance<PurchasableCategoryDefinition>();
            category.name = "Parking";
            Set(category, "m_Id", 400);
            Set(category, "m_GroupName", "Parking");
            var members = new List<PurchasableDefinition>();
            // The paint item and its slot are added before the loop, because the loop's First
            // lookup needs a slot for every ShopItems id, PaintItem included.
            NewItem(PaintItem, "Paint", 5f);
            slots.Add(new ItemDatabaseSlot { ItemDefinition = PaintItem });
            foreach (var (item, weight, buy, sell, level) in ShopItems)
            {
                ItemDefinition definition = DataDefinition<ItemDefinition>.GetWithId(item);
                Set(definition, "m_Weight", weight);
                var purchasable = ScriptableObject.CreateInstance<PurchasableDefinition>();
                purchasable.name = definition.Name;
                // For example, item 101 gets purchasable id 301. The slot at 199 is linked to that
                // same id.
                Set(purchasable, "m_Id", item + 200);
                Set(purchasable, "_purchasableName", definition.Name);
                Set(purchasable, "_buyPrice", buy);
                Set(purchasable, "_sellPrice", sell);
                Set(purchasable, "_levelRequirement", level);
                // First throws if no slot holds this item id. Every ShopItems id must therefore
                // already be in the database or be added above.
                slots.First(x => x.ItemDefinition.Id == item).PurchasableDefinition = item + 200;
                members.Add(purchasable);
            }

            // The category's members are the purchasables in ShopItems order.
            Set(category, "m_Members", members.ToArray());
            var buildables = ScriptableObject.CreateInstance<BuildableCategoryDefinition>();
            buildables.name = "Parking";
            Set(buildables, "m_Id", 500);
            Set(buildables, "m_GroupName", "Parking");
            Set(buildables, "m_Members", new[] { 201, 202, 203 }.Select(DataDefinition<BuildableDefinition>.GetWithId).ToArray());
        }

        /// <summary>The delivery manager and the route points of its truck, from where it comes in to the storage and back.</summary>
        private void BuildDelivery()
        {
            // Reads TrafficPoints, StorageEntryPoint, StorageExitRoad and TruckBasePoint, so these
            // must be set before this runs. The exit road needs at least one spline point.
            var route = NewObject("DeliveryPoints").AddComponent<DeliveryPoints>();
            Set(route, "SpawnPoint", TrafficPoints.SpawnPoint);
            Set(route, "StorageEntryPoint", StorageEntryPoint);
            Set(route, "StorageExitPoint", StorageExitRoad.splinePoints[0]);
            Set(route, "BasePoint", TruckBasePoint);

            DeliveryManager = NewObject("DeliveryManager").AddComponent<DeliveryManager>();
        }

        /// <summary>A row per shop entry (name, price, level lock, $/h, reputation, add button) and the cart.</summary>
        private void BuildShop(Transform screen)
        {
            GameObject shop = NewObject("Shop", screen);
            // Only the item id is used here. Weight and prices were already applied by
            // BuildShopData.
            foreach (var (item, _, _, _, _) in ShopItems)
            {
                GameObject row = NewObject(DataDefinition<ItemDefinition>.GetWithId(item).Name, shop.transform);
                var ui = row.AddComponent<ShopItemUI>();
                Set(ui, "itemDefinition", new DataIdReference<ItemDefinition>(item));
                Set(ui, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                Set(ui, "itemName", NewObject("Name", row.transform).AddComponent<TextMeshProUGUI>());
                Set(ui, "itemIcon", NewObject("Icon", row.transform).AddComponent<Image>());
                // ShopRowLine finds this price by the child name "Price" and uses its color to
                // tell whether the item is affordable.
                Set(ui, "price", NewPriceText(row.transform));
                NewObject("Add", row.transform).AddComponent<Button>().onClick.AddPersistentCall(ui, nameof(ShopItemUI._AddToCart));
                GameObject income = NewObject("Income", row.transform);
                Set(ui, "incomeView", income.AddComponent<View>());
                Set(ui, "incomeAmountText", NewObject("Amount", income.transform).AddComponent<TextMeshProUGUI>());
                GameObject reputation = NewObject("Reputation", row.transform);
                Set(ui, "reputationView", reputation.AddComponent<View>());
                Set(ui, "reputationAmountText", NewObject("Amount", reputation.transform).AddComponent<TextMeshProUGUI>());
                GameObject locked = NewObject("Locked", row.transform);
                // The field name is kept exactly as the ShopItemUI field is named. ShopRowLine
                // checks this object's activeSelf to report the level lock.
                Set(ui, "loackItemView", locked.AddComponent<View>());
                locked.AddComponent<Image>();
                Set(ui, "unlockLevelText", NewObject("Level", locked.transform).AddComponent<TextMeshProUGUI>());
                // Only rows added here are reported by ShopLines.
                _shopRows.Add(ui);
            }

            GameObject cart = NewObject("Cart", shop.transform);
            ShoppingCart = cart.AddComponent<ShoppingCart>();
            // Rows made from the prefab are placed under this container, which is where ShopLines
            // looks for them.
            _cartRows = NewObject("Items", cart.transform).transform;
            Set(ShoppingCart, "_itemsContainer", _cartRows);
            GameObject bottomBar = NewObject("BottomBar", cart.transform);
            Set(ShoppingCart, "_bottomBarVierw", bottomBar.AddComponent<View>());
            _cartBuy = NewObject("Buy", bottomBar.transform).AddComponent<Button>();
            _cartBuy.onClick.AddPersistentCall(ShoppingCart, nameof(ShoppingCart._Buy));
            Set(ShoppingCart, "_purchaseButton", _cartBuy);
            PriceText total = NewPriceText(bottomBar.transform);
            // The PriceText's inner text is kept so ShopLines can read the total.
            _cartTotal = (TextMeshProUGUI)Get(total, "_priceText");
            Set(ShoppingCart, "_totalCost", total);
            // Hidden at start. While it stays hidden, ShopLines leaves the total and buy state out
            // of the cart line.
            bottomBar.SetActive(false);
            Set(ShoppingCart, "_shoppingCartItemPrefab", CartRowPrefab());
        }

        /// <summary>A cart row: the item's icon, name, amount and cost, and its plus, minus and remove buttons.</summary>
        private static ShoppingCartItem CartRowPrefab()
        {
            // The template row sits under an inactive holder, so it never shows. Copies made under
            // an active parent are active.
            GameObject holder = NewObject("ShopPrefabs");
            holder.SetActive(false);
            GameObject row = NewObject("CartRow", holder.transform);
            var item = row.AddComponent<ShoppingCartItem>();
            Set(item, "_icon", NewObject("Icon", row.transform).AddComponent<Image>());
            Set(item, "_name", NewObject("Name", row.transform).AddComponent<TextMeshProUGUI>());
            Set(item, "_amount", NewObject("Amount", row.transform).AddComponent<TextMeshProUGUI>());
            Set(item, "_cost", NewObject("Cost", row.transform).AddComponent<TextMeshProUGUI>());
            Button plus = NewObject("Plus", row.transform).AddComponent<Button>();
            // The argument 1 makes each press add one to the amount. Minus below removes one the
            // same way.
            plus.onClick.AddPersistentCall(item, nameof(ShoppingCartItem._IncrementAmount), 1);
            Set(item, "_incrementButton", plus);
            NewObject("Minus", row.transform).AddComponent<Button>().onClick.AddPersistentCall(item, nameof(ShoppingCartItem._DecrementAmount), 1);
            NewObject("Remove", row.transform).AddComponent<Button>().onClick.AddPersistentCall(item, nameof(ShoppingCartItem._Remove));
            return item;
        }

        /// <summary>The shop's rows (price, whether affordable with the cart, level lock) and the cart (rows, and its bottom bar: total, buy button).</summary>
        private IEnumerable<KeyValuePair<string, string>> ShopLines()
        {
            // Yields nothing while the shop is not active in the hierarchy.
            if (!ComputerScreen.transform.Find("Shop").gameObject.activeInHierarchy)
            {
                yield break;
            }

            yield return Line("shop", string.Join(", ", _shopRows.Select(ShopRowLine)));
            ShoppingCartItem[] rows = _cartRows.GetComponentsInChildren<ShoppingCartItem>();
            // With no rows this reads "empty"; otherwise each row reads as "name xamount cost",
            // for example "Paint x2 100".
            string cart = rows.Length == 0 ? "empty" : string.Join(", ", rows.Select(x => Text(x, "Name") + " x" + Text(x, "Amount") + " " + Text(x, "Cost")));
            // Adds nothing while the bottom bar is hidden. Otherwise it adds the total and whether
            // the buy button is interactable.
            string bottomBar = _cartBuy.gameObject.activeInHierarchy ? " | total " + _cartTotal.text + (_cartBuy.interactable ? " [buy]" : " [buy disabled]") : "";
            yield return Line("cart", cart + bottomBar);
        }

        private static string ShopRowLine(ShopItemUI row)
        {
            TextMeshProUGUI price = row.transform.Find("Price").GetComponent<TextMeshProUGUI>();
            // Any price color other than exactly green counts as unaffordable.
            string line = Text(row, "Name") + " " + price.text + (price.color == Color.green ? "" : " unaffordable");
            Transform locked = row.transform.Find("Locked");
            // Checks the lock's own activeSelf, so a lock that is switched on still shows even if
            // its row is hidden.
            return locked.gameObject.activeSelf ? line + " LVL " + Text(locked, "Level") + " locked" : line;
        }

        private static string Text(Component parent, string child)
        {
            // Find returns null for a missing child, so a renamed child makes this throw.
            return parent.transform.Find(child).GetComponent<TextMeshProUGUI>().text;
        }
    }
}
