/*
 * Tests the office storage through the host's storage line, which shows weight, pallets and door
 * state. Items go in by id through DataDefinition, the capacity rises with an office purchase, the
 * warehouse doors open and close, and the shelf screen moves items to the backpack and sells them.
 * The other tests spread items over several containers and check the weight limit before and after
 * an office purchase.
 */
using System.Collections.Generic;
using Host;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StorageTests : OfficeSceneTest
    {
        public StorageTests()
        {
            WalkOffBeforeTheIntroduction();
        }

        private const string View = "StorageUI/View/";

        /// <summary>
        /// Stack(102, 2) is two of definition 102, which the screen shows as Bench at 15 kg each.
        /// </summary>
        private static Item Stack(int itemId, int amount)
        {
            return new Item(DataDefinition<ItemDefinition>.GetWithId(itemId), amount);
        }

        [Fact]
        public void TheStorageFollowsTheOfficeShowsItsFillAndItsScreenMovesAndSellsItems()
        {
            Run(1.5f);
            Assert.Equal("0/100 kg | pallets 0/4 | doors closed", Shown("storage"));
            Scene.Storage.AddItem(Stack(102, 2));
            // Two of item 102 weigh 30 kg and take one of the four pallets.
            Assert.Equal("30/100 kg | pallets 1/4 | doors closed", Shown("storage"));

            Scene.Place("Bench", "ParkingArea/DecorZone");
            OpenComputer();
            OpenPage("Parking");
            Scene.Act("click ComputerUI/Screen/Parking/Office/Level1/Unlocked/BuyView/Buy");
            Scene.Act("press Escape");
            Run(1f);
            // After the office level 1 purchase the capacity reads 200 kg while the stored 30 kg
            // stays.
            Assert.Equal("30/200 kg | pallets 1/4 | doors closed", Shown("storage"));

            Scene.Act("interact World/Warehouse/Doors/Outside");
            Run(1.5f);
            Assert.Equal("30/200 kg | pallets 1/4 | doors open", Shown("storage"));
            // Open, the left door has turned to 90 degrees about y, within one degree.
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), GameObject.Find("World/Warehouse/Doors/Left").transform.localRotation) < 1f);
            Scene.Act("interact World/Warehouse/Doors/Inside");
            Run(1.5f);
            Assert.Equal("30/200 kg | pallets 1/4 | doors closed", Shown("storage"));

            Scene.Act("interact World/Warehouse/Shelf");
            Run(0.1f);
            // The shelf screen frees the cursor; closing it locks the cursor again.
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.Equal("storage 30/200 KG: Bench x2, -, -, -, -, - | backpack 0/63 KG: -, -, -, -, -, -, -, -, -, -", Shown("storage screen"));
            Scene.Act("click " + View + "Storage/Slot0");
            Assert.Equal("storage 30/200 KG: Bench x2, -, -, -, -, - | backpack 0/63 KG: -, -, -, -, -, -, -, -, -, - | to backpack 1 [move] [sell]", Shown("storage screen"));
            Scene.Act("click " + View + "StorageTooltip/Move");
            // Move carries one Bench, 15 kg, from storage into the backpack.
            Assert.Equal("storage 15/200 KG: Bench x1, -, -, -, -, - | backpack 15/63 KG: Bench x1, -, -, -, -, -, -, -, -, - | to backpack 1 [move] [sell]", Shown("storage screen"));

            int money = Money;
            Scene.Act("click " + View + "Backpack/Slot0");
            Scene.Act("click " + View + "InventoryTooltip/Sell");
            // Selling that Bench from the backpack pays 75 and empties the backpack.
            Assert.Equal(money + 75, Money);
            Assert.Equal("storage 15/200 KG: Bench x1, -, -, -, -, - | backpack 0/63 KG: -, -, -, -, -, -, -, -, -, -", Shown("storage screen"));

            Scene.Act("click " + View + "Close");
            Assert.Equal("closed", Shown("storage screen"));
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Scene.Act("interact World/Warehouse/Shelf");
            Scene.Act("press Escape");
            // Escape right after opening the shelf leaves the screen closed.
            Assert.Equal("closed", Shown("storage screen"));
        }

        [Fact]
        public void ItemsSpreadOverTheStorageContainersAndAreTakenFromThemAll()
        {
            Run(1.5f);
            Scene.Storage.AddContainer(new ItemContainer("Shelf", 6));

            // With an extra six-slot Shelf container, all 12 of item 101 are taken, 3 more are
            // added by id, and all 15 come back out, leaving none.
            Assert.Equal(12, Scene.Storage.AddItem(Stack(101, 12)));
            Assert.Equal(3, Scene.Storage.AddItemsWithId(101, 3));
            Assert.Equal(15, Scene.Storage.RemoveItemsWithId(101, 15));
            Assert.False(Scene.Storage.ContainsItem(DataDefinition<ItemDefinition>.GetWithId(101)));
        }

        [Fact]
        public void TheStorageTakesItemsUpToItsWeightLimit()
        {
            Run(1.5f);
            Assert.True(Scene.Storage.CheckWeight(new List<IItem> { Stack(101, 5), Stack(102, 2), Stack(103, 4) }));
            // Five of 101, two of 102 and four of 103 fit in 100 kg; a fifth 103 goes over.
            Assert.False(Scene.Storage.CheckWeight(new List<IItem> { Stack(101, 5), Stack(102, 2), Stack(103, 5) }));

            Scene.Storage.AddItem(Stack(102, 6));
            Assert.True(Scene.Storage.CheckWeight(new List<IItem> { Stack(101, 1) }));
            // With six of 102, 90 kg, stored, one 101 still fits but three 103 do not.
            Assert.False(Scene.Storage.CheckWeight(new List<IItem> { Stack(103, 3) }));

            Scene.ParkingUpgrades.PurchaseOffice(2);
            Assert.True(Scene.Storage.CheckWeight(new List<IItem> { Stack(101, 31) }));
            // After PurchaseOffice(2) the remaining room takes 31 of item 101 but not 32.
            Assert.False(Scene.Storage.CheckWeight(new List<IItem> { Stack(101, 32) }));
        }
    }
}
