/*
 * Swaps the parking exit gate the way a player would and checks that the manual gate works once
 * built. Dismounting the automatic gate puts it in the inventory and leaves the socket empty. The
 * manual gate is then placed from the inventory, and the automatic one stays in stock. Interacting
 * with the manual gate opens it within 3 s.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The exit gate switched as a player would: the automatic gate dismounted, the manual gate built in its socket.</summary>
    public class ExitGateTests : BuildingSceneTest
    {
        private const string Socket = "ExitGate/GateSocket";

        [Fact]
        public void ThePlayerTakesTheAutomaticGateBuildsTheManualOneAndOpensIt()
        {
            Run(0.1f);
            Assert.EndsWith("| gate automatic closed", Screen["parking"]);
            Scene.Act("walk " + Socket + "/AutomaticFenceGate(Clone)");
            Scene.Act("collect " + Socket + "/AutomaticFenceGate(Clone)");
            Run(0.1f);
            Assert.Null(GameObject.Find(Socket + "/AutomaticFenceGate(Clone)"));
            Assert.Equal("AutomaticFenceGate x1", Screen["inventory"]);
            // With the socket empty, the parking line reports no gate.
            Assert.Contains("| gate none", Screen["parking"]);

            Scene.Act("key Alpha3");
            Scene.Act("click InventoryTest/Open");
            Use("ManualFenceGate", "Place");
            PlaceAt(Socket);
            Scene.Act("press Escape");
            Assert.Equal("AutomaticFenceGate x1", Screen["inventory"]);
            Assert.EndsWith("| gate manual closed", Screen["parking"]);

            Scene.Act("interact " + Socket + "/ManualFenceGate(Clone)");
            Run(3f);
            Assert.Equal(FenceGateState.Opened, Scene.ExitGate.GetCurrentState());
        }
    }
}
