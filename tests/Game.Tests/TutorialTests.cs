/*
 * Plays the building scene's tutorial from the introduction to the end, acting as the player at
 * each step and checking the quests line and subtitles. The quests line joins the current quests
 * with " | ", marks finished ones "(done)" and can end with a locked entry that names a computer
 * page; "none" means no quest is showing. The introduction sound starts first, and the first quest
 * appears after about 14 s. Later quests appear only after in-game events such as the truck
 * arriving or a customer paying, so the test waits for them with RunUntilQuest.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : BuildingSceneTest
    {
        private const string Computer = "ComputerUI/Screen/";
        private const string Storage = "StorageUI/View/";

        [Fact]
        public void TheIntroductionStartsTheNineQuestsThatAScriptedPlayerFollowsToTheEnd()
        {
            Run(1f);
            Assert.Contains("introduction", Scene.SoundsStarted);
            Assert.Equal("none", Screen["quests"]);
            Run(13f);
            Assert.Equal("Open the office computer", Screen["quests"]);
            Assert.StartsWith("Welcome to your parking lot!", Screen["subtitle"]);

            Scene.Act("interact World/Office/Computer");
            Run(1f);
            // Opening the computer completes the first quest and starts the ground purchase.
            Assert.Equal("Open the office computer (done) | Buy the ground of area 1 on the parking tab | locked: shop", Screen["quests"]);

            OpenPage("Parking");
            Scene.Act("click " + Computer + "Parking/Area1/Ground1/Unlocked/BuyView/Buy");
            Run(3f);
            Assert.Equal("Order paint in the shop | locked: parking", Screen["quests"]);
            Assert.Contains("Order some paint.", Screen["subtitle"]);

            OpenPage("Shop");
            Scene.Act("click " + Computer + "Shop/Paint/Add");
            Scene.Act("click " + Computer + "Shop/Cart/BottomBar/Buy");
            Scene.Act("press Escape");
            Run(2.5f);
            // No quest shows while the paint is on its way.
            Assert.Equal("none", Screen["quests"]);
            Assert.Contains("The truck is on its way to the storage.", Screen["subtitle"]);

            RunUntilQuest("Open the storage doors and let the truck unload", 30f);
            Assert.Equal("waiting for the doors, loaded", Screen["delivery truck"]);
            Scene.Act("interact World/Warehouse/Doors/Outside");
            // The same frame-by-frame wait as a timed poll: up to 15 s for the truck to reach the
            // Unload point.
            for (float t = 0f; t < 15f && Screen["delivery truck"] != "waiting to be unloaded, loaded [unload]"; t += Frame)
            {
                EngineLoop.Frame(Frame);
            }

            Scene.Act("interact DeliveryTruck(Clone)/Unload");
            Run(1f);
            Assert.Equal("Open the storage doors and let the truck unload (done)", Screen["quests"]);
            Assert.Contains("Well done, the goods are in the storage.", Screen["subtitle"]);

            Scene.Act("interact World/Warehouse/Shelf");
            Run(0.1f);
            Scene.Act("click " + Storage + "Storage/Slot0");
            // Moving the paint out of storage brings up the popup that explains it.
            Scene.Act("click " + Storage + "StorageTooltip/Move");
            Scene.Act("click " + Storage + "Close");
            Run(0.5f);
            Assert.Equal("You have the paint: with it you mark the parking bays. [OK]", Screen["popup"]);
            Scene.Act("click HUD/Popups/Popup(Clone)/CloseButton");
            Run(0.1f);
            Assert.Contains("Paint the bays so that cars know where to park.", Screen["subtitle"]);
            // Placing the paint on the lot socket makes the free bay and completes that quest.
            Scene.Act("place ParkingLot ParkingArea/Ground/LotSocket");
            Run(1f);
            Assert.Equal("Make a free parking bay (done)", Screen["quests"]);
            Assert.Contains("Great, a bay is free for the next car.", Screen["subtitle"]);

            RunUntilQuest("Let the car park and pay at the exit gate", 40f);
            Assert.Contains("Here comes your first customer!", Screen["subtitle"]);
            // The car has to park, stay and pay at the exit, so this wait allows up to 60 s.
            RunUntilQuest("Place three benches in the decor zone", 60f);
            Assert.Equal("Let the car park and pay at the exit gate (done) | Place three benches in the decor zone", Screen["quests"]);
            Assert.Contains("pay", Scene.SoundsStarted);
            Run(2f);

            TakePieces();
            Use("Bench", "Place");
            Scene.Act("walk ParkingArea/DecorZone");
            PlaceAt("ParkingArea/DecorZone");
            PlaceAt("ParkingArea/DecorZone", 70f);
            Scene.Act("press Escape");
            Run(1f);
            // Two benches are not enough, so the quest stays open.
            Assert.Equal("Place three benches in the decor zone", Screen["quests"]);
            Scene.Act("key Alpha1");
            Use("Bench", "Place");
            PlaceAt("ParkingArea/DecorZone", -70f);
            Scene.Act("press Escape");
            Run(1f);
            // The third bench completes the benches quest and reputation level 2 together.
            Assert.Equal("Place three benches in the decor zone (done) | Reach reputation level 2 (done) | Save up $10000", Screen["quests"]);

            Run(2f);
            Assert.Equal("Save up $10000", Screen["quests"]);
            Scene.Act("key Mouse2");
            Scene.Act("key Mouse2");
            Run(0.5f);
            Assert.Equal("Save up $10000 (done)", Screen["quests"]);
            Run(2f);
            // Finished quests stay on the line for about 2 s, then nothing is left.
            Assert.Equal("none", Screen["quests"]);
        }

        /// <summary>Runs frames until the quests line shows the quest's note.</summary>
        private void RunUntilQuest(string note, float maxSeconds)
        {
            // Returns without failing on timeout; the caller's next assertion reports it.
            for (float t = 0f; t < maxSeconds && !Screen["quests"].Contains(note); t += Frame)
            {
                EngineLoop.Frame(Frame);
            }
        }
    }
}
