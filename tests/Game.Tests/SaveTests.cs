/*
 * Checks that saved state survives a quit and a new start. The broad test sets up money, placed
 * items, trash, storage, a broken gate, upgrades, a shop order and a hired cleaner, records the
 * saved screen lines, restarts and compares them. Other tests edit or corrupt save.json in
 * SaveFolder between Application.Quit and StartAgain, checking a save that lacks an area and a
 * file that is not JSON. One more checks that a continued game shows its saved quest.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using Newtonsoft.Json.Linq;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : OfficeSceneTest
    {
        /// <summary>The screen's lines that the saved parts show.</summary>
        private static readonly string[] SavedLines =
        {
            "money", "reputation", "parking lots", "energy", "vending", "trash cans", "cameras", "storage", "fences", "graffiti",
        };

        [Fact]
        public void SavedBalanceComesBackOnTheNextStart()
        {
            Run(0.1f);
            // The new game's 5000 plus 1234 gives the 6234 expected after the restart.
            ServiceLocator.Get<ICurrencyManager>().AddCurrency(1234);

            QuitAndStartAgain();
            Run(0.1f);

            Assert.Equal("$ 6234", Scene.MoneyText.text);
        }

        [Fact]
        public void EveryPartIsBackAfterQuittingAndStartingAgain()
        {
            Run(14f);
            Scene.Act("key Mouse2");
            Scene.Act("key Alpha2");
            Scene.Place("ParkingLot", "ParkingArea/Ground/LotSocket");
            Scene.Place("LotLamp", "ParkingArea/Ground/LotSocket/ParkingLot(Clone)/LampSocket");
            Scene.Place("LotLamp", "ParkingArea/Ground/LotSocket2/ParkingLot(Clone)/LampSocket");
            Scene.Place("Bench", "ParkingArea/DecorZone");
            Scene.Place("SecurityCamera", "CameraPole/CameraSocket");
            Scene.Place("VendingMachine", "ShopFloor");
            Scene.Act("interact ShopFloor/VendingMachine(Clone)");
            Vector3 opening = GameObject.Find("World/TrashCan/Opening").transform.position;
            Object.Destroy(NewVisitor(opening), 0.1f);
            Run(0.2f);
            Scene.Act("interact World/TrashCan");
            NewVisitor(opening);
            Scene.Storage.AddItem(new Item(DataDefinition<ItemDefinition>.GetWithId(102), 2));
            Scene.SwitchExitGate("ManualFenceGate");
            Scene.ExitGate.BreakGate();
            OpenComputer();
            OpenPage("Parking");
            Scene.Act("click ComputerUI/Screen/Parking/Area1/Ground1/Unlocked/BuyView/Buy");
            Run(1f);
            string upgrades = Shown("upgrades area 1");
            OpenPage("Shop");
            Scene.Act("click ComputerUI/Screen/Shop/ParkingLot/Add");
            Scene.Act("click ComputerUI/Screen/Shop/Cart/BottomBar/Buy");
            Run(1f);
            OpenPage("Employees");
            Scene.ShiftButton("Cleaner", 2, "Employ/Hire").Click();
            string staff = Shown("staff Cleaner");
            Scene.Act("press Escape");
            Run(1f);
            Scene.Act("collect World/Trash");
            GameObject.Find("ParkingArea/Fences/FenceSocket0").GetComponentInChildren<Fence>().OnTakeDamage(30);
            GameObject.Find("World/GraffitiSpots/Spot1").GetComponent<GraffitiData>().Draw();
            Run(7f);
            // Shown serves as the value selector, so each saved line maps to its current text.
            Dictionary<string, string> before = SavedLines.ToDictionary(x => x, Shown);
            // The clock is read before the restart and compared before any further Run, so the
            // restored time must match exactly.
            string clock = Scene.Clock();
            Vector3 bag = GameObject.Find("TrashBag(Clone)").transform.position;
            Vector3 wreck = GameObject.Find("BrokenFenceGate(Clone)").transform.position;
            Assert.NotNull(GameObject.Find("BrokenFenceGate(Clone)/Half1"));
            Assert.Equal("level 2 | 25 | bar 17% | graffiti -5", before["reputation"]);
            Assert.Equal("bay 1 19$/h, bay 2 23$/h, bay 3 19$/h, bay 0 23$/h", before["parking lots"]);
            Assert.Equal("stock 20/100", before["vending"]);
            Assert.Equal("fill 25%", before["trash cans"]);
            Assert.Equal("1, monitor on", before["cameras"]);
            Assert.Equal("30/100 kg | pallets 1/4 | doors closed", before["storage"]);
            // Three readings are joined with " | ", so one assertion covers the fences, the
            // graffiti and the second entry of the cleaner's staff line.
            Assert.Equal("area 1 70 100 100 gap | Spot1 | #2 17:00-01:00 $100 booked [cancel] [repeat off]", before["fences"] + " | " + before["graffiti"] + " | " + staff.Split(", ")[1]);

            QuitAndStartAgain();
            Assert.Equal(clock, Scene.Clock());
            Run(0.1f);
            Assert.Equal(before, SavedLines.ToDictionary(x => x, Shown));
            OpenComputer();
            Assert.Equal(upgrades, Shown("upgrades area 1"));
            OpenPage("Employees");
            Assert.Equal(staff, Shown("staff Cleaner"));
            Assert.Null(GameObject.Find("World/Trash"));
            Assert.True(Vector3.Distance(bag, GameObject.Find("TrashBag(Clone)").transform.position) < 0.1f);
            Assert.Equal(wreck, GameObject.Find("BrokenFenceGate(Clone)").transform.position);
            Assert.NotNull(GameObject.Find("BrokenFenceGate(Clone)/Half1"));
            // The broken gate comes back as no gate in the socket, while its wreck stays in place.
            Assert.Contains("gate none", Shown("parking"));
            Assert.True(Scene.DeliveryManager.IsActiveDelivery());
            Scene.Act("press Escape");
            Run(14f);
            // Polls once a second, for up to 40 seconds, until a quest shows, then waits one more
            // second before reading it.
            for (float t = 0f; t < 40f && Shown("quests") == "none"; t += 1f)
            {
                Run(1f);
            }

            Run(1f);
            Assert.Equal("Open the storage doors and let the truck unload", Shown("quests"));
        }

        [Fact]
        public void ASaveWithoutAnAreaAddedSinceKeepsItsUpgradesAndTheNewAreasOwn()
        {
            Run(0.1f);
            Scene.ParkingUpgrades.PurchaseSidewalk(1);
            // Quitting and stepping one frame writes the save without starting again, so the file
            // can be edited before StartAgain.
            Application.Quit();
            EngineLoop.Frame(Frame);
            string path = Path.Combine(SaveFolder, "save.json");
            JObject save = JObject.Parse(File.ReadAllText(path));
            ((JArray)save.SelectToken("$..Areas")).Last.Remove();
            File.WriteAllText(path, save.ToString());

            StartAgain();
            Run(0.1f);

            // The sidewalk purchase is kept, and area 3, missing from the edited save, still
            // reports ground 0 as purchased.
            Assert.True(Scene.ParkingUpgrades.IsSidewalkPurchased(1));
            Assert.True(Scene.ParkingUpgrades.IsParkingAreaGroundPurchased(3, 0));
        }

        [Fact]
        public void AContinuedGameShowsItsSavedQuestOnceAfterTheIntroduction()
        {
            Run(14f);
            OpenComputer();
            Scene.Act("press Escape");

            QuitAndStartAgain();
            Run(15f);

            Assert.Equal("Buy the ground of area 1 on the parking tab | locked: shop", Shown("quests"));
        }

        [Fact]
        public void UnreadableSaveStartsANewGame()
        {
            Directory.CreateDirectory(SaveFolder);
            // Text that is not JSON leads to a new game with the default 5000 balance.
            File.WriteAllText(Path.Combine(SaveFolder, "save.json"), "{ not json");
            StartAgain();
            Run(0.1f);

            Assert.Equal("$ 5000", Scene.MoneyText.text);
        }
    }
}
