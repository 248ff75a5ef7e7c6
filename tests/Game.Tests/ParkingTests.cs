/*
 * Runs cars through the parking loop in a live scene: a car spawns into a free bay, parks, its
 * driver walks off and back, the fee is paid at the exit gate and the car drives away. The
 * constructor takes the vending machines out of service, so money changes come only from fees and
 * damage. LeaveOneBayFree fills every other bay with one holder vehicle, so cars come into a known
 * bay one at a time. Tests step game time with Run or RunUntil and check car states, gate states,
 * money and the screen's lines. The gate tests use either the automatic gate or one switched to
 * the manual gate, and one test restores a parked car after a restart.
 */
using System;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using _Project.Scripts.Runtime.World;
using Host;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ParkingTests : SceneTest
    {
        /// <summary>
        /// These tests follow the parking fee alone, so the street's vending machine, where drivers and walk-in
        /// customers spend money too, is taken out of service.
        /// </summary>
        public ParkingTests()
        {
            TakeVendingOutOfService();
        }

        private static void TakeVendingOutOfService()
        {
            var vending = ServiceLocator.Get<IVendingMachinesManager>();
            // Only the machines present at the time of the call are removed; a restarted scene
            // needs another call, as the restore test makes.
            foreach (VendingMachine machine in UnityEngine.Object.FindObjectsOfType<VendingMachine>())
            {
                vending.RemoveVendingMachine(machine);
            }
        }

        /// <summary>Takes every bay but the one at the given socket, so that one car at a time comes.</summary>
        private void LeaveOneBayFree(int socket)
        {
            // A single holder vehicle fills every other bay; it is moved out to z = 100 so that it
            // sits away from the lot.
            VehicleElement holder = Scene.VehicleFabric.SpawnRandomVehicle();
            holder.transform.position = new Vector3(0f, 0f, 100f);
            // Bays are matched by Index, so the socket argument is a bay index and not a socket
            // name.
            foreach (ParkingLot bay in UnityEngine.Object.FindObjectsOfType<ParkingLot>().Where(x => x.Index != socket))
            {
                bay.Occupy(holder);
            }
        }

        [Fact]
        public void CarParksInAFreeBayAndPaysItsStayAtTheGateThenDrivesOff()
        {
            // With no bay filled by the test, the first car appears within 2 seconds.
            RunUntil(() => Scene.Cars.Count == 1, 2f);
            ParkingElement car = Scene.Cars[0];
            ParkingLot bay = car.Lot;
            Assert.Same(car.Vehicle, bay.ParkedVehicle);
            Assert.Equal("1 arriving | gate automatic closed", Scene.Screen().First(x => x.Key == "parking").Value);

            RunUntil(() => car.CurrentState == ParkingElementState.ParkWaiting, 60f);
            Vector3 parked = car.Vehicle.transform.position;
            // The parked position is flattened to y = 0 before it is compared with the bay's park
            // point, and the car must face within 15 degrees of Vector3.back.
            Assert.InRange(Vector3.Distance(new Vector3(parked.x, 0f, parked.z), bay.GetParkPosition().position), 0f, 1f);
            Assert.InRange(Vector3.Angle(car.Vehicle.transform.forward, Vector3.back), 0f, 15f);
            Assert.True(car.Character.gameObject.activeSelf);
            // The driver's object hides once it has walked off; the test then checks that it
            // stopped within 1 unit of a wander point and that the garbage row is shown.
            RunUntil(() => !car.Character.gameObject.activeSelf, 15f);
            Assert.Contains(Scene.WanderPoints, x => Vector3.Distance(x.position, car.Character.transform.position) <= 1f);
            Assert.True(Scene.GarbageRow.IsActive);

            int before = Money;
            RunUntil(() => car.CurrentState == ParkingElementState.MoveToPool, 90f);
            // The fee must be at least the bay rate times the shortest stay, truncated to an int;
            // more is allowed because the stay can run longer.
            Assert.True(Money >= before + (int)(bay.GetCostPerHour() * GameScene.ShortestStayHours));
            Assert.Equal("$ " + Money, Scene.MoneyText.text);
            Assert.Contains("pay", Scene.SoundsStarted);
            Assert.NotSame(car.Vehicle, bay.ParkedVehicle);

            // The GameObject is kept because Unity's overloaded bool turns false once it is
            // destroyed, and that is what the next wait checks.
            GameObject vehicle = car.Vehicle.gameObject;
            RunUntil(() => !vehicle, 30f);
            Assert.DoesNotContain(car, Scene.Cars);
        }

        [Fact]
        public void PlayerOpensTheManualGateTakesTheFeeAndClosesItOnceTheQueueIsEmpty()
        {
            // With the manual gate, the car waits at the gate until the player opens it and takes
            // the fee.
            Scene.SwitchExitGate("ManualFenceGate");
            LeaveOneBayFree(2);
            RunUntil(() => Scene.Cars.Count == 1, 2f);
            ParkingElement car = Scene.Cars[0];
            RunUntil(() => car.CurrentState == ParkingElementState.WaitForPaying, 150f);
            // Three more seconds show that the car does not leave on its own while the gate stays
            // closed.
            Run(3f);
            Assert.Equal(ParkingElementState.WaitForPaying, car.CurrentState);
            Assert.Contains("Cars are waiting at the exit gate", GameScene.Shown(Scene.NotificationsPanel));
            Assert.Equal(FenceGateState.Closed, Scene.ExitGate.GetCurrentState());
            var prompt = car.Vehicle.GetComponentInChildren<RoadPayingInteractable>();
            Assert.StartsWith("Pickup For Parking ", prompt.GetInteractionData(InteractionType.Interact).Title);

            // Opening the gate does not release the car: it stays in WaitForPaying until it is
            // paid.
            Scene.Act("interact ExitGate/GateSocket/ManualFenceGate(Clone)");
            Run(3f);
            Assert.Equal(FenceGateState.Opened, Scene.ExitGate.GetCurrentState());
            Assert.Equal(ParkingElementState.WaitForPaying, car.CurrentState);

            int before = Money;
            Scene.Act("interact PayingInteractable");
            Assert.True(Money > before);
            // Engine sounds start with car_, so they are skipped to find the last other sound.
            Assert.Equal("pay", Scene.SoundsStarted.Last(x => !x.StartsWith("car_")));
            Assert.False(prompt.gameObject.activeSelf);

            // A second interaction releases the car; the gate stays Opened until the car passes,
            // then closes while the car is less than 5 units beyond the exit point's z.
            Scene.Act("interact ExitGate/GateSocket/ManualFenceGate(Clone)");
            Run(0.5f);
            Assert.Equal(ParkingElementState.MoveToPool, car.CurrentState);
            Assert.Equal(FenceGateState.Opened, Scene.ExitGate.GetCurrentState());
            RunUntil(() => Scene.ExitGate.GetCurrentState() == FenceGateState.Closed, 10f);
            Assert.True(car.Vehicle.transform.position.z < Scene.GateExitPoint.position.z + 5f);
        }

        [Fact]
        public void UnattendedClosedManualGateBreaksTheCarDrivesThroughUnpaidAndAHalfIsPickedUp()
        {
            Scene.SwitchExitGate("ManualFenceGate");
            LeaveOneBayFree(2);
            RunUntil(() => Scene.Cars.Count == 1, 2f);
            ParkingElement car = Scene.Cars[0];
            RunUntil(() => car.CurrentState == ParkingElementState.WaitForPaying, 150f);
            int before = Money;

            // The gate breaks between 19 and 20.5 seconds after the car starts waiting, and the
            // car then leaves.
            Run(19f);
            Assert.Equal(ParkingElementState.WaitForPaying, car.CurrentState);
            Run(1.5f);
            Assert.Equal(ParkingElementState.MoveToPool, car.CurrentState);
            Assert.Contains("The exit gate is broken", GameScene.Shown(Scene.NotificationsPanel));
            Assert.Null(GameObject.Find("ExitGate/GateSocket/ManualFenceGate(Clone)"));
            Assert.NotNull(GameObject.Find("BrokenFenceGate(Clone)"));
            // The car drives off without paying, so the balance is unchanged.
            Assert.Equal(before, Money);
            Run(0.5f);
            // Half1 is a piece of the broken gate, and once collected it is carried as trash.
            Scene.Act("collect Half1");
            Assert.Equal("Trash, 0 carriable", Shown("carrying"));
        }

        [Fact]
        public void DamagedCarsDriverWaitsUntilThePlayerPaysForTheDamage()
        {
            LeaveOneBayFree(3);
            RunUntil(() => Scene.Cars.Count == 1, 2f);
            ParkingElement car = Scene.Cars[0];
            RunUntil(() => car.CurrentState == ParkingElementState.ParkWaiting, 60f);

            car.Vehicle.ToggleAlarm(true);
            // A damage entry with a negative cost is what the driver then asks to be paid; the
            // door damage also deactivates the door.
            car.Vehicle.Damage(car.Vehicle.transform.position, new CarDamageData { Type = CarDamageType.DoorDamage, Cost = -150 });
            Assert.Contains("car_alarm", Scene.SoundsStarted);
            Assert.False(car.Vehicle.VehicleDoor.IsActive);

            var claim = car.Character.GetComponentInChildren<CharacterLoanWaiting>(true);
            // The driver asks only once the claim's interaction is enabled; ten more seconds show
            // that the car holds in WaitCharacter until it is paid.
            RunUntil(() => !claim.InteractionDisabled, 60f);
            Run(10f);
            Assert.Equal(ParkingElementState.WaitCharacter, car.CurrentState);
            Assert.Equal("Pay For Damage -150$", claim.GetInteractionData(InteractionType.Interact).Title);
            Assert.True(Scene.DamageRow.IsActive);
            Assert.Contains("damage -10", Scene.Shows("reputation"));
            Assert.Contains("1 asking to be paid for damage", Scene.Screen().First(x => x.Key == "parking").Value);

            int before = Money;
            // The interaction path is the driver's parent name followed by the claim object's
            // name.
            string driver = claim.transform.parent.name + "/" + claim.name;
            Scene.Act("interact " + driver);
            // Paying takes 150 and hides the damage row, and a second interaction takes nothing
            // more.
            Assert.Equal(before - 150, Money);
            Assert.Contains("Vehicle wrecked (-150$)", GameScene.Shown(Scene.NotificationsPanel));
            Assert.False(Scene.DamageRow.IsActive);
            Scene.Act("interact " + driver);
            Assert.Equal(before - 150, Money);

            // The balance is still before − 150 once this car leaves, so no fee is added for its
            // stay.
            RunUntil(() => car.CurrentState == ParkingElementState.MoveToPool, 60f);
            Assert.Equal(before - 150, Money);
        }

        [Fact]
        public void ParkedCarIsBackInItsBayAfterQuittingAndItsDriverComesBackForIt()
        {
            LeaveOneBayFree(1);
            RunUntil(() => Scene.Cars.Count == 1, 2f);
            ParkingElement car = Scene.Cars[0];
            RunUntil(() => car.CurrentState == ParkingElementState.ParkWaiting, 60f);
            Run(2f);
            Vector3 parked = car.Vehicle.transform.position;

            // Quitting reloads the scene, so the vending removal and the bay filling are redone
            // for the new objects.
            QuitAndStartAgain();
            TakeVendingOutOfService();
            LeaveOneBayFree(1);
            // Just over a second lets the saved car come back into bay 1 at exactly its saved
            // position, with its driver still away.
            Run(1.1f);
            ParkingElement restored = Scene.Cars.Single(x => x.CurrentState == ParkingElementState.ParkWaiting);
            Assert.Equal(1, restored.Lot.Index);
            Assert.Same(restored.Vehicle, restored.Lot.ParkedVehicle);
            Assert.Equal(parked, restored.Vehicle.transform.position);
            Assert.False(restored.Character.gameObject.activeSelf);

            int before = Money;
            RunUntil(() => restored.CurrentState == ParkingElementState.MoveToPool, 90f);
            Assert.True(Money >= before + (int)(restored.Lot.GetCostPerHour() * GameScene.ShortestStayHours));
        }

        [Fact]
        public void FeeIsTheBaysHourlyRateTimesTheHoursTruncated()
        {
            Run(0.1f);
            ParkingLot bay = GameObject.Find("ParkingArea/Ground/LotSocket1/ParkingLot(Clone)").GetComponent<ParkingLot>();
            // This bay's rate is 12 per hour before any upgrade.
            Assert.Equal(12f, bay.GetCostPerHour());
            VehicleElement vehicle = Scene.VehicleFabric.SpawnRandomVehicle();
            vehicle.Setup(0, bay);
            int before = Money;
            // 1.99 hours at 12 per hour is 23.88, which reaches the balance truncated to 23.
            vehicle.StartPayingWaiting(1.99f, 0f, null);
            Run(0.1f);
            Assert.Equal(before + 23, Money);
        }

        [Fact]
        public void AutomaticGateOpensForAQueuedCarAndClosesWhenTheQueueEmpties()
        {
            Run(0.1f);
            // A minimal gate user placed 12 units beyond the exit point on z.
            var car = new Queued(Scene.GateExitPoint.position + new Vector3(0f, 0f, 12f));
            // The first TryPass fails and starts opening the gate, which reads Open until it is
            // Opened and lets the user pass.
            Assert.False(Scene.ExitGate.TryPass(car));
            Run(0.1f);
            Assert.Equal(FenceGateState.Open, Scene.ExitGate.GetCurrentState());
            RunUntil(() => Scene.ExitGate.TryPass(car), 5f);
            Assert.Equal(FenceGateState.Opened, Scene.ExitGate.GetCurrentState());

            // The gate stays Opened while the user stays at 12; moving it to 4 units sets the gate
            // to Close and then Closed.
            Run(2f);
            Assert.Equal(FenceGateState.Opened, Scene.ExitGate.GetCurrentState());
            car.VehiclePosition = Scene.GateExitPoint.position + new Vector3(0f, 0f, 4f);
            Run(0.1f);
            Assert.Equal(FenceGateState.Close, Scene.ExitGate.GetCurrentState());
            RunUntil(() => Scene.ExitGate.GetCurrentState() == FenceGateState.Closed, 5f);
        }

        [Fact]
        public void FullLotSpawnsNoCarUntilABayIsFree()
        {
            Run(0.1f);
            VehicleElement holder = Scene.VehicleFabric.SpawnRandomVehicle();
            ParkingLot[] bays = UnityEngine.Object.FindObjectsOfType<ParkingLot>();
            // The scene holds three bays, and the one holder occupies them all.
            Assert.Equal(3, bays.Length);
            foreach (ParkingLot bay in bays)
            {
                bay.Occupy(holder);
            }

            // Thirty seconds without a free bay spawn no car, and the holder stays the only
            // VehicleElement.
            Run(30f);
            Assert.Empty(Scene.Cars);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<VehicleElement>());

            bays[1].Release();
            // Once a bay is free, a car comes within one spawn interval of 60 / CarsPerMinute
            // seconds plus one second, and it takes that bay.
            RunUntil(() => Scene.Cars.Count == 1, 60f / GameScene.CarsPerMinute + 1f);
            Assert.Same(bays[1], Scene.Cars[0].Lot);
        }

        /// <summary>
        /// Gate user with a settable position that never becomes ready to pay and has no pay
        /// position, so the tests drive the gate by its position alone.
        /// </summary>
        private sealed class Queued : IGateVehicleUser
        {
            public Queued(Vector3 position)
            {
                VehiclePosition = position;
            }

            public Vector3 VehiclePosition { get; set; }

            public Transform GetPayPosition => null;

            public bool ReadyToPay() => false;

            public void GetMoney()
            {
            }
        }
    }
}
