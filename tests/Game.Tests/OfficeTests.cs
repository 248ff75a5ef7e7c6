/*
 * Drives the office computer in a running scene. OfficeSceneTest holds the helpers, and
 * OfficeTests starts every test with the player already at the computer. Each test opens the
 * screen, acts through Scene.Act with object paths and clicks, then checks scene objects and the
 * screen's text lines read through Shown. The purchase tests follow the balance from the new
 * game's $5000, so every asserted sum depends on the clicks before it and on their order. Money,
 * reputation and a placed bay's hourly rate are read back after each step.
 */
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.ReputationSystem;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A scene test that opens the office computer and reads the screen's lines.</summary>
    public abstract class OfficeSceneTest : SceneTest
    {
        /// <summary>
        /// The player walks to the office before the first frame, out of the spawn's introduction trigger: no
        /// tutorial starts, so the computer answers at once and none of its tabs is locked.
        /// </summary>
        protected void WalkOffBeforeTheIntroduction()
        {
            // This is called from a constructor, so it runs ahead of every Run call a test makes;
            // calling it later would let the spawn's trigger act first.
            Scene.Walk("World/Office/Computer");
        }

        /// <summary>Once the introduction has played, the computer answers when the first quest starts.</summary>
        protected void OpenComputer()
        {
            // The computer's collider is the signal that it accepts interaction, so the wait lasts
            // until it is enabled, for up to 15 seconds of game time.
            Collider computer = GameObject.Find("World/Office/Computer").GetComponent<Collider>();
            RunUntil(() => computer.enabled, 15f);
            Scene.Act("interact World/Office/Computer");
            // The extra second lets the view finish moving to the screen before callers assert on
            // it.
            Run(1f);
        }

        /// <summary>Whether the child object at the end of the path shows; its parent is a shown object.</summary>
        protected static bool Shows(string path)
        {
            // GameObject.Find returns only active objects, so the parent is found by path and the
            // last segment through transform.Find, which also finds an inactive child; a hidden
            // child then gives false instead of a null reference. The path must contain a slash:
            // with none, last is -1 and Substring throws.
            int last = path.LastIndexOf('/');
            return GameObject.Find(path.Substring(0, last)).transform.Find(path.Substring(last + 1)).gameObject.activeSelf;
        }

        /// <summary>
        /// Read from the service locator on each access, so it reflects every purchase made before
        /// the read.
        /// </summary>
        protected static int Reputation => ServiceLocator.Get<IReputationManager>().GetCurrentReputationAmount();
    }

    /// <summary>
    /// Every test here begins with the player at the computer, so OpenComputer does not wait on a
    /// tutorial.
    /// </summary>
    public class OfficeTests : OfficeSceneTest
    {
        /// <summary>
        /// Path prefix of the parking page's buttons; the trailing slash lets tests append area and
        /// tier names directly.
        /// </summary>
        private const string Parking = "ComputerUI/Screen/Parking/";

        public OfficeTests()
        {
            WalkOffBeforeTheIntroduction();
        }

        [Fact]
        public void TheComputerTakesTheViewToItsScreenAndEscapeOrCloseBringsItBack()
        {
            // A short first step lets the scene settle before the view's rest position is
            // recorded.
            Run(0.1f);
            Vector3 rest = Scene.ComputerView.position;
            Transform cameraPoint = GameObject.Find("World/Office/Computer/CameraPoint").transform;
            // The view is tilted before opening, so the round trip starts from a rotation other
            // than the default.
            Scene.ComputerView.localRotation = Quaternion.Euler(20f, 0f, 0f);

            OpenComputer();
            Assert.True(Scene.ComputerScreen.activeSelf);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Vector3.Distance(cameraPoint.position, Scene.ComputerView.position) < 0.01f);
            Assert.StartsWith("open | cursor free", Shown("computer"));

            // Escape must hide the screen, lock the cursor again and return the view to its rest
            // position; the later Close click is checked through the status line instead.
            Scene.Act("press Escape");
            Run(1f);
            Assert.False(Scene.ComputerScreen.activeSelf);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.True(Vector3.Distance(rest, Scene.ComputerView.position) < 0.01f);

            OpenComputer();
            Scene.Act("click ComputerUI/Screen/Close");
            Run(1f);
            Assert.Equal("closed | cursor locked | view (-6.5, 1.7, -4.2)", Shown("computer"));
        }

        [Fact]
        public void TheScreenShowsOnePageAtATimeByItsTabAndTheParkingPageEachTimeItOpens()
        {
            Run(0.1f);
            OpenComputer();
            // The bracketed name marks the current tab, and Parking is the one selected on the
            // first open.
            Assert.EndsWith("tabs [Parking] Shop Employees", Shown("computer"));
            Assert.NotNull(GameObject.Find("ComputerUI/Screen/Parking"));
            // GameObject.Find returns null for inactive objects, so a null from both lookups
            // joined by ?? means both other pages are hidden.
            Assert.Null(GameObject.Find("ComputerUI/Screen/Shop") ?? GameObject.Find("ComputerUI/Screen/Employees"));

            OpenPage("Shop");
            Assert.EndsWith("tabs Parking [Shop] Employees", Shown("computer"));
            Assert.NotNull(GameObject.Find("ComputerUI/Screen/Shop"));
            Assert.Null(GameObject.Find("ComputerUI/Screen/Parking") ?? GameObject.Find("ComputerUI/Screen/Employees"));

            Scene.Act("press Escape");
            Run(1f);
            OpenComputer();
            // Reopening after Escape shows Parking again even though Shop was the last page open.
            Assert.EndsWith("tabs [Parking] Shop Employees", Shown("computer"));
            Assert.Null(GameObject.Find("ComputerUI/Screen/Shop"));
        }

        [Fact]
        public void BuyingTiersAnAreaTheOfficeAndTheSidewalkTakesThePriceAndChangesTheParking()
        {
            Run(0.1f);
            // The placed bay's hourly rate is checked after the purchases: 14 after ground 1 and
            // 20 after all four tiers of area 1.
            ParkingLot bay = Scene.Place("ParkingLot", "ParkingArea/Ground/LotSocket").GetComponent<ParkingLot>();
            OpenComputer();
            // Each card reads name, price, required reputation level and state; at first only the
            // first tier of each track can be bought.
            Assert.Equal("area $0 LVL 1 bought, ground 1 $400 LVL 1 [buy], ground 2 $800 LVL 1 locked, road 1 $200 LVL 1 [buy], road 2 $400 LVL 1 locked", Shown("upgrades area 1"));
            Assert.Contains("area $1000 LVL 2 locked", Shown("upgrades area 2"));
            Assert.Equal("level 1 $1500 LVL 2 level locked, level 2 $3000 LVL 3 locked", Shown("upgrades office"));
            Assert.False(GameObject.Find("ParkingArea/ExtraBays").GetComponent<SocketsStructure>().IsEnabled);

            OpenPage("Parking");
            // Starting from $5000, ground 1 costs 400, which leaves 4600, and it adds 5
            // reputation.
            Scene.Act("click " + Parking + "Area1/Ground1/Unlocked/BuyView/Buy");
            Assert.Equal(4600, Money);
            Assert.Equal(5, Reputation);
            Assert.Equal(14f, bay.GetCostPerHour());
            Assert.True(Shows("ParkingArea/Upgrades/Ground1/Asphalt1"));
            Assert.False(Shows("ParkingArea/Upgrades/Ground0/Asphalt0"));
            Assert.True(GameObject.Find("ParkingArea/ExtraBays").GetComponent<SocketsStructure>().IsEnabled);
            Assert.Contains("ground 1 $400 LVL 1 bought, ground 2 $800 LVL 1 [buy]", Shown("upgrades area 1"));

            // Ground 2, road 1 and road 2 cost 800 + 200 + 400 = 1400, so 4600 falls to 3200 and
            // reputation rises by 15 to 20.
            foreach (string tier in new[] { "Ground2", "Road1", "Road2" })
            {
                Scene.Act("click " + Parking + "Area1/" + tier + "/Unlocked/BuyView/Buy");
            }

            Assert.Equal(3200, Money);
            Assert.Equal(20, Reputation);
            Assert.Equal(20f, bay.GetCostPerHour());
            Assert.Contains("area $1000 LVL 2 [buy]", Shown("upgrades area 2"));
            Assert.Contains("level 1 $1500 LVL 2 [buy]", Shown("upgrades office"));

            // Area 2 costs 1000, so 3200 − 1000 = 2200.
            Scene.Act("click " + Parking + "Area2/Area/Unlocked/Buy");
            Assert.Equal(2200, Money);
            Assert.False(Shows("ParkingArea (1)/ForSale"));
            Assert.True(Shows("ParkingArea (1)/Entrance"));
            Assert.True(GameObject.Find("ParkingArea (1)/Ground").GetComponent<SocketsStructure>().IsEnabled);
            Assert.Contains("area $1000 LVL 2 bought", Shown("upgrades area 2"));

            // Office level 1 costs 1500, which leaves 700; it adds 10 reputation and raises the
            // storage size to 200.
            Scene.Act("click " + Parking + "Office/Level1/Unlocked/BuyView/Buy");
            Assert.Equal(700, Money);
            Assert.Equal(30, Reputation);
            Assert.Equal(200, Scene.ParkingUpgrades.GetStorageSize());
            Assert.True(Shows("ParkingArea/Upgrades/Office1/Building1"));
            Assert.False(Shows("ParkingArea/Upgrades/Office0/Building0"));

            Assert.Contains("tier 1 $500 LVL 1 [buy]", Shown("upgrades sidewalk"));
            // The sidewalk tier costs 500, which leaves 200, and it adds 5 reputation for 35; with
            // only $200 left, area 2's $400 ground card turns disabled.
            Scene.Act("click " + Parking + "Sidewalk/Level1/Unlocked/BuyView/Buy");
            Assert.Equal(200, Money);
            Assert.Equal(35, Reputation);
            Assert.Equal("Sidewalk1", GameObject.Find("ParkingArea/Upgrades/Sidewalk/Pavement").GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.True(GameObject.Find("ParkingArea/Upgrades/Sidewalk/BenchZone").GetComponent<BoxCollider>().enabled);
            Assert.Contains("ground 1 $400 LVL 1 [buy disabled]", Shown("upgrades area 2"));

            // Clicking the disabled button changes nothing: the balance stays at 200 and the
            // ground stays unbought.
            Scene.Act("click " + Parking + "Area2/Ground1/Unlocked/BuyView/Buy");
            Assert.Equal(200, Money);
            Assert.False(Scene.ParkingUpgrades.IsParkingAreaGroundPurchased(1, 1));
        }

        [Fact]
        public void TheSecondFloorOpensOnceTheLastAreaTheOfficeAndTheSidewalkAreFullyUpgradedAndTheBasementStaysLocked()
        {
            Run(0.1f);
            ParkingLot bay = Scene.Place("ParkingLot", "ParkingArea/Ground/LotSocket").GetComponent<ParkingLot>();
            // The five Mouse2 key presses happen before any purchase; the balances asserted below
            // are only reached with them.
            for (int i = 0; i < 5; i++)
            {
                Scene.Act("key Mouse2");
            }

            OpenComputer();
            OpenPage("Parking");
            // Area 1 is owned from the start, so only areas 2 and up are bought before their four
            // tiers are clicked.
            for (int area = 1; area <= GameScene.AreaCount; area++)
            {
                if (area > 1)
                {
                    Scene.Act("click " + Parking + "Area" + area + "/Area/Unlocked/Buy");
                }

                foreach (string tier in new[] { "Ground1", "Ground2", "Road1", "Road2" })
                {
                    Scene.Act("click " + Parking + "Area" + area + "/" + tier + "/Unlocked/BuyView/Buy");
                }
            }

            // With every area tier bought, office level 1 is buyable, but the second floor stays
            // locked until the office and sidewalk cards below are bought.
            Assert.Contains("level 1 $1500 LVL 2 [buy]", Shown("upgrades office"));
            Assert.Contains("second floor $6000 LVL 4 locked", Shown("upgrades floors"));
            foreach (string card in new[] { "Office/Level1", "Office/Level2", "Sidewalk/Level1", "Sidewalk/Level2" })
            {
                Scene.Act("click " + Parking + card + "/Unlocked/BuyView/Buy");
            }

            Assert.Equal(110, Reputation);
            Assert.Equal(10800, Money);
            Assert.Contains("second floor $6000 LVL 4 [buy]", Shown("upgrades floors"));
            Assert.Contains("basement $8000 LVL 4 locked", Shown("upgrades floors"));
            // The rate is taken before the floor is bought, so the +4 per hour that the floor adds
            // can be checked whatever the tiers made it.
            float costPerHour = bay.GetCostPerHour();

            // 10800 − 6000 = 4800, and reputation rises by 20 to 130.
            Scene.Act("click " + Parking + "Floors/SecondFloor/Unlocked/Buy");
            Assert.Equal(4800, Money);
            Assert.Equal(130, Reputation);
            Assert.Equal(costPerHour + 4f, bay.GetCostPerHour());
            Assert.True(Shows("ParkingArea/Upgrades/SecondFloor/Open"));
            Assert.False(Shows("ParkingArea/Upgrades/SecondFloor/Closed"));
            Assert.True(GameObject.Find("ParkingArea/Upgrades/SecondFloor/Ground").GetComponent<SocketsStructure>().IsEnabled);
            Assert.Contains("second floor $6000 LVL 4 bought", Shown("upgrades floors"));
            // The basement stays locked even with the second floor bought.
            Assert.Contains("basement $8000 LVL 4 locked", Shown("upgrades floors"));
        }

        [Fact]
        public void TheGarbageServiceButtonShowsThePriceAndIsUsableOnlyWithTheMoney()
        {
            Run(0.1f);
            OpenComputer();
            // On a new game the $5000 balance covers the 300 price, so the button is enabled.
            Assert.Equal("300$ [order]", Shown("garbage service"));

            Scene.Act("press Escape");
            Run(1f);
            // 5000 − 4800 = 200, which is below the 300 price, so on reopening the button shows
            // disabled and a click leaves the balance at 200.
            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(4800);
            OpenComputer();
            Assert.Equal("300$ [order disabled]", Shown("garbage service"));
            OpenPage("Parking");
            Scene.Act("click ComputerUI/Screen/Parking/Garbage/Remove");
            Assert.Equal(200, Money);
        }
    }
}
