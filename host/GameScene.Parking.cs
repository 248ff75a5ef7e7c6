using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.VendingMachines;
using RenvaVo;
using RenvaVo.SaveSystem;
using UnityEngine;
using UnityEngine.AI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The parking lot's customers: the parking elements manager that spawns a car and its driver for a free bay,
    /// paced by reputation, with the driver and character fabric, the wander points and the litter drivers drop;
    /// the bay sockets along the aisle (the first left free to build on, the other three holding built bays),
    /// each with its entry point and the spline it reverses along; the open points and the vending machines
    /// manager that drivers ask for a machine.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>Cars per minute at low reputation, and the shortest stay in game hours.</summary>
        public const float CarsPerMinute = 6f;
        public const float ShortestStayHours = 0.25f;

        /// <summary>The x of each bay socket's centre, by index; the bays face the aisle at z = 10.</summary>
        public static readonly float[] BayX = { 0f, -4f, -8f, -12f };

        public ParkingElementsManager ParkingElements { get; private set; }

        public CharactersFabric CharactersFabric { get; private set; }

        /// <summary>The car-and-driver pairs on the lot, oldest first.</summary>
        public List<ParkingElement> Cars => (List<ParkingElement>)Get(ParkingElements, "_parkingElements");

        public List<Transform> WanderPoints { get; } = new List<Transform>();

        private void BuildParking()
        {
            BuildTraffic();
            GameObject prefabs = NewObject("ParkingPrefabs");
            prefabs.SetActive(false);

            var trash = Object.FindObjectOfType<GlobalTrashManager>();
            AddTo(trash, "charactersTrash", LitterPrefab(prefabs.transform, "Litter"));

            CharactersFabric = ScriptableObject.CreateInstance<CharactersFabric>();
            CharactersFabric.name = "CharactersFabric";
            Set(CharactersFabric, "_characters", new List<CharacterElement> { DriverPrefab(prefabs.transform, 0) });

            Transform wander = NewObject("WanderPoints").transform;
            foreach (Vector3 position in new[] { new Vector3(-20f, 0f, 18f), new Vector3(0f, 0f, 20f), new Vector3(14f, 0f, 16f) })
            {
                GameObject point = NewObject("WanderPoint" + WanderPoints.Count, wander);
                point.transform.position = position;
                WanderPoints.Add(point.transform);
            }

            BuildBaySockets();

            GameObject manager = NewObject("ParkingElementsManager");
            manager.AddComponent<SaveableObject>();
            ParkingElements = manager.AddComponent<ParkingElementsManager>();
            Set(ParkingElements, "_vehiclesApparitionRate", new VehiclesApparitionRate { MinimumRate = CarsPerMinute });
            Set(ParkingElements, "_vehiclesWaitingRate", new VehiclesWaitingRate { MinimumWaiting = ShortestStayHours });
            Set(ParkingElements, "_globalPoints", TrafficPoints);
            Set(ParkingElements, "_charactersPoints", new CharactersGlobalPoints { MovingPoints = new List<Transform>(WanderPoints) });
            Set(ParkingElements, "_vehiclesFabric", VehicleFabric);
            Set(ParkingElements, "_charactersFabric", CharactersFabric);
            Set(ParkingElements, "_colorPalette", ColorPalette);

            NewObject("ParkingOpenPoints").AddComponent<ParkingOpenPoints>();
        }

        /// <summary>
        /// Gives the ground its four bay sockets, each with its index, its entry and exit point on the aisle (4 past
        /// the bay) and its parking spline: a quarter circle back from the entry point into the bay. The three new
        /// sockets hold built bays.
        /// </summary>
        private void BuildBaySockets()
        {
            GameObject ground = GameObject.Find("ParkingArea/Ground");
            var sockets = new Socket[BayX.Length];
            for (int i = 0; i < BayX.Length; i++)
            {
                GameObject socketObject = i == 0 ? GameObject.Find("ParkingArea/Ground/LotSocket") : NewObject("LotSocket" + i, ground.transform);
                if (i > 0)
                {
                    Set(socketObject.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 201 } });
                    socketObject.AddComponent<ParkingLotSocket>();
                }

                socketObject.transform.position = new Vector3(BayX[i], 0f, 10f);
                sockets[i] = socketObject.GetComponent<Socket>();
                var lotSocket = socketObject.GetComponent<ParkingLotSocket>();
                SplinePoint entry = Aisle.splinePoints.First(x => Mathf.Approximately(x.transform.position.x, BayX[i] + 4f));
                Set(lotSocket, "_index", i);
                Set(lotSocket, "_entryPoint", entry);
                Set(lotSocket, "_exitPoint", entry);
                Set(lotSocket, "_parkingSpline", ParkingSpline(socketObject.transform, BayX[i]));
            }

            Set(ground.GetComponent<SocketsStructure>(), "_sockets", sockets);
            for (int i = 1; i < BayX.Length; i++)
            {
                Place("ParkingLot", "ParkingArea/Ground/LotSocket" + i);
            }
        }

        private static Spline ParkingSpline(Transform socket, float bayX)
        {
            var points = new List<Vector3>();
            var centre = new Vector3(bayX + 4f, 0f, 6f);
            for (int step = 0; step <= 4; step++)
            {
                float angle = (270f - step * 22.5f) * Mathf.Deg2Rad;
                points.Add(centre + 4f * new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)));
            }

            points.Add(new Vector3(bayX, 0f, 10f));
            return Road(socket, "ParkingSpline", ParkingSpeed, points.ToArray());
        }

        /// <summary>
        /// A driver: a body that walks into triggers (out of the way of the player's and the tools' rays), walks on
        /// the navmesh, throws litter, and waits by a damaged car for the player to pay for the
        /// damage (the prompt, the "!" over the head, and the notification when paid).
        /// </summary>
        private CharacterElement DriverPrefab(Transform holder, int index)
        {
            GameObject driver = NewObject("Driver", holder);
            driver.layer = LayerMask.NameToLayer("Ignore Raycast");
            driver.AddComponent<CapsuleCollider>().center = Vector3.up;
            driver.AddComponent<Rigidbody>().isKinematic = true;
            var agent = driver.AddComponent<NavMeshAgent>();
            agent.speed = 3.5f;
            var animator = driver.AddComponent<Animator>();
            Set(driver.AddComponent<CharacterElementTrashManager>(), "_supplyThrashLinks", new List<CharacterElementTrashManager.SupplyThrashLink>());

            GameObject loanObject = NewObject("LoanWaiting", driver.transform);
            var collider = loanObject.AddComponent<BoxCollider>();
            collider.center = new Vector3(0f, 1f, 0f);
            collider.size = new Vector3(1f, 2f, 1f);
            collider.enabled = false;
            GameObject exclamation = NewObject("Exclamation", loanObject.transform);
            exclamation.SetActive(false);
            var loan = loanObject.AddComponent<CharacterLoanWaiting>();
            Set(loan, "_vehicleWreckedNotification", NewNotificationSender("Vehicle wrecked"));
            Set(loan, "_interactionData", new List<InteractionData> { new InteractionData() });
            MakeHoverable(loanObject, loan);
            Set(loan, "_materialEffect", loanObject.GetComponent<MaterialEffect>());
            Set(loan, "_collider", collider);
            Set(loan, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(loan, "_exclamation", exclamation.AddComponent<View>());

            var element = driver.AddComponent<CharacterElement>();
            Set(element, "_agent", agent);
            Set(element, "_animator", animator);
            Set(element, "_loanWaitingInteractable", loan);
            Set(element, "_index", index);
            return element;
        }

        /// <summary>A can a driver or a walk-in customer throws down; it counts against the trash zone it lands in.</summary>
        private Trash LitterPrefab(Transform holder, string name)
        {
            GameObject litter = NewObject(name, holder);
            var trash = litter.AddComponent<Trash>();
            Set(trash, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(trash, "_trashZoneMask", (LayerMask)1);
            return trash;
        }

        private static readonly Dictionary<FenceGateState, string> GateStateText = new Dictionary<FenceGateState, string>
        {
            { FenceGateState.Closed, "closed" }, { FenceGateState.Open, "opening" }, { FenceGateState.Opened, "open" }, { FenceGateState.Close, "closing" }
        };

        private static string StateText(ParkingElementState state)
        {
            switch (state)
            {
                case ParkingElementState.MoveToParking:
                    return "arriving";
                case ParkingElementState.ParkingEnter:
                    return "reversing in";
                case ParkingElementState.ParkWaiting:
                    return "parked";
                case ParkingElementState.WaitCharacter:
                    return "driver back";
                case ParkingElementState.ParkingExit:
                case ParkingElementState.MoveToExit:
                    return "leaving";
                case ParkingElementState.WaitForPaying:
                    return "at the gate";
                default:
                    return "driving off";
            }
        }

        /// <summary>The cars on the lot by what they are doing, and the exit gate's kind and state.</summary>
        private string ParkingLine()
        {
            List<ParkingElement> elements = Cars;
            var counts = new List<string>();
            foreach (var group in elements.GroupBy(x => StateText(x.CurrentState)).OrderBy(x => x.Min(e => (int)e.CurrentState)))
            {
                counts.Add(group.Count() + " " + group.Key);
            }

            int claims = elements.Count(x => x.Character && !x.Character.GetComponentInChildren<CharacterLoanWaiting>(true).InteractionDisabled);
            if (claims > 0)
            {
                counts.Add(claims + " asking to be paid for damage");
            }

            string gate = ExitGate.IsManualPay() ? "manual" : ExitGate.IsAutomaticPay() ? "automatic" : "none";
            return (counts.Count == 0 ? "no cars" : string.Join(", ", counts)) + " | gate " + gate + " " + GateStateText[ExitGate.GetCurrentState()];
        }
    }
}
