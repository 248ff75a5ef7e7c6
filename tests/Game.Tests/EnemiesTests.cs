/*
 * Checks the enemy loop end to end on a running game scene: security sets the spawn interval, a
 * vandal or homeless enemy spawns and works through its states, and the player's responses take
 * effect. Fences, cars, graffiti, sounds and reputation are read back as text lines from the
 * scene's screen. Each test drives the scene for given seconds, or until a condition holds within
 * a time limit, and then asserts on those lines. Most enemy tests start with SpawnOnly so that a
 * single enemy of a known kind is on the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Camera;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemiesTests : SceneTest
    {
        /// <summary>
        /// Null when no enemy exists, so a test can wait for one to appear. SingleOrDefault throws
        /// if two enemies are alive at once, which also checks that only one spawns.
        /// </summary>
        private static BasicEnemy Enemy => UnityEngine.Object.FindObjectsOfType<BasicEnemy>().SingleOrDefault();

        /// <summary>
        /// Returns null once the fence in that socket is destroyed, so !FenceAt(3) can serve as a
        /// "fence is gone" wait condition.
        /// </summary>
        private static Fence FenceAt(int socket)
        {
            return GameObject.Find("ParkingArea/Fences/FenceSocket" + socket).GetComponentInChildren<Fence>();
        }

        [Fact]
        public void OneEnemyComesAtTheIntervalTheSecurityLevelSets()
        {
            // Destroying every built fence drops security to 0%, which the next check expects to
            // give the shortest interval.
            for (int i = 0; i < GameScene.FencesBuilt; i++)
            {
                FenceAt(i).OnTakeDamage(100);
            }

            // 1.2 s in the bar reads 100 s. After a further 98.5 s (99.7 s in all) nothing has
            // spawned, and after 1 s more (100.7 s) one enemy exists. This brackets the spawn time
            // just past 100 s.
            Run(1.2f);
            Assert.Equal("0% red | enemies every 100 s", Scene.Shows("security bar"));
            Run(98.5f);
            Assert.Equal("none", Scene.Shows("enemy"));

            Run(1f);
            BasicEnemy enemy = Enemy;
            Assert.True(enemy);
            Assert.Matches("^(vandal|homeless) walking to a fence$", Scene.Shows("enemy"));
            // The spawn check is tolerant because the enemy may have moved during the 0.7 s after
            // it spawned. The comparer accepts any position within 4 units.
            Assert.Equal(Scene.EnemySpawn.position + Vector3.up, enemy.transform.position, new Vector3Comparer(4f));
        }

        [Fact]
        public void AVandalBreaksTheFenceInItsWaySpraysGraffitiAndLeaves()
        {
            SpawnOnly(Scene.VandalPrefab);
            Assert.Equal("vandal walking to a fence", Scene.Shows("enemy"));
            Scene.Act("place Fence ParkingArea/Fences/FenceSocket3");
            // Sockets 0 to 2 are already built, and socket 3 is filled here so that a fence stands
            // in the vandal's way.
            Assert.Equal("area 1 100 100 100 100", Scene.Shows("fences"));

            RunUntil(() => Scene.Shows("enemy") == "vandal hitting a fence", 30f);
            // One hit lands within 3.2 s and takes 10 of the fence's 100 health.
            Run(3.2f);
            Assert.Equal("area 1 100 100 100 90", Scene.Shows("fences"));
            Assert.Contains("fence_hit", Scene.SoundsStarted);
            RunUntil(() => !FenceAt(3), 30f);
            Assert.Equal("area 1 100 100 100 gap", Scene.Shows("fences"));
            Assert.True(GameObject.Find("ParkingArea/Fences/FenceSocket3/Gap").activeSelf);

            RunUntil(() => Scene.Shows("enemy") == "vandal spraying graffiti", 30f);
            Assert.Equal("none", Scene.Shows("graffiti"));
            // The reputation line ends with its graffiti entry of -5 once spraying is done.
            Run(3.2f);
            Assert.Equal("Spot1", Scene.Shows("graffiti"));
            Assert.Equal("vandal leaving", Scene.Shows("enemy"));
            Assert.Contains("graffiti -5", Scene.Shows("reputation"));
            RunUntil(() => Scene.Shows("enemy") == "none", 30f);
        }

        [Fact]
        public void AHomelessPersonWrecksAParkedCarWhoseDriverThenAsksToBePaid()
        {
            // Waits for a car to be parked, because the homeless enemy needs one to wreck.
            RunUntil(() => Scene.Cars.Any(x => x.CurrentState == ParkingElementState.ParkWaiting), 60f);
            SpawnOnly(Scene.HomelessPrefab);
            RunUntil(() => Scene.Shows("enemy") == "homeless wrecking a car", 60f);
            Assert.Contains("car_alarm", Scene.SoundsStarted);
            Assert.Contains("car_wrecking", Scene.SoundsStarted);
            RunUntil(() => Scene.Shows("enemy") == "homeless leaving", 60f);

            VehicleElement car = UnityEngine.Object.FindObjectsOfType<VehicleElement>().Single(x => x.IsDamaged);
            // The enemy takes either a wheel or the door, never both. If any wheel is inactive the
            // door must still be active. The cost is -100 for a wheel and -150 for the door, and
            // the enemy carries the matching part in its hands.
            bool wheel = car.GetComponentsInChildren<CarWheelDamageable>(true).Any(x => !x.IsActive);
            Assert.Equal(wheel, car.VehicleDoor.IsActive);
            Assert.Equal(wheel ? -100 : -150, car.DamagedCost());
            Assert.True(Enemy.transform.Find("Hands/" + (wheel ? "CarriedWheel" : "CarriedDoor")).gameObject.activeSelf);
            RunUntil(() => Scene.Shows("enemy") == "none", 30f);
            // The driver's payment request comes only after the enemy has left, and it can take up
            // to 200 s.
            RunUntil(() => Scene.Shows("parking").Contains("1 asking to be paid for damage"), 200f);
        }

        [Fact]
        public void AHomelessPersonWhoseCarLeavesItsBayMidWreckLooksForAnother()
        {
            // At least two parked cars are needed, so a second target exists once the first one
            // leaves.
            RunUntil(() => Scene.Cars.Count(x => x.CurrentState == ParkingElementState.ParkWaiting) >= 2, 60f);
            SpawnOnly(Scene.HomelessPrefab);
            RunUntil(() => Scene.Shows("enemy") == "homeless wrecking a car", 60f);
            // The car nearest the enemy while it is wrecking is taken to be its target. Releasing
            // that car's lot makes the car leave and forces the enemy to look for another car.
            ParkingElement wrecked = Scene.Cars.OrderBy(x => Vector3.Distance(x.Vehicle.transform.position, Enemy.transform.position)).First();
            wrecked.Lot.Release();
            Run(0.1f);
            Assert.Equal("homeless walking to a car", Scene.Shows("enemy"));

            RunUntil(() => Scene.Shows("enemy") == "homeless leaving", 60f);
            // Only the second car ends up damaged, so the car that left was not damaged partway
            // through.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<VehicleElement>(), x => x.IsDamaged);
        }

        [Fact]
        public void ABatHitSendsTheVandalRunningBeforeItSprays()
        {
            SpawnOnly(Scene.VandalPrefab);
            RunUntil(() => Scene.Shows("enemy") == "vandal walking to a graffiti spot", 30f);
            // Picks the bat from the abilities wheel before closing in on the vandal.
            Pick("PoliceBat");
            Scene.Act("walk Vandal(Clone)");
            int before = Scene.SoundsStarted.Count;
            Scene.Act("press Use");
            // Only the sounds started by the Use press are compared, and they must come in this
            // exact order.
            Assert.Equal(new[] { "bat", "enemy_hit", "hit", "vandals_threatening" }, Scene.SoundsStarted.Skip(before));
            Run(0.1f);
            Assert.Equal("vandal running away", Scene.Shows("enemy"));

            RunUntil(() => Scene.Shows("enemy") == "none", 30f);
            Assert.Equal("none", Scene.Shows("graffiti"));
        }

        [Fact]
        public void ThePlayerReachingAVandalAtAFenceSendsItRunningAndTheFenceStands()
        {
            // The first 13.5 s are run before the vandal is spawned.
            Run(13.5f);
            SpawnOnly(Scene.VandalPrefab);
            Scene.Act("place Fence ParkingArea/Fences/FenceSocket3");
            RunUntil(() => Scene.Shows("enemy") == "vandal hitting a fence", 30f);
            // One fence hit lands first, which is why the fence later reads 90 rather than 100.
            Run(3.2f);
            Scene.Act("walk Vandal(Clone)");
            Run(0.1f);
            Assert.Equal("vandal running away", Scene.Shows("enemy"));
            Assert.Contains("vandals_threatening", Scene.SoundsStarted);

            RunUntil(() => Scene.Shows("enemy") == "none", 30f);
            // The fence keeps the 90 health left by that hit after the vandal flees.
            Assert.Equal("area 1 100 100 100 90", Scene.Shows("fences"));
            Assert.Equal("none", Scene.Shows("graffiti"));
        }

        /// <summary>
        /// Runs once for each enemy kind, with a parked car available for the homeless one.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnEnemySentRunningInThePauseAfterBreakingAFenceRunsOffWithoutDoingDamage(bool homeless)
        {
            RunUntil(() => Scene.Cars.Any(x => x.CurrentState == ParkingElementState.ParkWaiting), 60f);
            SpawnOnly(homeless ? Scene.HomelessPrefab : Scene.VandalPrefab);
            Scene.Act("place Fence ParkingArea/Fences/FenceSocket3");
            RunUntil(() => !FenceAt(3), 60f);
            // The 1 s wait falls in the pause after the fence breaks, before the enemy moves on to
            // its next target.
            Run(1f);
            Scene.Act("walk " + Enemy.name);
            RunUntil(() => Scene.Shows("enemy") == "none", 30f);
            Assert.Equal("none", Scene.Shows("graffiti"));
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<VehicleElement>(), x => x.IsDamaged);
        }

        [Fact]
        public void InteractingWithGraffitiCleansItAndGivesTheReputationBack()
        {
            Run(0.1f);
            // Draws graffiti directly, without spawning an enemy, so its -5 reputation and its
            // cleaning can be checked in isolation.
            GameObject.Find("World/GraffitiSpots/Spot2").GetComponent<GraffitiData>().Draw();
            Assert.Equal("Spot2", Scene.Shows("graffiti"));
            Assert.Equal("level 1 | -5 | bar 0% | graffiti -5", Scene.Shows("reputation"));

            Scene.Act("walk World/GraffitiSpots/Spot2/Graffiti");
            Assert.Equal("Interact: Clean", Scene.Shows("prompt"));
            Scene.Act("press Interact");
            Assert.Equal("none", Scene.Shows("graffiti"));
            Assert.False(GameObject.Find("World/GraffitiSpots/Spot2/Graffiti"));
            Assert.Equal("level 1 | 0 | bar 0%", Scene.Shows("reputation"));

            GameObject.Find("World/GraffitiSpots/Spot1").GetComponent<GraffitiData>().Draw();
            // Buying the next parking area also removes the graffiti on Spot1 and its reputation
            // penalty.
            ServiceLocator.Get<IParkingUpgradesManager>().PurchaseParkingArea(1);
            Assert.Equal("none", Scene.Shows("graffiti"));
            Assert.Equal("level 1 | 0 | bar 0%", Scene.Shows("reputation"));
        }

        [Fact]
        public void TheSecurityBarShowsTheFencesShareAndSetsTheEnemiesInterval()
        {
            // Three of the four fences in the first area are built, so security is 37.5%, shown
            // rounded as 38%.
            Run(0.2f);
            Assert.Equal("38% yellow | enemies every 200 s", Scene.Shows("security bar"));
            Scene.Act("place Fence ParkingArea/Fences/FenceSocket3");
            Run(1.1f);
            // Filling socket 3 makes the share 4/4, so security is 50%. The interval still reads
            // 200 s here; it changes to 300 s only after another 10 s.
            Assert.StartsWith("50% yellow | enemies every 200 s", Scene.Shows("security bar"));
            Run(10f);
            Assert.Equal("50% yellow | enemies every 300 s", Scene.Shows("security bar"));

            Socket socket = GameObject.Find("ParkingArea/Fences/FenceSocket0").GetComponent<Socket>();
            // Removing two fences leaves 2/4, so security falls to 25% (red) and the interval
            // after 10 s is 200 s.
            socket.SocketsStructure.RemovePart(socket.SocketBuildable);
            socket = GameObject.Find("ParkingArea/Fences/FenceSocket1").GetComponent<Socket>();
            socket.SocketsStructure.RemovePart(socket.SocketBuildable);
            Run(10f);
            Assert.Equal("25% red | enemies every 200 s", Scene.Shows("security bar"));
        }

        [Fact]
        public void SecurityIsHalfTheBuiltShareOfTheBoughtAreasFencesPlusTheCameras()
        {
            Run(0.1f);
            ISecuritySystem security = ServiceLocator.Get<ISecuritySystem>();
            // Security is built fences divided by the bought areas' sockets, halved. Here that is
            // 3/4/2 = 37.5%. Buying a second area doubles the sockets to 8, giving 18.75% and an
            // interval of 100 s.
            Assert.Equal(3f / 4f / 2f * 100f, security.GetSecurityPercentage());

            ServiceLocator.Get<IParkingUpgradesManager>().PurchaseParkingArea(1);
            Assert.Equal(3f / 8f / 2f * 100f, security.GetSecurityPercentage());
            Assert.Equal(100f, security.GetEnemyApparitionRate());
            Scene.Place("Fence", "ParkingArea (1)/Fences/FenceSocket0");
            Assert.Equal(4f / 8f / 2f * 100f, security.GetSecurityPercentage());

            Scene.Place("SecurityCamera", "CameraPole/CameraSocket").GetComponent<VideoCamera>().OnPlace();
            // A camera adds a flat 10 points, so 25% becomes 35%, and the interval rises to 200 s.
            Assert.Equal(4f / 8f / 2f * 100f + 10f, security.GetSecurityPercentage());
            Assert.Equal(200f, security.GetEnemyApparitionRate());
        }

        [Fact]
        public void AFenceLosesHealthPerHitAndIsRemovedAtZero()
        {
            Run(0.1f);
            Fence fence = FenceAt(0);
            // Two hits of 40 leave 20 of the fence's 100 health. The fence is still standing a
            // frame later.
            fence.OnTakeDamage(40);
            fence.OnTakeDamage(40);
            Assert.Equal(20, fence.CurrentHealth);
            Run(Frame);
            Assert.True(fence);

            fence.OnTakeDamage(40);
            // A third hit of 40 on 20 health reads 0, not -20. The fence is destroyed a frame
            // later rather than during the call, and its socket shows the gap object.
            Assert.Equal(0, fence.CurrentHealth);
            Run(Frame);
            Assert.False(fence);
            Socket socket = GameObject.Find("ParkingArea/Fences/FenceSocket0").GetComponent<Socket>();
            Assert.Null(socket.SocketBuildable);
            Assert.True(socket.transform.Find("Gap").gameObject.activeSelf);
            Assert.Equal("area 1 gap 100 100 gap", Scene.Shows("fences"));
        }

        /// <summary>
        /// Opens the abilities wheel, clicks one entry and closes it, with 1 s after each step for
        /// the wheel to respond.
        /// </summary>
        private void Pick(string ability)
        {
            Scene.Act("press Abilities");
            Run(1f);
            Scene.Act("click HUD/AbilitiesWheel/View/" + ability);
            Run(1f);
        }

        /// <summary>
        /// Treats two vectors as equal when their distance is within the tolerance.
        /// </summary>
        private sealed class Vector3Comparer : IEqualityComparer<Vector3>
        {
            private readonly float _tolerance;

            public Vector3Comparer(float tolerance)
            {
                _tolerance = tolerance;
            }

            public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= _tolerance;

            /// <summary>
            /// Distance-based equality is not transitive and cannot be hashed consistently. A
            /// constant hash leaves every comparison to Equals.
            /// </summary>
            public int GetHashCode(Vector3 v) => 0;
        }
    }
}
