/*
 * Checks placeable and carriable props in the building scene: restocking and buying from the
 * vending machine, carrying trash and crates, placing a security camera, and the cheat keys and
 * the test inventory panel. Tests use the base class's piece and placement helpers, act through
 * Scene.Act, and read the screen's lines through Screen. Each assertion compares exact display
 * strings, so a change in the panels' text format shows up here.
 */
using _Project.Scripts.Runtime.Inventory.Controllers;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PropsTests : BuildingSceneTest
    {
        [Fact]
        public void CarriedSuppliesRestockTheMachineAndCustomersPurchasesPayAndLowerTheStock()
        {
            TakePieces();
            Use("VendingMachine", "Place");
            PlaceAt("ShopFloor");
            Scene.Act("press Escape");
            // Each Alpha2 press adds five snacks, as the cheat-key test shows, so ten are held
            // before restocking; six interactions fill the machine to 100/100 and leave two.
            Scene.Act("key Alpha2");
            Scene.Act("key Alpha2");

            for (int i = 0; i < 6; i++)
            {
                Scene.Act("interact ShopFloor/VendingMachine(Clone)");
            }

            Assert.Equal("stock 100/100", Screen["vending"]);
            Assert.Contains("Snacks x2", Screen["inventory"]);

            // The money line reads "$ N", and Substring(2) drops the prefix; one purchase adds 5
            // and lowers the stock by one.
            string money = Screen["money"];
            GameObject.Find("ShopFloor/VendingMachine(Clone)").GetComponent<VendingMachine>().OnPurchase();
            Assert.Equal("stock 99/100", Screen["vending"]);
            Assert.Equal("$ " + (int.Parse(money.Substring(2)) + 5), Screen["money"]);
        }

        [Fact]
        public void PickedUpTrashIsCarriedUntilTheDropInput()
        {
            Run(0.1f);
            Scene.Act("collect World/Trash");
            Run(1f);
            Assert.Equal("Trash, 0 carriable", Screen["carrying"]);
            Assert.Null(GameObject.Find("World/Trash"));

            // Dropping puts a Trash clone back into the world.
            Scene.Act("press Drop");
            Assert.Equal("no trash, 0 carriable", Screen["carrying"]);
            Assert.NotNull(GameObject.Find("Trash(Clone)"));
        }

        [Fact]
        public void CollectingACrateCarriesIt()
        {
            Run(0.1f);
            Scene.Act("collect World/Crate");
            Run(0.1f);

            Assert.Equal("no trash, 1 carriable", Screen["carrying"]);
            Assert.Null(GameObject.Find("World/Crate"));
        }

        [Fact]
        public void PlacedCameraTurnsAMonitorOnAndRaisesSecurityAndTheMonitorToggles()
        {
            TakePieces();
            Assert.Equal("0, monitor free", Screen["cameras"]);
            Assert.StartsWith("38% ", Screen["security bar"]);
            Use("SecurityCamera", "Place");
            Run(0.1f);
            // One hologram shows while placing, and it is gone once the camera is placed.
            Assert.Equal("1", Screen["holograms"]);
            PlaceAt("CameraPole/CameraSocket");

            Assert.Equal("1, monitor on", Screen["cameras"]);
            // The security bar goes from 38% to 48% after just over a second of game time.
            Run(1.1f);
            Assert.StartsWith("48% ", Screen["security bar"]);
            Assert.Equal("0", Screen["holograms"]);

            Scene.Act("interact SecurityRoom/Monitor");
            Assert.Equal("1, monitor off", Screen["cameras"]);
            Scene.Act("interact SecurityRoom/Monitor");
            Assert.Equal("1, monitor on", Screen["cameras"]);

            // The first camera's render texture is kept; after the camera is collected and placed
            // again, that texture is no longer created while the monitor still shows on.
            RenderTexture feed = GameObject.Find("CameraPole/CameraSocket/SecurityCamera(Clone)/Lens").GetComponent<Camera>().targetTexture;
            Scene.Act("collect CameraPole/CameraSocket/SecurityCamera(Clone)");
            Use("SecurityCamera", "Place");
            PlaceAt("CameraPole/CameraSocket");
            Assert.Equal("1, monitor on", Screen["cameras"]);
            Assert.False(feed.IsCreated());
        }

        [Fact]
        public void CheatKeysAddTheirItemSetsAndTheTestPanelsShowWhatTheirCodeSays()
        {
            Run(0.1f);
            Scene.Act("key Alpha2");
            Assert.Equal("Snacks x5", Screen["inventory"]);
            Scene.Act("key Alpha1");
            Assert.Equal("Snacks x5, Bench x2, SecurityCamera x1, VendingMachine x2, BayMarking x2, ParkingLot x1, LotLamp x1", Screen["inventory"]);

            Assert.Null(GameObject.Find("InventoryTest/InventoryPanel"));
            Scene.Act("click InventoryTest/Open");
            Assert.NotNull(GameObject.Find("InventoryTest/InventoryPanel"));
            // Selecting slot 1 shows a Place action, and selecting slot 10 removes it.
            Scene.Act("click InventoryTest/InventoryPanel/Slot1");
            Assert.NotNull(GameObject.Find("InventoryTest/Selection/Place"));
            Scene.Act("click InventoryTest/InventoryPanel/Slot10");
            Assert.Null(GameObject.Find("InventoryTest/Selection/Place"));
            Scene.Act("click InventoryTest/Close");
            Assert.Null(GameObject.Find("InventoryTest/InventoryPanel"));

            var wieldables = Scene.Player.GetModule<IWieldablesController>();
            // Equipping the rapid-inventory wieldable turns inventory inspection on.
            wieldables.TryEquipWieldable(wieldables.AddWieldable(Scene.RapidInventoryPrefab));
            Run(0.1f);
            Assert.True(Scene.Player.GetComponent<InventoryInspectManager>().InspectionActive);
        }
    }
}
