/*
 * Tests for the delivery truck that a shop order sends to the warehouse, and for the garbage truck
 * ordered from the office computer. The constructor calls WalkOffBeforeTheIntroduction before each
 * test. A bench bought in the shop sends the truck; the truck waits at the closed doors, reverses
 * in once they open, and leaves after an Unload interaction moves the order into storage. The
 * storage line shows the weight, the pallets and the door state, and it changes only when the
 * order fits. The garbage service costs 300$, empties the trash containers after a wait, and can
 * be ordered again once the truck is gone.
 */
using System;
using Host;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The delivery truck that brings the shop's order to the storage, and the garbage truck the office orders.</summary>
    public class TruckTests : OfficeSceneTest
    {
        public TruckTests()
        {
            WalkOffBeforeTheIntroduction();
        }

        private const string View = "StorageUI/View/";

        /// <summary>
        /// Steps one frame at a time until the line shows the text or maxSeconds runs out, then
        /// asserts, so a timeout reports the last text shown.
        /// </summary>
        private void RunUntilShown(string line, string text, float maxSeconds)
        {
            for (float t = 0f; t < maxSeconds && Shown(line) != text; t += Frame)
            {
                EngineLoop.Frame(Frame);
            }

            Assert.Equal(text, Shown(line));
        }

        private void OrderABench()
        {
            // Buying the bench and closing the computer sends the truck on its way immediately,
            // already loaded.
            Run(1.5f);
            OpenComputer();
            OpenPage("Shop");
            Scene.Act("click ComputerUI/Screen/Shop/Bench/Add");
            Scene.Act("click ComputerUI/Screen/Shop/Cart/BottomBar/Buy");
            Scene.Act("press Escape");
            Assert.Equal("driving to the storage, loaded", Shown("delivery truck"));
            Run(1f);
        }

        [Fact]
        public void TheDeliveryTruckWaitsForTheDoorsReversesInAndLeavesOnceUnloaded()
        {
            OrderABench();
            RunUntilShown("delivery truck", "waiting for the doors, loaded", 30f);
            Assert.Equal("The delivery has arrived", Shown("toasts"));
            // The truck keeps waiting while the doors are closed; the toast announces its arrival.
            Run(3f);
            Assert.Equal("waiting for the doors, loaded", Shown("delivery truck"));

            Scene.Act("interact World/Warehouse/Doors/Outside");
            Run(1.5f);
            Assert.Equal("reversing in, loaded", Shown("delivery truck"));
            // The doors show as locked open for as long as the truck is at the storage.
            Assert.Equal("0/100 kg | pallets 0/4 | doors open locked", Shown("storage"));
            RunUntilShown("delivery truck", "waiting to be unloaded, loaded [unload]", 15f);
            // The truck stops within 0.5 units of (0, 0, -40).
            Assert.True(Vector3.Distance(new Vector3(0f, 0f, -40f), GameObject.Find("DeliveryTruck(Clone)").transform.position) < 0.5f);

            Scene.Act("walk World/Warehouse/Shelf");
            Scene.Act("look DeliveryTruck(Clone)/Unload");
            Assert.Equal("Interact: Unload", Shown("prompt"));
            Scene.Act("press Interact");
            // Unloading the bench adds 15 kg and one pallet.
            Assert.Equal("15/100 kg | pallets 1/4 | doors open locked", Shown("storage"));
            Run(0.5f);
            Assert.Equal("leaving, empty", Shown("delivery truck"));
            Assert.Equal("none", Shown("toasts"));
            Run(3f);
            // Three seconds after the truck leaves, the doors are no longer locked.
            Assert.Equal("15/100 kg | pallets 1/4 | doors open", Shown("storage"));
            RunUntilShown("delivery truck", "none", 15f);
            Assert.Null(GameObject.Find("DeliveryTruck(Clone)"));
        }

        [Fact]
        public void AnOrderThatNoLongerFitsStaysOnTheTruckUntilThereIsRoom()
        {
            OrderABench();
            // Six of item 102 bring the storage to 90/100 kg with all 4 pallets used, so the
            // bench's 15 kg and one pallet no longer fit.
            Scene.Storage.AddItem(new Item(DataDefinition<ItemDefinition>.GetWithId(102), 6));
            Scene.Act("interact World/Warehouse/Doors/Outside");
            RunUntilShown("delivery truck", "waiting to be unloaded, loaded [unload]", 40f);

            Scene.Act("interact DeliveryTruck(Clone)/Unload");
            Run(0.5f);
            Assert.EndsWith("The storage is full", Shown("toasts"));
            Assert.Equal("waiting to be unloaded, loaded [unload]", Shown("delivery truck"));
            Assert.Equal("90/100 kg | pallets 4/4 | doors open locked", Shown("storage"));

            Scene.Act("interact World/Warehouse/Shelf");
            Run(0.1f);
            Scene.Act("click " + View + "Storage/Slot0");
            Scene.Act("click " + View + "StorageTooltip/Sell");
            Scene.Act("click " + View + "Close");
            Scene.Act("interact DeliveryTruck(Clone)/Unload");
            Run(0.5f);
            // After the sale the storage shows the same 90 kg and 4 pallets once the bench is in,
            // so the sold slot held 15 kg on one pallet.
            Assert.Equal("90/100 kg | pallets 4/4 | doors open locked", Shown("storage"));
            Assert.Equal("leaving, empty", Shown("delivery truck"));
        }

        [Fact]
        public void TheGarbageTruckComesForThePriceEmptiesTheContainersAndLeaves()
        {
            Run(0.1f);
            Scene.Act("collect World/Trash");
            Run(2f);
            Scene.Act("walk RemovableTrashManager/TrashContainer0");
            Scene.Act("press Drop");
            Run(1.5f);
            // The line lists the bag count of each trash container; one bag is now in the first.
            Assert.Equal("1 bag, 0 bags", Shown("trash containers"));

            OpenComputer();
            Assert.Equal("300$ [order]", Shown("garbage service"));
            OpenPage("Parking");
            int money = Money;
            Scene.Act("click ComputerUI/Screen/Parking/Garbage/Remove");
            // Ordering takes the 300$ right away, and the button stays disabled while the truck is
            // out.
            Assert.Equal(money - 300, Money);
            Assert.Equal("300$ [order disabled]", Shown("garbage service"));
            Scene.Act("press Escape");
            Assert.Equal("driving to the containers", Shown("garbage truck"));

            RunUntilShown("garbage truck", "emptying the containers", 30f);
            // The bags stay until the truck has waited GarbageWaitSeconds at the containers.
            Assert.Equal("1 bag, 0 bags", Shown("trash containers"));
            RunUntilShown("garbage truck", "leaving", GameScene.GarbageWaitSeconds + 1f);
            Assert.Equal("0 bags, 0 bags", Shown("trash containers"));
            RunUntilShown("garbage truck", "none", 15f);
            Assert.Null(GameObject.Find("GarbageTruck(Clone)"));

            Run(1f);
            OpenComputer();
            // Once the truck is gone, the service can be ordered again.
            Assert.Equal("300$ [order]", Shown("garbage service"));
        }
    }
}
