/*
 * Drives the computer's shop page with the host's click actions and reads the shop and cart back
 * as the host prints them, starting from 5000 money. Buying charges the whole cart total and
 * starts a delivery, and it is refused when money is short, a delivery is running or the storage
 * weight would be exceeded.
 */
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : OfficeSceneTest
    {
        public ShopTests()
        {
            WalkOffBeforeTheIntroduction();
        }

        private const string Shop = "ComputerUI/Screen/Shop/";
        /// <summary>
        /// Every cart row is named CartRow(Clone), so this path reaches a single row; in these
        /// tests that is the row of the item added first.
        /// </summary>
        private const string Row = Shop + "Cart/Items/CartRow(Clone)/";
        private const string Buy = Shop + "Cart/BottomBar/Buy";

        [Fact]
        public void TheShopShowsPricesAndLocksAndBuyingChargesEachRowAndStartsADelivery()
        {
            Run(0.1f);
            OpenComputer();
            OpenPage("Shop");
            Assert.Equal("ParkingLot $100, Bench $150, LotLamp $80 LVL 2 locked, Paint $50", Shown("shop"));

            Scene.Act("click " + Shop + "Bench/Add");
            Scene.Act("click " + Shop + "Bench/Add");
            // Two adds make Bench x2, Minus drops it to 1 and Plus restores it, so the cart is
            // Bench x2 $300 plus ParkingLot $100, total $400, and buying leaves 5000 - 400 = 4600.
            Scene.Act("click " + Row + "Minus");
            Scene.Act("click " + Row + "Plus");
            Scene.Act("click " + Shop + "ParkingLot/Add");
            Assert.Equal("Bench x2 $300, ParkingLot x1 $100 | total $400 [buy]", Shown("cart"));

            Scene.Act("click " + Buy);
            Assert.Equal(4600, Money);
            Assert.True(Scene.DeliveryManager.IsActiveDelivery());
            Run(0.1f);
            Assert.Equal("empty", Shown("cart"));
        }

        [Fact]
        public void AnEmptyCartHidesItsBuyButtonAndALockedItemIsNotAdded()
        {
            Run(0.1f);
            OpenComputer();
            OpenPage("Shop");
            Assert.Null(GameObject.Find(Buy));
            Scene.Act("click " + Shop + "LotLamp/Add");
            // LotLamp needs level 2, so its Add leaves the cart empty and the Buy button still
            // absent.
            Assert.Null(GameObject.Find(Buy));
        }

        [Fact]
        public void TheCartTotalFollowsItsRowsAlsoAfterTheLastGoes()
        {
            Run(0.1f);
            OpenComputer();
            OpenPage("Shop");
            Scene.Act("click " + Shop + "ParkingLot/Add");
            Scene.Act("click " + Row + "Plus");
            Assert.Equal(200, Scene.ShoppingCart.TotalCost);
            Scene.Act("click " + Row + "Remove");
            Run(0.1f);
            Assert.Equal(0, Scene.ShoppingCart.TotalCost);
            Assert.Equal("empty", Shown("cart"));

            // 5000 - 4850 leaves 150, and the $150 Bench in the cart uses all of it, so every
            // item, the Bench included, reads as unaffordable; affordability counts money minus
            // the cart total.
            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(4850);
            Scene.Act("click " + Shop + "Bench/Add");
            Assert.Equal("ParkingLot $100 unaffordable, Bench $150 unaffordable, LotLamp $80 unaffordable LVL 2 locked, Paint $50 unaffordable", Shown("shop"));
            Scene.Act("click " + Row + "Minus");
            Run(0.1f);
            Assert.Equal(0, Scene.ShoppingCart.TotalCost);
            Assert.Equal("ParkingLot $100, Bench $150, LotLamp $80 LVL 2 locked, Paint $50", Shown("shop"));
        }

        [Fact]
        public void BuyingIsRefusedWithoutTheMoneyDuringADeliveryOrBeyondTheStorageWeight()
        {
            Run(1.5f);
            OpenComputer();
            OpenPage("Shop");
            for (int i = 0; i < 10; i++)
            {
                Scene.Act("click " + Shop + "ParkingLot/Add");
            }

            // Ten lots still allow buying, but the eleventh disables Buy while 5000 would cover
            // $1100, so the limit met here is the storage weight, and the click charges nothing.
            Assert.Equal("ParkingLot x10 $1000 | total $1000 [buy]", Shown("cart"));
            Scene.Act("click " + Shop + "ParkingLot/Add");
            Assert.Equal("ParkingLot x11 $1100 | total $1100 [buy disabled]", Shown("cart"));
            Scene.Act("click " + Buy);
            Assert.Equal(5000, Money);
            Scene.Act("click " + Row + "Remove");
            Run(0.1f);

            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(4900);
            Scene.Act("click " + Shop + "Bench/Add");
            Assert.Equal("Bench x1 $150 | total $150 [buy]", Shown("cart"));
            Scene.Act("click " + Buy);
            // With 100 left, the $150 Bench is refused: money stays at 100 and no delivery starts.
            Assert.Equal(100, Money);
            Assert.False(Scene.DeliveryManager.IsActiveDelivery());

            Scene.Act("key Mouse2");
            Scene.Act("click " + Buy);
            Assert.Equal(4950, Money);
            // After the Mouse2 key action the same cart is bought, ending at 4950 with a delivery
            // running, and a new Bench cart then stays disabled while that delivery is active.
            Assert.True(Scene.DeliveryManager.IsActiveDelivery());
            Run(0.1f);
            Scene.Act("click " + Shop + "Bench/Add");
            Assert.Equal("Bench x1 $150 | total $150 [buy disabled]", Shown("cart"));
            Scene.Act("click " + Buy);
            Assert.Equal(4950, Money);
        }
    }
}
