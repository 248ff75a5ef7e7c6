/*
 * Checks how looking at objects and pressing interaction keys works. Looking highlights an object
 * and shows its prompt. Disabling one interaction type removes the highlight once the view moves
 * away. Holding Collect fills a progress percentage until the hold time completes. Bays and
 * vending machines show an info card. Also holds the extension that reads one named line from the
 * scene's screen.
 */
using System.Linq;
using _Project.Scripts.Runtime.Interaction;
using Host;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InteractionTests : SceneTest
    {
        [Fact]
        public void LookingAtTheSleepingBagHighlightsItAndShowsItsPromptAndInteractUsesIt()
        {
            Run(0.1f);
            Scene.Act("walk World/SleepingBag");
            Assert.Equal("SleepingBag (highlighted)", Scene.Shows("looking at"));
            Assert.Equal("Interact: Sleep", Scene.Shows("prompt"));

            var bag = GameObject.Find("World/SleepingBag").GetComponent<Interactable>();
            bag.SetInteractionDisabled(InteractionType.Interact);
            // The bag's material name is checked after looking away, to confirm the highlight
            // material is no longer applied.
            Scene.Act("look World/EnemySpawn");
            Run(0.2f);
            Assert.Equal("nothing", Scene.Shows("looking at"));
            Assert.Equal("none", Scene.Shows("prompt"));
            Assert.Equal("SleepingBag", GameObject.Find("World/SleepingBag").GetComponent<Renderer>().sharedMaterial.name);
            bag.SetInteractionEnabled(InteractionType.Interact);

            Scene.Act("look World/SleepingBag");
            Scene.Act("press Interact");
            Assert.Equal("open, 0 h, sleep disabled", Scene.Shows("sleep"));
        }

        [Fact]
        public void HoldingCollectForItsHoldTimePicksTheTrashUp()
        {
            Run(0.1f);
            Scene.Act("walk World/Litter/Trash1");
            // A 0.2 s hold shows 40%, so the full hold is 0.5 s. The trash is still there after
            // the 0.2 s hold; the longer 0.6 s hold removes it.
            Scene.Act("hold Collect 0.2");
            Assert.Equal("Collect: Pick up 40%", Scene.Shows("prompt"));
            Run(0.1f);
            Assert.True(GameObject.Find("World/Litter/Trash1"));

            Scene.Act("hold Collect 0.6");
            Run(0.1f);
            Assert.False(GameObject.Find("World/Litter/Trash1"));
            Assert.Contains("pick_up", Scene.SoundsStarted);
        }

        [Fact]
        public void LookingAtABayOrAVendingMachineShowsItsInfoCard()
        {
            Run(0.1f);
            Scene.Act("place ParkingLot ParkingArea/Ground/LotSocket");
            Scene.Act("look ParkingArea/Ground/LotSocket");
            // A bare bay shows 12$/h base with nothing from staff or decor.
            Assert.Equal("bay: total 12$/h | base 12$/h | staff 0$/h | decor 0$/h", Scene.Shows("info card"));

            Scene.Act("place VendingMachine ShopFloor");
            Scene.Act("look ShopFloor/VendingMachine(Clone)");
            Assert.Equal("vending machine: name VendingMachine | income 5$ | stock 0/100", Scene.Shows("info card"));

            Scene.Act("look World/EnemySpawn");
            Assert.Equal("none", Scene.Shows("info card"));
        }
    }

    internal static class ScreenReading
    {
        /// <summary>The text of one line of the screen, as the host prints it.</summary>
        public static string Shows(this GameScene scene, string line)
        {
            // First throws when the screen has no line with that key, so a misspelt line name
            // fails the test.
            return scene.Screen().First(x => x.Key == line).Value;
        }
    }
}
