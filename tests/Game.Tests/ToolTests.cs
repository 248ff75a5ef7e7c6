/*
 * Scene tests for the abilities wheel and the tools it equips. Each test sends text commands
 * through Scene.Act and checks the game through the Scene.Shows lines, the list of started sounds
 * and scene object lookups. Most tests pick a tool with Pick, which opens the wheel and clicks an
 * entry with pauses between the steps. Each then exercises one tool: the flashlight toggle, the
 * ray gun on a traffic car or on a car leaving through the exit gate, the trash bin's capacity,
 * and the inventory tool.
 */
using System.Linq;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ToolTests : SceneTest
    {
        [Fact]
        public void TheWheelOffersTheStartingAbilitiesAndEquipsThePickedTool()
        {
            Run(0.1f);
            Scene.Act("press Abilities");
            // The wheel lists its entries in this order, with Main and Inventory ahead of the four
            // tools.
            Assert.Equal("open: Main, Inventory, PoliceBat, SellGun, TrashBin, Flashlight", Scene.Shows("wheel"));
            Assert.Equal("free", Scene.Shows("cursor"));
            Assert.Equal("blurred", Scene.Shows("background"));

            // The one-second pauses before and after the click match Pick's timings, so the wheel
            // can open and close before the next check.
            Run(1f);
            Scene.Act("click HUD/AbilitiesWheel/View/Flashlight");
            Run(1f);
            Assert.Equal("closed", Scene.Shows("wheel"));
            // A newly equipped flashlight starts with its light off, and the locked cursor and
            // clear background show that the wheel has released the view.
            Assert.Equal("Flashlight, light off", Scene.Shows("tool"));
            Assert.Equal("locked", Scene.Shows("cursor"));
            Assert.Equal("clear", Scene.Shows("background"));

            Scene.Act("press Escape");
            Assert.Equal("none", Scene.Shows("tool"));
        }

        [Fact]
        public void TheFlashlightTogglesItsLight()
        {
            Pick("Flashlight");
            // Sounds already started by picking the tool are skipped, so only the sounds from the
            // two Use presses are compared.
            int before = Scene.SoundsStarted.Count;
            Scene.Act("press Use");
            Assert.Equal("Flashlight, light on", Scene.Shows("tool"));
            Scene.Act("press Use");
            Assert.Equal("Flashlight, light off", Scene.Shows("tool"));
            // Turning the light on and turning it off both start the same flashlight sound.
            Assert.Equal(new[] { "flashlight", "flashlight" }, Scene.SoundsStarted.Skip(before));
        }

        [Fact]
        public void TheRayGunHighlightsAMovingCarAndRemovesItWithItsDriver()
        {
            Pick("SellGun");
            VehicleElement car = null;
            // Cars spawn over time, so the loop runs up to 600 steps of 0.1 s (60 s) until a
            // VehicleElement with a VehicleCollider child exists; the !car test relies on Unity's
            // object-to-bool conversion.
            for (int i = 0; i < 600 && !car; i++)
            {
                Run(0.1f);
                car = Object.FindObjectsOfType<VehicleElement>().FirstOrDefault(x => x.GetComponentInChildren<VehicleCollider>());
            }

            Assert.True(car);
            var body = car.GetComponentInChildren<VehicleCollider>();
            // Inactive children are searched too, and the shared material is kept so the highlight
            // can be detected as a material swap.
            Renderer paint = car.GetComponentInChildren<Renderer>(true);
            Material before = paint.sharedMaterial;
            // Characters are counted including inactive ones, so the driver's removal later shows
            // as exactly one fewer.
            int drivers = Object.FindObjectsOfType<CharacterElement>(true).Length;
            Scene.Player.ViewTransform.LookAt(body.GetComponent<Collider>().bounds.center);
            Run(Frame);
            Assert.NotEqual(before, paint.sharedMaterial);

            // Aiming at the red-line collider takes the aim off the car, so the material returns,
            // and pressing Use there must leave the car in place.
            Scene.Player.ViewTransform.LookAt(GameObject.Find("Street/TrafficLight/RedCollider").transform.position);
            Run(Frame);
            Assert.Equal(before, paint.sharedMaterial);
            Scene.Act("press Use");
            Run(Frame);
            Assert.True(car);

            Scene.Player.ViewTransform.LookAt(body.GetComponent<Collider>().bounds.center);
            Run(Frame);
            Scene.Act("press Use");
            Run(Frame);
            // Assert.False on a destroyed Unity object passes because the object now compares as
            // null.
            Assert.False(car);
            Assert.Equal(drivers - 1, Object.FindObjectsOfType<CharacterElement>(true).Length);
        }

        [Fact]
        public void ACarTheRayGunRemovesAsItLeavesThroughTheGateLetsTheGateClose()
        {
            Pick("SellGun");
            Scene.Act("walk ExitGate/GateSocket/AutomaticFenceGate(Clone)");
            ParkingElement car = null;
            // Waits up to 150 s for a parked car to reach MoveToPool; the assignment inside the
            // lambda keeps that car for the aim below.
            RunUntil(() => (car = Scene.Cars.FirstOrDefault(x => x.CurrentState == ParkingElementState.MoveToPool)) != null, 150f);
            Scene.Player.ViewTransform.LookAt(car.Vehicle.GetComponentInChildren<VehicleCollider>().GetComponent<Collider>().bounds.center);
            Run(Frame);
            Scene.Act("press Use");
            Run(Frame);
            Assert.False(car.Vehicle);
            // The gate must still reach Closed within 10 s even though the car it opened for was
            // removed mid-exit.
            RunUntil(() => Scene.ExitGate.GetCurrentState() == FenceGateState.Closed, 10f);
        }

        [Fact]
        public void TheTrashBinCollectsTrashUntilFullThenDropsABag()
        {
            Pick("TrashBin");
            foreach (string trash in new[] { "Trash1", "Trash2", "Trash4" })
            {
                Scene.Act("walk World/Litter/" + trash);
                Scene.Act("press Use");
                Run(Frame);
                Assert.False(GameObject.Find("World/Litter/" + trash));
            }

            // The shown tool line reads collected/capacity. Trash1, Trash2 and Trash4 together
            // fill the bin to exactly 12, so it drops a bag and goes back to 0/12.
            Assert.Equal("TrashBin 0/12", Scene.Shows("tool"));
            Assert.True(GameObject.Find("TrashBag(Clone)"));
            // Each of the three pickups starts one pick_up sound.
            Assert.Equal(3, Scene.SoundsStarted.Count(x => x == "pick_up"));
        }

        [Fact]
        public void TheInventoryToolOpensTheInventoryAndClosingItPutsTheToolAway()
        {
            Pick("Inventory");
            // Picking Inventory opens the inventory screen and frees the cursor.
            Assert.Equal("open", Scene.Shows("inventory screen"));
            Assert.Equal("free", Scene.Shows("cursor"));

            Scene.Act("click HUD/InventoryScreen/View/Close");
            Assert.Equal("closed", Scene.Shows("inventory screen"));
            // Closing the screen also puts the tool away and locks the cursor again.
            Assert.Equal("none", Scene.Shows("tool"));
            Assert.Equal("locked", Scene.Shows("cursor"));
        }

        [Fact]
        public void TheTrashBinLeavesTrashThatWouldOverflowIt()
        {
            Pick("TrashBin");
            foreach (string trash in new[] { "Trash1", "Trash2", "Trash3" })
            {
                Scene.Act("walk World/Litter/" + trash);
                Scene.Act("press Use");
                Run(Frame);
            }

            // Trash1 and Trash2 give 10/12, so Trash3 is left lying because it would take the bin
            // past 12.
            Assert.True(GameObject.Find("World/Litter/Trash3"));
            Assert.Equal("TrashBin 10/12", Scene.Shows("tool"));
            Assert.False(GameObject.Find("TrashBag(Clone)"));

            // Trash4 (2) brings the bin to 12 and it empties, so Trash3 then fits and gives 3/12;
            // the two Use presses run with no frame step between them.
            Scene.Act("walk World/Litter/Trash4");
            Scene.Act("press Use");
            Scene.Act("walk World/Litter/Trash3");
            Scene.Act("press Use");
            Run(Frame);
            Assert.False(GameObject.Find("World/Litter/Trash3"));
            Assert.Equal("TrashBin 3/12", Scene.Shows("tool"));
        }

        /// <summary>Opens the wheel and picks the tool, as the player would, waiting for the wheel and the hands.</summary>
        private void Pick(string ability)
        {
            Run(0.1f);
            Scene.Act("press Abilities");
            Run(1f);
            Scene.Act("click HUD/AbilitiesWheel/View/" + ability);
            Run(1f);
        }
    }
}
