/*
 * Drives the building jobs the way a player would, through SceneTest's Scene.Act commands and
 * timed Run calls. Each test checks the outcome in two places: in the scene tree, where built
 * pieces are clones named like "VendingMachine(Clone)" under the surface they were built on, and
 * in the text panels read through Screen. Every test calls TakePieces before Use, since Use picks
 * its slot from the open inventory panel, and then calls PlaceAt to build the chosen piece. Some
 * tests first use the office computer to buy a tier, or move the sky clock afterwards to check
 * what a placed piece does.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Workstations;
using Host;
using RenvaVo.UISystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The player's steps of the building jobs: the cheat key that gives the pieces, the test scene's inventory
    /// panel with its Place and Spray buttons, looking at a place and pressing the place input.
    /// </summary>
    public abstract class BuildingSceneTest : SceneTest
    {
        /// <summary>
        /// Builds a new dictionary from Scene.Screen() on every read, so each lookup sees the
        /// panels as they are now. Indexing a panel name that is not present throws
        /// KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, string> Screen => Scene.Screen().ToDictionary(x => x.Key, x => x.Value);

        /// <summary>Takes the building pieces with the cheat key and opens the test scene's inventory panel.</summary>
        protected void TakePieces()
        {
            Run(0.1f);
            Scene.Act("key Alpha1");
            Scene.Act("click InventoryTest/Open");
        }

        /// <summary>Clicks the inventory slot that holds the item, then the selection's button (Place or Spray).</summary>
        protected void Use(string item, string button)
        {
            // First throws when no slot holds the named item, so Use fails once the pieces are
            // used up or were never taken. The slot is matched by its item definition's name and
            // clicked through the slot object's name under the panel.
            ItemSlotUI slot = Object.FindObjectsOfType<ItemSlotUI>().First(x => x.HasItem && x.ItemSlot.Item.Definition.Name == item);
            Scene.Act("click InventoryTest/InventoryPanel/" + slot.name);
            Scene.Act("click InventoryTest/Selection/" + button);
        }

        /// <summary>
        /// Looks at the place, turns the given degrees to the side, lets the preview follow the view, and presses the
        /// place input.
        /// </summary>
        protected void PlaceAt(string path, float turn = 0f)
        {
            Scene.Act("look " + path);
            // Space.World turns about the world's vertical axis, so a view tilted down by the look
            // still turns only sideways.
            Scene.Player.transform.Rotate(new Vector3(0f, turn, 0f), Space.World);
            Run(0.1f);
            Scene.Act("press Place");
        }
    }

    public class BuildingTests : BuildingSceneTest
    {
        [Fact]
        public void PlaceActionBuildsOnTheSurfaceLookedAtOneItemAPieceAndDismountTakesItBack()
        {
            TakePieces();
            Use("VendingMachine", "Place");
            Run(0.5f);
            // Half a second after choosing Place, building mode is on with the exit hint fully
            // shown.
            Assert.Equal("placing VendingMachine, exit hint 100%", Screen["building"]);

            PlaceAt("ShopFloor");
            Assert.NotNull(GameObject.Find("ShopFloor/VendingMachine(Clone)"));
            // The cheat key gives two machines: this placement leaves one, and collecting the
            // placed machine brings the count back to two.
            Assert.Contains("VendingMachine x1", Screen["inventory"]);
            // Building mode stays on after a placement, so another machine can be placed without
            // choosing it again.
            Assert.StartsWith("placing VendingMachine", Screen["building"]);

            Scene.Act("press Escape");
            Run(0.5f);
            // Escape leaves building mode, and the exit hint fades back to 0% within the half
            // second.
            Assert.Equal("off, exit hint 0%", Screen["building"]);
            // A newly placed machine reports an empty stock of 0 out of 100.
            Assert.Equal("stock 0/100", Screen["vending"]);

            Scene.Act("collect ShopFloor/VendingMachine(Clone)");
            Run(0.1f);
            Assert.Contains("VendingMachine x2", Screen["inventory"]);
            // Once the machine is collected, the vending panel has no machine left to report.
            Assert.Equal("none", Screen["vending"]);
        }

        [Fact]
        public void SprayCanPaintsTheMarkingOnItsSocketAndOffersAnotherHalfASecondLater()
        {
            TakePieces();
            Use("BayMarking", "Spray");
            PlaceAt("Road/MarkingSocket");

            // A sprayed marking is built as a child of the socket it was aimed at, and spraying
            // turns building mode off at once.
            Assert.NotNull(GameObject.Find("Road/MarkingSocket/BayMarking(Clone)"));
            Assert.Contains("BayMarking x1", Screen["inventory"]);
            Assert.StartsWith("off", Screen["building"]);
            // 0.6 seconds is just past the half second after which the next marking is offered.
            Run(0.6f);
            Assert.StartsWith("placing BayMarking", Screen["building"]);
        }

        [Fact]
        public void PlacedPiecesRunTheirPlaceParts()
        {
            TakePieces();
            Use("ParkingLot", "Place");
            PlaceAt("ParkingArea/Ground/LotSocket");
            Use("LotLamp", "Place");
            PlaceAt("ParkingArea/Ground/LotSocket/ParkingLot(Clone)/LampSocket");
            Use("Bench", "Place");
            PlaceAt("ParkingArea/DecorZone");
            Scene.Act("press Escape");

            // Each placed piece runs its own place part. The lot adds a bay with its hourly price
            // to the parking lots panel, and the reputation line shows the level, figure and bar
            // reached after these placements.
            Assert.Contains("bay 0 21$/h", Screen["parking lots"]);
            Assert.Equal("level 2 | 25 | bar 17%", Screen["reputation"]);
            var lamp = GameObject.Find("ParkingArea/Ground/LotSocket/ParkingLot(Clone)/LampSocket/LotLamp(Clone)/Light").GetComponent<Light>();
            // By day the lamp's Light is off; moving the sky clock to 21:00 on day 1 and running a
            // tenth of a second turns it on.
            Assert.False(lamp.enabled);
            EnviroSkyMgr.instance.SetTime(1, 1, 21, 0, 0);
            Run(0.1f);
            Assert.True(lamp.enabled);
        }

        [Fact]
        public void ABenchIsBuiltInTheSidewalksBenchZoneOnceTheSidewalkTierIsBought()
        {
            Scene.Walk("World/Office/Computer");
            Run(0.1f);
            Scene.Act("interact World/Office/Computer");
            Run(1f);
            OpenPage("Parking");
            // Buying the sidewalk's first tier on the computer comes before the bench is placed in
            // the sidewalk's BenchZone.
            Scene.Act("click ComputerUI/Screen/Parking/Sidewalk/Level1/Unlocked/BuyView/Buy");
            Scene.Act("press Escape");
            Run(1f);

            TakePieces();
            Use("Bench", "Place");
            PlaceAt("ParkingArea/Upgrades/Sidewalk/BenchZone");

            Assert.NotNull(GameObject.Find("ParkingArea/Upgrades/Sidewalk/BenchZone/Bench(Clone)"));
            Assert.Contains("Bench x1", Screen["inventory"]);
        }

        [Fact]
        public void PlacementOverlappingAPlacedPieceIsRefused()
        {
            TakePieces();
            Use("VendingMachine", "Place");
            PlaceAt("ShopFloor");

            // Placing a second machine on the same spot is refused: the piece stays in the
            // inventory and the preview keeps showing the denied material.
            PlaceAt("ShopFloor");

            // Pieces with a parent are the built ones, and the machine already standing in the
            // street is left out, so exactly one placed machine must remain.
            Assert.Single(Object.FindObjectsOfType<VendingMachine>(), x => x.transform.parent != null && x != Scene.StreetVendingMachine);
            Assert.Contains("VendingMachine x1", Screen["inventory"]);
            var preview = Object.FindObjectsOfType<FreeBuildable>().Single(x => x.ParentBuildableSurface == null && x.name == "VendingMachine(Clone)");
            // sharedMaterial is read rather than material, because reading material makes a
            // renderer-owned copy whose name gets " (Instance)" added.
            Assert.Equal("PlacementDenied", preview.GetComponentInChildren<Renderer>().sharedMaterial.name);
        }

        [Fact]
        public void DismountIntoAFullInventoryShowsTheNotificationAndKeepsThePiece()
        {
            TakePieces();
            Use("VendingMachine", "Place");
            PlaceAt("ShopFloor");
            Scene.Act("press Escape");
            Scene.Act("key Alpha2");
            // Pressing this cheat key twice fills the inventory, as the snacks count shows, so
            // there is no room to take the machine back.
            Scene.Act("key Alpha2");
            Assert.Contains("Snacks x7", Screen["inventory"]);

            Scene.Act("collect ShopFloor/VendingMachine(Clone)");
            Run(0.1f);

            Assert.NotNull(GameObject.Find("ShopFloor/VendingMachine(Clone)"));
            Assert.Contains("VendingMachine x1", Screen["inventory"]);
            // A refused dismount leaves the machine where it was and the count unchanged, and
            // shows the full-inventory toast.
            Assert.Equal("Inventory is full", Screen["toasts"]);
        }
    }
}
