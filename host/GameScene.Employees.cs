using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.Employee.CleanerSystem;
using _Project.Scripts.Runtime.Employee.CleanerSystem.States;
using _Project.Scripts.Runtime.Employee.GaterSystem;
using _Project.Scripts.Runtime.Employee.GaterSystem.States;
using _Project.Scripts.Runtime.Employee.GuardsSystem;
using _Project.Scripts.Runtime.Employee.GuardsSystem.States;
using _Project.Scripts.Runtime.Employee.Manager;
using _Project.Scripts.Runtime.Employee.Manager.GUI;
using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The staff: the employees manager with the cleaner, the gate operator and the guard, each with its three
    /// shifts and the manager that brings its workers in from the staff door; the worker prefabs (a navmesh walker
    /// with its states); the employee screen on the office computer, a tab beside the parking tab and the shop,
    /// with a tab per role and a row per shift. The guard patrols the last bought area along the open points,
    /// joined here to the upgrades manager.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>Name, reputation level needed and price of a shift of each role.</summary>
        public static readonly (string name, int level, int price)[] StaffRoles = { ("Cleaner", 1, 100), ("Gate operator", 1, 150), ("Guard", 2, 200) };

        /// <summary>Hire, start and end time of each role's three shifts.</summary>
        public static readonly (TimeData hire, TimeData start, TimeData end)[] StaffShifts =
        {
            (new TimeData(8, 30), new TimeData(9, 0), new TimeData(17, 0)),
            (new TimeData(16, 30), new TimeData(17, 0), new TimeData(1, 0)),
            (new TimeData(0, 30), new TimeData(1, 0), new TimeData(9, 0))
        };

        private static readonly Dictionary<System.Type, string> WorkerActivities = new Dictionary<System.Type, string>
        {
            { typeof(WorkerWaitStartWorkingState), "waiting for the shift" }, { typeof(WorkerIdleState), "idle" },
            { typeof(WaitForTrashCleanerState), "looking for trash" }, { typeof(MoveToTrashCleanerState), "picking up trash" },
            { typeof(GaterPauseState), "sitting" }, { typeof(GaterOpenGateState), "opening the gate" },
            { typeof(GaterCollectMoneyState), "taking fees" }, { typeof(GaterCloseGateState), "closing the gate" },
            { typeof(GuardPatrolState), "patrolling" }, { typeof(GuardDefeatState), "chasing" }
        };

        private Transform _staffPrefabs;
        private Transform _employeeTabs;

        public EmployeesManager Employees { get; private set; }

        public Transform StaffDoor { get; private set; }

        private void BuildEmployees()
        {
            GameObject prefabs = NewObject("StaffPrefabs");
            prefabs.SetActive(false);
            _staffPrefabs = prefabs.transform;
            JoinPatrolPoints();

            GameObject root = NewObject("Employees");
            Employees = root.AddComponent<EmployeesManager>();
            StaffDoor = Point(root.transform, "StaffDoor", new Vector3(-10f, 0f, -6f));
            var data = new List<EmployeeData>();
            for (int role = 0; role < StaffRoles.Length; role++)
            {
                var (name, level, price) = StaffRoles[role];
                GameObject roleObject = NewObject(name, root.transform);
                var employee = roleObject.AddComponent<EmployeeData>();
                Set(employee, "Id", role);
                Set(employee, "Name", name);
                Set(employee, "RequiredLevel", level);
                Set(employee, "_notification", NewNotificationSender(name + " paying required"));
                for (int id = 0; id < StaffShifts.Length; id++)
                {
                    var shift = new WorkShiftData();
                    Set(shift, "ID", id);
                    Set(shift, "HireTime", StaffShifts[id].hire);
                    Set(shift, "StartTime", StaffShifts[id].start);
                    Set(shift, "EndTime", StaffShifts[id].end);
                    Set(shift, "Price", price);
                    employee.WorkShifts.Add(shift);
                }

                data.Add(employee);
            }

            Set(Employees, "EmployeesData", data);
            Transform cleaners = GameObject.Find("Employees/Cleaner").transform;
            var cleanerManager = cleaners.gameObject.AddComponent<CleanerManager>();
            Set(cleanerManager, "_cleanerPrefab", WorkerPrefab("Cleaner", typeof(WaitForTrashCleanerState), typeof(MoveToTrashCleanerState)).AddComponent<Cleaner>());
            Set(cleanerManager, "_hirePosition", StaffDoor);
            Set(cleanerManager, "_startWorkPosition", Point(cleaners, "Post", new Vector3(-6f, 0f, 4f)));

            Transform gaters = GameObject.Find("Employees/Gate operator").transform;
            var gatersManager = gaters.gameObject.AddComponent<GatersManager>();
            Set(gatersManager, "_gaterPrefab", WorkerPrefab("GateOperator", typeof(GaterPauseState), typeof(GaterOpenGateState), typeof(GaterCollectMoneyState), typeof(GaterCloseGateState)).AddComponent<Gater>());
            Set(gatersManager, "_hirePosition", StaffDoor);
            Set(gatersManager, "_startWorkPosition", Point(gaters, "Post", new Vector3(31f, 0f, -15f)));
            Transform seat = Point(gaters, "Seat", new Vector3(32f, 0f, -12f));
            seat.rotation = Quaternion.LookRotation(Vector3.left);
            Set(gatersManager, "_pausePosition", seat);

            Transform guards = GameObject.Find("Employees/Guard").transform;
            var guardsManager = guards.gameObject.AddComponent<GuardsManager>();
            Set(guardsManager, "_guardPrefab", GuardPrefab());
            Set(guardsManager, "_hirePosition", StaffDoor);
            Set(guardsManager, "_startWorkPosition", Point(guards, "Post", new Vector3(-20f, 0f, 0f)));

            BuildEmployeeScreen(ComputerScreen.transform);
        }

        /// <summary>
        /// The open points hold the patrol line of each area, along its bays toward the first graffiti spot, out of
        /// sight of the fence line's far side but in sight of a vandal walking through a gap to spray, and read the
        /// last bought area from the upgrades manager.
        /// </summary>
        private void JoinPatrolPoints()
        {
            var open = Object.FindObjectOfType<ParkingOpenPoints>();
            Set(open, "_upgradesManager", ParkingUpgrades);
            for (int id = 0; id < AreaCount; id++)
            {
                Transform area = GameObject.Find(id == 0 ? "ParkingArea" : "ParkingArea (" + id + ")").transform;
                AddTo(open, "_parkingPoints", new ParkingPoint
                {
                    StartPoint = Point(area, "PatrolStart", area.position + new Vector3(-15f, 0f, 8f)),
                    EndPoint = Point(area, "PatrolEnd", area.position + new Vector3(1f, 0f, 8f))
                });
            }
        }

        private static Transform Point(Transform parent, string name, Vector3 position)
        {
            Transform point = NewObject(name, parent).transform;
            point.position = position;
            return point;
        }

        /// <summary>A worker: walks on the navmesh, with the states every worker has and those of its role.</summary>
        private GameObject WorkerPrefab(string name, params System.Type[] states)
        {
            GameObject worker = NewObject(name, _staffPrefabs);
            worker.AddComponent<NavMeshAgent>().speed = 3.5f;
            worker.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(name,
                new AnimationClip("PressButton", 1f), new AnimationClip("CollectMoney", 1f), new AnimationClip("PickUpTrash", 1f));
            worker.AddComponent<BaseStateMachine>();
            worker.AddComponent<WorkerNavigationState>();
            worker.AddComponent<WorkerIdleState>();
            worker.AddComponent<WorkerWaitStartWorkingState>();
            foreach (System.Type state in states)
            {
                worker.AddComponent(state);
            }

            return worker;
        }

        /// <summary>A guard, with the trigger around it that sees an enemy on the lot (off until it patrols).</summary>
        private Guard GuardPrefab()
        {
            GameObject worker = WorkerPrefab("Guard", typeof(GuardPatrolState), typeof(GuardDefeatState));
            GameObject sight = NewObject("Recognition", worker.transform);
            var sphere = sight.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 6f;
            sight.AddComponent<Rigidbody>().isKinematic = true;
            var trigger = sight.AddComponent<GuardRecognitionTrigger>();
            sight.SetActive(false);
            return Set(worker.AddComponent<Guard>(), "_recognitionTrigger", trigger);
        }

        /// <summary>The employee tab of the computer screen, with its role tab and shift row prefabs.</summary>
        private void BuildEmployeeScreen(Transform screen)
        {
            GameObject tab = NewObject("Employees", screen);
            _employeeTabs = NewObject("Tabs", tab.transform).transform;
            var ui = tab.AddComponent<EmployeeUI>();
            Set(ui, "employeeTabUIPrefab", RoleTabPrefab());
            Set(ui, "employeeTabUiParent", _employeeTabs);
        }

        private EmployeeTabUI RoleTabPrefab()
        {
            GameObject tab = NewObject("EmployeeTab", _staffPrefabs);
            var ui = tab.AddComponent<EmployeeTabUI>();
            Set(ui, "employeeName", NewObject("Name", tab.transform).AddComponent<TextMeshProUGUI>());
            GameObject locked = NewObject("Locked", tab.transform);
            Set(ui, "lockedView", locked.AddComponent<View>());
            Set(ui, "lockedText", NewObject("Level", locked.transform).AddComponent<TextMeshProUGUI>());
            GameObject unlocked = NewObject("Unlocked", tab.transform);
            Set(ui, "unlockedView", unlocked.AddComponent<View>());
            Set(ui, "shiftUiParent", NewObject("Shifts", unlocked.transform).transform);
            Set(ui, "shiftUiPrefab", ShiftRowPrefab());
            return ui;
        }

        /// <summary>A shift's row: its number, hours and price; on shift, repeating, the hire or cancel button; the repeat toggle.</summary>
        private ShiftUI ShiftRowPrefab()
        {
            GameObject row = NewObject("Shift", _staffPrefabs);
            var ui = row.AddComponent<ShiftUI>();
            foreach (var (field, name) in new[] { ("shiftId", "Id"), ("shiftTimeFrom", "From"), ("shiftTimeTo", "To"), ("shiftPrice", "Price") })
            {
                Set(ui, field, NewObject(name, row.transform).AddComponent<TextMeshProUGUI>());
            }

            Set(ui, "activeShiftView", NewObject("OnShift", row.transform).AddComponent<View>());
            Set(ui, "autoActiveView", NewObject("Repeats", row.transform).AddComponent<View>());
            GameObject employ = NewObject("Employ", row.transform);
            Set(ui, "employButtonView", employ.AddComponent<View>());
            NewObject("Hire", employ.transform).AddComponent<Button>().onClick.AddPersistentCall(ui, nameof(ShiftUI._ActivateOnceEmployed));
            GameObject booked = NewObject("Booked", row.transform);
            Set(ui, "cancelEmplyButtonView", booked.AddComponent<View>());
            NewObject("Cancel", booked.transform).AddComponent<Button>().onClick.AddPersistentCall(ui, nameof(ShiftUI._CancelOnceEmployed));
            GameObject repeat = NewObject("Repeat", row.transform);
            repeat.AddComponent<Button>().onClick.AddPersistentCall(ui, nameof(ShiftUI._ToggleAutoWorking));
            Set(ui, "enabledAutoButtonView", NewObject("On", repeat.transform).AddComponent<View>());
            Set(ui, "disabledAutoButtonView", NewObject("Off", repeat.transform).AddComponent<View>());
            return ui;
        }

        /// <summary>
        /// A button of a shift's row on the employee screen: "Employ/Hire", "Booked/Cancel" or "Repeat" of the
        /// role's shift (numbered from 1). The rows are the game's clones, so their paths repeat from tab to tab.
        /// </summary>
        public Button ShiftButton(string role, int shift, string button)
        {
            EmployeeTabUI tab = _employeeTabs.GetComponentsInChildren<EmployeeTabUI>().First(x => x.transform.Find("Name").GetComponent<TextMeshProUGUI>().text == role);
            return tab.transform.Find("Unlocked/Shifts").GetChild(shift - 1).Find(button).GetComponent<Button>();
        }

        /// <summary>The employee screen's roles (locked, or each shift's row) while the computer is open, and the workers on duty.</summary>
        private IEnumerable<KeyValuePair<string, string>> EmployeeLines()
        {
            if (ComputerScreen.transform.Find("Employees").gameObject.activeInHierarchy)
            {
                foreach (EmployeeTabUI tab in _employeeTabs.GetComponentsInChildren<EmployeeTabUI>())
                {
                    Transform locked = tab.transform.Find("Locked");
                    string rows = locked.gameObject.activeSelf
                        ? locked.Find("Level").GetComponent<TextMeshProUGUI>().text
                        : string.Join(", ", tab.transform.Find("Unlocked/Shifts").GetComponentsInChildren<ShiftUI>().Select(ShiftRowLine));
                    yield return Line("staff " + tab.transform.Find("Name").GetComponent<TextMeshProUGUI>().text, rows);
                }
            }

            yield return Line("workers", WorkersLine());
        }

        private static string ShiftRowLine(ShiftUI row)
        {
            string Text(string child) => row.transform.Find(child).GetComponent<TextMeshProUGUI>().text;
            bool Shows(string child) => row.transform.Find(child).gameObject.activeSelf;
            string state = Shows("OnShift") ? "on shift" : Shows("Repeats") ? "repeats" : Shows("Booked") ? "booked [cancel]" : "[hire]";
            return "#" + Text("Id") + " " + Text("From") + "-" + Text("To") + " " + Text("Price") + " " + state + (Shows("Repeat/On") ? " [repeat on]" : " [repeat off]");
        }

        /// <summary>Each role's workers by shift, with what each is doing.</summary>
        private string WorkersLine()
        {
            var workers = new List<string>();
            foreach (EmployeeData employee in Employees.EmployeesData)
            {
                Component manager = (Component)employee.GetComponent<IWorkerManager>();
                foreach (DictionaryEntry entry in (IDictionary)Get(manager, "_activeWorkers"))
                {
                    var shift = (WorkShiftData)entry.Key;
                    var worker = (Component)entry.Value;
                    if (!worker)
                    {
                        continue;
                    }

                    System.Type state = worker.GetComponent<BaseStateMachine>().GetCurrentStateType();
                    string activity = state == typeof(WorkerNavigationState)
                        ? shift.IsHiring || shift.IsWorking ? "walking in" : "walking out"
                        : state != null && WorkerActivities.TryGetValue(state, out string text) ? text : "standing";
                    workers.Add(employee.Name.ToLowerInvariant() + " #" + (shift.ID + 1) + " " + activity);
                }
            }

            return workers.Count == 0 ? "none" : string.Join(", ", workers);
        }
    }
}
