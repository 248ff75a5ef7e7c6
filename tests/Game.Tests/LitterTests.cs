/*
 * Checks how trash affects reputation. Litter dropped by drivers or by the player costs 3
 * reputation about a second after it lands, and picking it up restores the reputation. A driver
 * walking near the trash can fills it by 25%. Interacting empties the can into a bag, and that bag
 * can be carried into a container.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LitterTests : SceneTest
    {
        [Fact]
        public void ADriversLitterAndTrashThePlayerDropsLowerTheReputationUntilPickedUp()
        {
            RunUntil(() => GameObject.Find("Litter(Clone)"), 60f);
            Assert.Equal("level 1 | 0 | bar 0%", Scene.Shows("reputation"));
            Run(1.1f);
            Assert.Equal("level 1 | -3 | bar 0% | trash -3", Scene.Shows("reputation"));
            // The litter may land in a bay or on the ground, so the test accepts either.
            Assert.Matches("^bays (1, ground 0|0, ground 1), road 0$", Scene.Shows("litter"));

            Scene.Act("walk Litter(Clone)");
            Assert.Equal("Collect: Pick up", Scene.Shows("prompt"));
            Scene.Act("hold Collect 0.6");
            Run(0.1f);
            Assert.False(GameObject.Find("Litter(Clone)"));
            Assert.Equal("Trash, 0 carriable", Scene.Shows("carrying"));
            Assert.Equal("level 1 | 0 | bar 0%", Scene.Shows("reputation"));
            Assert.Equal("bays 0, ground 0, road 0", Scene.Shows("litter"));

            Run(1.5f);
            Scene.Act("press Drop");
            Run(1.1f);
            Assert.Equal("no trash, 0 carriable", Scene.Shows("carrying"));
            Assert.Equal("level 1 | -3 | bar 0% | trash -3", Scene.Shows("reputation"));
            // After the player drops the trash it is counted somewhere again, so only its absence
            // from all places is ruled out.
            Assert.NotEqual("bays 0, ground 0, road 0", Scene.Shows("litter"));
        }

        [Fact]
        public void ADriverWalkingToTheWanderPointBesideTheTrashCanFillsItAndItsBagGoesIntoAContainer()
        {
            // A driver may take up to 400 s to pass the can. The check then confirms one of the
            // characters is within 1.5 units of the can's opening.
            RunUntil(() => Scene.Shows("trash cans") != "fill 0%", 400f);
            Assert.Equal("fill 25%", Scene.Shows("trash cans"));
            Vector3 can = GameObject.Find("World/TrashCan/Opening").transform.position;
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<CharacterElement>(), x => Vector3.Distance(x.transform.position + Vector3.up, can) < 1.5f);

            Scene.Act("interact World/TrashCan");
            Assert.Equal("fill 0%", Scene.Shows("trash cans"));
            Run(3f);
            // Emptying the can leaves its bag within 2 units of the opening after 3 s.
            Assert.True(Vector3.Distance(GameObject.Find("TrashBag(Clone)").transform.position, can) < 2f);
            Scene.Act("collect TrashBag(Clone)");
            Assert.Equal("Trash, 0 carriable", Scene.Shows("carrying"));
            Run(2f);
            Scene.Act("walk RemovableTrashManager/TrashContainer0");
            Scene.Act("press Drop");
            Run(1.5f);
            Assert.Equal("1 bag, 0 bags", Scene.Shows("trash containers"));
        }
    }
}
