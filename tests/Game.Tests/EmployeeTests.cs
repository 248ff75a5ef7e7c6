/*
 * Tests the staff system through the office computer's employee page and the sky clock. A test
 * books a shift with Book or the shift buttons, then uses Clock to move the time to a few seconds
 * before a shift's hire, start or end. It then runs the scene with RunUntil until the workers
 * panel, read through Shown, reports the expected step. Payments are checked by reading Money
 * before and after these steps. The constructor runs before each test and fills every bay; the
 * gate operator test frees the first bay in _bays so that one car comes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.Employee.CleanerSystem;
using _Project.Scripts.Runtime.Employee.GaterSystem;
using _Project.Scripts.Runtime.Employee.GuardsSystem;
using _Project.Scripts.Runtime.Employee.Manager;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The staff: the employee screen on the office computer, and the shifts on the clock with the workers they
    /// bring. Every bay is taken and the vending machines are out of service, so that the money moves only with
    /// the shifts (the gate operator's test frees one bay for a car).
    /// </summary>
    public class EmployeeTests : OfficeSceneTest
    {
        /// <summary>
        /// The bays the constructor fills, kept so a test can free one of them.
        /// </summary>
        private readonly ParkingLot[] _bays;

        public EmployeeTests()
        {
            WalkOffBeforeTheIntroduction();
            var vending = ServiceLocator.Get<IVendingMachinesManager>();
            foreach (VendingMachine machine in Object.FindObjectsOfType<VendingMachine>())
            {
                vending.RemoveVendingMachine(machine);
            }

            // One vehicle is enough, since the same vehicle is given to every bay below.
            VehicleElement holder = Scene.VehicleFabric.SpawnRandomVehicle();
            holder.transform.position = new Vector3(0f, 0f, 100f);
            _bays = Object.FindObjectsOfType<ParkingLot>();
            foreach (ParkingLot bay in _bays)
            {
                bay.Occupy(holder);
            }
        }

        /// <summary>
        /// Always passes 1 as the first SetTime argument. For example, Clock(1, 8, 29, 55) sets day
        /// 1 at 08:29:55, five seconds before shift 1's hire time of 08:30.
        /// </summary>
        private static void Clock(int day, int hour, int minute, int second)
        {
            EnviroSkyMgr.instance.SetTime(1, day, hour, minute, second);
        }

        /// <summary>Books a role's shift on the computer screen (once or repeating) and closes the screen.</summary>
        private void Book(string role, int shift, string button)
        {
            OpenComputer();
            OpenPage("Employees");
            Scene.ShiftButton(role, shift, button).Click();
            Scene.Act("press Escape");
            Run(1f);
        }

        /// <summary>Lets the clock reach the first shift's hire time, and then its start, with the worker at its post.</summary>
        private void HireAndStartFirstShift(string worker, string working)
        {
            Clock(1, 8, 29, 55);
            // The worker walks in and then waits. The clock is moved to five seconds before 09:00
            // only once the worker is waiting, so the shift starts with the worker already in.
            RunUntil(() => Shown("workers") == worker + " #1 walking in", 10f);
            RunUntil(() => Shown("workers") == worker + " #1 waiting for the shift", 30f);
            Clock(1, 8, 59, 55);
            RunUntil(() => Shown("workers") == worker + " #1 " + working, 30f);
        }

        [Fact]
        public void EmployeeScreenShowsEachRolesShiftsLockedUntilItsLevelAndBooksOnceRepeatsOrCancels()
        {
            OpenComputer();
            OpenPage("Employees");
            // Each role has three eight-hour shifts, 09:00-17:00, 17:00-01:00 and 01:00-09:00, at
            // one price per role: $100 for the cleaner and $150 for the gate operator. The guard's
            // shifts stay hidden behind the level requirement.
            Assert.Equal("#1 09:00-17:00 $100 [hire] [repeat off], #2 17:00-01:00 $100 [hire] [repeat off], #3 01:00-09:00 $100 [hire] [repeat off]", Shown("staff Cleaner"));
            Assert.StartsWith("#1 09:00-17:00 $150 [hire] [repeat off]", Shown("staff Gate operator"));
            Assert.Equal("Reach Level 2", Shown("staff Guard"));

            Scene.ShiftButton("Cleaner", 1, "Employ/Hire").Click();
            // Hire books only that shift, and Cancel undoes it. Repeat switches between repeating
            // and not; the row shows "booked", "repeats" or the hire button.
            Assert.StartsWith("#1 09:00-17:00 $100 booked [cancel] [repeat off], #2 17:00-01:00 $100 [hire]", Shown("staff Cleaner"));
            Scene.ShiftButton("Cleaner", 1, "Booked/Cancel").Click();
            Assert.StartsWith("#1 09:00-17:00 $100 [hire] [repeat off], #2", Shown("staff Cleaner"));
            Scene.ShiftButton("Gate operator", 3, "Repeat").Click();
            Assert.EndsWith("#3 01:00-09:00 $150 repeats [repeat on]", Shown("staff Gate operator"));
            Scene.ShiftButton("Gate operator", 3, "Repeat").Click();
            Assert.EndsWith("#3 01:00-09:00 $150 [hire] [repeat off]", Shown("staff Gate operator"));

            // Placing a bench is enough here for the guard's shifts to be shown, at $200 each.
            Scene.Place("Bench", "ParkingArea/DecorZone");
            Run(0.5f);
            Assert.Equal("#1 09:00-17:00 $200 [hire] [repeat off], #2 17:00-01:00 $200 [hire] [repeat off], #3 01:00-09:00 $200 [hire] [repeat off]", Shown("staff Guard"));
        }

        [Fact]
        public void HiredCleanerComesInAtHireTimeCleansLitterFromStartAndWalksOutAtTheEnd()
        {
            Book("Cleaner", 1, "Employ/Hire");
            Clock(1, 8, 29, 55);
            // Money is read just before the hire time so the single $100 payment at hire can be
            // checked. It is checked again at the end to show that nothing more was paid.
            int before = Money;
            RunUntil(() => Shown("workers") != "none", 10f);
            Assert.StartsWith("day 1 08:30", Scene.Clock());
            Assert.Equal(before - 100, Money);
            Cleaner cleaner = Object.FindObjectOfType<Cleaner>();
            // A hired worker appears within half a unit of the staff door.
            Assert.True(Vector3.Distance(Scene.StaffDoor.position, cleaner.transform.position) < 0.5f);
            Assert.Equal("cleaner #1 walking in", Shown("workers"));
            RunUntil(() => Shown("workers") == "cleaner #1 waiting for the shift", 30f);
            Clock(1, 8, 59, 55);
            RunUntil(() => Shown("workers") == "cleaner #1 looking for trash", 10f);

            // Takes the first litter prefab from the trash manager's list, read through its field
            // name charactersTrash, and drops one copy at a fixed spot.
            var litterPrefab = ((List<Trash>)SceneTools.Get(Object.FindObjectOfType<GlobalTrashManager>(), "charactersTrash"))[0];
            var spot = new Vector3(-4f, 1f, 10f);
            Trash litter = Object.Instantiate(litterPrefab, spot, Quaternion.identity);
            var trash = ServiceLocator.Get<IGlobalTrashManager>();
            // Waits for the trash manager to count the dropped litter as one before watching the
            // cleaner.
            RunUntil(() => trash.GetSceneTrashCount() == 1, 2f);
            RunUntil(() => Shown("workers") == "cleaner #1 picking up trash", 3f);
            // !litter is Unity's destroyed-object check, so this waits until the litter object is
            // destroyed.
            RunUntil(() => !litter, 15f);
            Assert.Equal(0, trash.GetSceneTrashCount());
            // The cleaner ends within 1.5 units of where the litter lay, so it walked to it.
            Assert.True(Vector3.Distance(spot, cleaner.transform.position) < 1.5f);

            Clock(1, 16, 59, 55);
            RunUntil(() => Shown("workers") == "cleaner #1 walking out", 15f);
            // The GameObject is kept in a local so its destruction can be checked after the
            // cleaner walks out.
            GameObject worker = cleaner.gameObject;
            RunUntil(() => !worker, 30f);
            Assert.Equal("none", Shown("workers"));
            Assert.Equal(before - 100, Money);
        }

        [Fact]
        public void GateOperatorOpensTheManualGateForACarTakesItsFeeAndClosesIt()
        {
            // The exit gate is swapped for the manual fence gate, which the gate operator opens
            // and closes; the end of the test checks it is still there.
            Scene.SwitchExitGate("ManualFenceGate");
            Book("Gate operator", 1, "Employ/Hire");
            HireAndStartFirstShift("gate operator", "sitting");
            Gater gater = Object.FindObjectOfType<Gater>();
            Transform seat = GameObject.Find("Employees/Gate operator/Seat").transform;
            RunUntil(() => gater.transform.position == seat.position, 5f);

            // Freeing one bay lets one car in, so Scene.Cars[0] is that car.
            _bays[0].Release();
            RunUntil(() => Scene.Cars.Count == 1, 15f);
            ParkingElement car = Scene.Cars[0];
            RunUntil(() => car.CurrentState == ParkingElementState.MoveToExit, 150f);
            RunUntil(() => Shown("workers") == "gate operator #1 opening the gate", 1f);
            RunUntil(() => Scene.ExitGate.GetCurrentState() == FenceGateState.Opened, 10f);
            // Money is read after the gate opens and before the car pays, so any rise is the fee
            // taken by the operator.
            int before = Money;
            RunUntil(() => car.CurrentState == ParkingElementState.WaitForPaying, 30f);
            RunUntil(() => Money > before, 15f);
            // Car sounds are skipped, so the last other sound started must be the payment.
            Assert.Equal("pay", Scene.SoundsStarted.Last(x => !x.StartsWith("car_")));
            // The car's pay position is within a unit of the operator, who is still at its seat.
            Assert.True(Vector3.Distance(car.Vehicle.GetComponent<CarPayingWaitingState>().GetPayPosition.position, gater.transform.position) < 1f);
            RunUntil(() => car.CurrentState == ParkingElementState.MoveToPool, 5f);
            RunUntil(() => Shown("workers") == "gate operator #1 closing the gate", 15f);
            RunUntil(() => Scene.ExitGate.GetCurrentState() == FenceGateState.Closed, 15f);
            RunUntil(() => Shown("workers") == "gate operator #1 sitting", 10f);
            Assert.NotNull(GameObject.Find("ExitGate/GateSocket/ManualFenceGate(Clone)"));
        }

        [Fact]
        public void GuardPatrolsTheLastBoughtAreaAndChasesAVandalOffTheLot()
        {
            // The bench unlocks the guard's shifts, as in the employee screen test.
            Scene.Place("Bench", "ParkingArea/DecorZone");
            Book("Guard", 1, "Employ/Hire");
            HireAndStartFirstShift("guard", "patrolling");
            Guard guard = Object.FindObjectOfType<Guard>();
            Vector3[] line = { GameObject.Find("ParkingArea/PatrolStart").transform.position, GameObject.Find("ParkingArea/PatrolEnd").transform.position };
            // The guard patrols between the two ends of the bought area's patrol line, and
            // reaching either end counts.
            RunUntil(() => line.Any(x => Vector3.Distance(guard.transform.position, x) < 0.5f), 20f);

            SpawnOnly(Scene.VandalPrefab);
            RunUntil(() => Shown("workers") == "guard #1 chasing", 60f);
            VandalEnemy vandal = Object.FindObjectOfType<VandalEnemy>();
            RunUntil(() => Shown("enemy") == "vandal running away", 10f);
            // As the vandal runs away, the guard is within 1.5 units of it and it has left the
            // parking lot.
            Assert.True(Vector3.Distance(guard.transform.position, vandal.transform.position) < 1.5f);
            Assert.False(vandal.IsAtParking);
            RunUntil(() => Shown("workers") == "guard #1 patrolling", 1f);
            RunUntil(() => Shown("enemy") == "none", 30f);
            // The chased vandal leaves no graffiti.
            Assert.Equal("none", Shown("graffiti"));

            // Buying area 1 moves the patrol there: the guard reaches one end of the new line and
            // then the other.
            Scene.ParkingUpgrades.PurchaseParkingArea(1);
            line = new[] { GameObject.Find("ParkingArea (1)/PatrolStart").transform.position, GameObject.Find("ParkingArea (1)/PatrolEnd").transform.position };
            RunUntil(() => line.Any(x => Vector3.Distance(guard.transform.position, x) < 0.5f), 40f);
            // other is the end the guard is not at, so the next wait checks that it walks the
            // whole line.
            Vector3 other = line.First(x => Vector3.Distance(guard.transform.position, x) > 0.5f);
            RunUntil(() => Vector3.Distance(guard.transform.position, other) < 0.5f, 20f);

            Clock(1, 16, 59, 55);
            RunUntil(() => Shown("workers") == "guard #1 walking out", 10f);
            GameObject worker = guard.gameObject;
            RunUntil(() => !worker, 40f);
            Assert.Equal("none", Shown("workers"));
        }

        [Fact]
        public void AOnceBookedShiftSavedWhileItsWorkerWalksInComesBackWithItsWorkerAfterTheRestart()
        {
            Book("Cleaner", 1, "Employ/Hire");
            Clock(1, 8, 29, 55);
            RunUntil(() => Shown("workers") == "cleaner #1 walking in", 10f);
            int paid = Money;
            // A once-booked shift already paid survives a save and restart with its worker still
            // walking in, and is not charged again.
            QuitAndStartAgain();
            Run(0.5f);
            Assert.Equal("cleaner #1 walking in", Shown("workers"));
            Assert.Equal(paid, Money);
            Clock(1, 8, 59, 55);
            RunUntil(() => Shown("workers") == "cleaner #1 looking for trash", 40f);
        }

        [Fact]
        public void AShiftIsHiredOnlyFromItsHireTimeUntilItsStartAndOnlyWhileBooked()
        {
            Run(0.1f);
            // The first role's shifts start at 09:00, 17:00 and 01:00, and a hire is expected only
            // in the half hour before a start. For shift 0, 08:29 is too early, 08:30 and 08:59
            // hire, and 09:00 is too late. Shift 2 hires at 00:45 but not at 00:29 or 01:00.
            List<WorkShiftData> shifts = Scene.Employees.EmployeesData[0].WorkShifts;
            var cases = new (int shift, int hour, int minute, bool hired)[]
            {
                (0, 8, 29, false), (0, 8, 30, true), (0, 8, 59, true), (0, 9, 0, false), (0, 20, 0, false),
                (1, 16, 30, true), (1, 17, 0, false), (2, 0, 29, false), (2, 0, 45, true), (2, 1, 0, false)
            };
            foreach (var (shift, hour, minute, hired) in cases)
            {
                Clock(1, hour, minute, 0);
                // With nothing booked no time allows a hire. The shift is then booked once and
                // checked, cancelled, and booked by repeat instead, which must give the same
                // answer. The second toggle turns repeat off again for the next case.
                Assert.False(shifts[shift].CanStartHire());
                shifts[shift].ActivateOnceEmployed();
                // The case's shift and time are part of the compared tuple, so a failure shows
                // which case it was.
                Assert.Equal((shift, hour, minute, hired), (shift, hour, minute, shifts[shift].CanStartHire()));
                shifts[shift].CancelOnceEmployed();
                shifts[shift].ToggleAutoWork();
                Assert.Equal((shift, hour, minute, hired), (shift, hour, minute, shifts[shift].CanStartHire()));
                shifts[shift].ToggleAutoWork();
            }
        }

        [Fact]
        public void ARepeatingShiftPaysItsPriceAtEachHireAndNothingAtItsStartOrEnd()
        {
            Book("Cleaner", 1, "Repeat");
            int start = Money;
            foreach (int day in new[] { 1, 2 })
            {
                Clock(day, 8, 29, 55);
                RunUntil(() => Shown("workers") == "cleaner #1 walking in", 10f);
                // A repeating shift costs $100 at each day's hire, so after day 2 the balance is
                // the start minus 200.
                Assert.Equal(start - 100 * day, Money);
                Clock(day, 8, 59, 55);
                RunUntil(() => Shown("workers") == "cleaner #1 looking for trash", 40f);
                Clock(day, 16, 59, 55);
                RunUntil(() => Shown("workers") == "none", 40f);
                // Nothing more has been paid by the time the worker has left.
                Assert.Equal(start - 100 * day, Money);
            }

            OpenComputer();
            OpenPage("Employees");
            // The repeat booking is still on after two days.
            Assert.StartsWith("#1 09:00-17:00 $100 repeats [repeat on]", Shown("staff Cleaner"));
        }

        [Fact]
        public void WithoutThePriceNoWorkerComesANotificationShowsAndBothBookingsAreCancelled()
        {
            OpenComputer();
            OpenPage("Employees");
            Scene.ShiftButton("Cleaner", 1, "Employ/Hire").Click();
            Scene.ShiftButton("Cleaner", 1, "Repeat").Click();
            Assert.StartsWith("#1 09:00-17:00 $100 repeats [repeat on]", Shown("staff Cleaner"));
            // Leaves $99, one dollar short of the cleaner's $100 price.
            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(Money - 99);

            Clock(1, 8, 29, 55);
            RunUntil(() => GameScene.Shown(Scene.NotificationsPanel).Contains("Cleaner paying required"), 10f);
            Assert.Equal(99, Money);
            // The failed payment takes no money and clears both the once booking and the repeat.
            Assert.StartsWith("#1 09:00-17:00 $100 [hire] [repeat off]", Shown("staff Cleaner"));
            Run(2f);
            // Two seconds later still no cleaner has been made.
            Assert.Equal("none", Shown("workers"));
            Assert.Null(Object.FindObjectOfType<Cleaner>());
        }
    }
}
