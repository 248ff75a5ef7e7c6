/*
 * Tests the street's pedestrians and its vending machine. The crowd's NavMesh agents are watched
 * frame by frame to see that they keep moving between waypoints and that their number follows the
 * night and day counts. Walk-in customers queue at the street machine, pay 5 each, leave and drop
 * their can, and the queue and the vending manager are also called directly with a stub customer
 * that counts queue notifications.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using Host;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    public class StreetTests : SceneTest
    {
        [Fact]
        public void CrowdWalksFromWaypointToWaypoint()
        {
            Run(2f);
            Assert.Equal("6 walking", Shown("street"));
            Vector3[] waypoints = GameObject.Find("Street/CharactersPathController").GetComponentsInChildren<Transform>()
                .Where(x => x.name.StartsWith("Waypoint")).Select(x => x.position).ToArray();
            NavMeshAgent[] crowd = Object.FindObjectsOfType<CharacterNpcController>().Select(x => x.GetComponent<NavMeshAgent>()).ToArray();
            var destinations = crowd.Select(x => new HashSet<Vector3> { x.destination }).ToArray();
            // 900 frames at 30 a second is 30 s; on every frame each agent must move faster than
            // 1.39 or stand within 1 of its destination, and each destination it takes is
            // collected.
            for (int frame = 0; frame < 30 * 30; frame++)
            {
                Run(Frame);
                for (int i = 0; i < crowd.Length; i++)
                {
                    destinations[i].Add(crowd[i].destination);
                    Assert.True(crowd[i].velocity.magnitude > 1.39f || Vector3.Distance(crowd[i].transform.position, crowd[i].destination) <= 1f);
                }
            }

            // Each agent must have had at least two destinations, all of them positions of
            // Waypoint children.
            Assert.All(destinations, x => Assert.True(x.Count >= 2 && x.All(waypoints.Contains)));
            Assert.Equal("6 walking", Shown("street"));
        }

        [Fact]
        public void WalkInCustomersQueueBuyAndLeave()
        {
            RunUntil(() => Shown("street vending").StartsWith("stock 9/10"), 15f);
            // First sale: stock goes from 10 to 9, money from 5000 to 5005, and the next customer
            // is already queued.
            Assert.Equal("stock 9/10, queue 1, in use", Shown("street vending"));
            Assert.Equal("$ 5005", Scene.MoneyText.text);
            TemporaryCharacterElement first = FirstCustomer();
            // The buyer stands within 1.01 of the machine's vending place.
            Assert.True(Vector3.Distance(first.transform.position, Scene.StreetVendingMachine.VendingPlace.position) <= 1.01f);

            RunUntil(() => Shown("street vending").StartsWith("stock 8/10"), 10f);
            Assert.Equal("stock 8/10, queue 1, in use", Shown("street vending"));
            Assert.Equal("$ 5010", Scene.MoneyText.text);

            // A destroyed Unity object tests as false, so this waits until the first customer is
            // gone.
            RunUntil(() => !first, 15f);
        }

        [Fact]
        public void AWalkInCustomerDropsTheCanOfTheSodaItBoughtOnItsWayBack()
        {
            RunUntil(() => Shown("street vending").StartsWith("stock 9/10"), 15f);
            TemporaryCharacterElement first = FirstCustomer();
            RunUntil(() => Shown("street vending").EndsWith(" | litter 1"), 20f);

            // The street area is tested one unit below each trash object, and exactly one piece
            // must lie there; the customer still exists and stands close to it.
            Trash can = Object.FindObjectsOfType<Trash>().Single(x => GameScene.StreetArea.Contains(x.transform.position - Vector3.up));
            Assert.Equal("SodaCan(Clone)", can.name);
            Assert.True(first);
            Assert.True(Vector3.Distance(first.transform.position + Vector3.up, can.transform.position) < 1f);
        }

        private TemporaryCharacterElement FirstCustomer()
        {
            // The first customer is taken as the one nearest the vending place.
            return Object.FindObjectsOfType<TemporaryCharacterElement>().OrderBy(x => Vector3.Distance(x.transform.position, Scene.StreetVendingMachine.VendingPlace.position)).First();
        }

        [Fact]
        public void CrowdKeepsNearTheNightCountAndGrowsBackToTheDayCount()
        {
            Run(2f);
            EnviroSkyMgr.instance.SetTime(1, 1, 21, 0, 0);
            Run(60f);
            var counts = new HashSet<string>();
            for (int i = 0; i < 30; i++)
            {
                Run(1f);
                counts.Add(Shown("street"));
            }

            // Every count seen over these 30 s must be the night count or one less.
            Assert.Subset(new HashSet<string> { GameScene.NightPedestrians - 1 + " walking", GameScene.NightPedestrians + " walking" }, counts);

            EnviroSkyMgr.instance.SetTime(1, 2, 9, 0, 0);
            Run(40f);
            // At 9 the next morning, 40 s bring the crowd back to the day count.
            Assert.Equal(GameScene.DayPedestrians + " walking", Shown("street"));
        }

        [Fact]
        public void QueueStandsCustomersBackByTheirPlaceAndServesTheHeadWhenTheMachineIsFree()
        {
            Run(0.1f);
            VendingMachine machine = Scene.StreetVendingMachine;
            var customers = new[] { new Customer(), new Customer(), new Customer() };
            foreach (Customer customer in customers)
            {
                machine.JoinToQueue(customer);
            }

            // Three customers stand at 1, 3 and 4; only the head may start, and its start moves
            // the other two up to 1 and 3.
            Assert.Equal(new[] { 1f, 3f, 4f }, customers.Select(machine.GetQueueDistance));
            Assert.False(machine.TryStartUse(customers[1]));
            Assert.True(machine.TryStartUse(customers[0]));
            Assert.Equal(new[] { 1f, 3f }, customers.Skip(1).Select(machine.GetQueueDistance));
            // Each join notifies every queued customer, the newcomer included, and the head's
            // start notifies those left: three joins for the first, two joins plus the start for
            // the second, one join plus the start for the third.
            Assert.Equal(new[] { 3, 3, 2 }, customers.Select(x => x.Updates));
            Assert.False(machine.TryStartUse(customers[1]));

            // The machine stays busy until EndUse, here given null, frees it for the new head.
            machine.EndUse(null);
            Assert.True(machine.TryStartUse(customers[1]));
        }

        [Fact]
        public void ManagerGrantsAMachineAfterEachRefusalOnlyInOpeningHoursAndWhileStocked()
        {
            Run(0.1f);
            IVendingMachinesManager manager = ServiceLocator.Get<IVendingMachinesManager>();
            var granted = new List<bool>();
            for (int i = 0; i < 4; i++)
            {
                granted.Add(manager.TryUseVendingMachine(out VendingMachine machine));
                Assert.Equal(granted[i] ? Scene.StreetVendingMachine : null, machine);
            }

            // Each granted request is followed by a refusal, and the request after that is granted
            // again.
            Assert.Equal(new[] { true, false, true, false }, granted);

            EnviroSkyMgr.instance.SetTime(1, 1, 23, 30, 0);
            // 23:30 lies outside opening hours and is refused, noon is granted.
            Assert.False(manager.TryUseVendingMachine(out _));
            EnviroSkyMgr.instance.SetTime(1, 1, 12, 0, 0);
            Assert.True(manager.TryUseVendingMachine(out _));

            for (int i = 0; i < 10; i++)
            {
                Scene.StreetVendingMachine.OnPurchase();
            }

            // Ten purchases empty the 10 in stock, so no machine is active and requests keep being
            // refused; money is 5000 + 10 × 5 = 5050.
            Assert.Equal(0, manager.GetActiveVendingMachines());
            Assert.False(manager.TryUseVendingMachine(out _));
            Assert.False(manager.TryUseVendingMachine(out _));
            Assert.Equal("$ 5050", Scene.MoneyText.text);
        }

        private sealed class Customer : IQueueElement
        {
            /// <summary>
            /// Counts the OnQueueUpdated calls this stub customer receives.
            /// </summary>
            public int Updates { get; private set; }

            public void OnQueueUpdated()
            {
                Updates++;
            }
        }
    }
}
