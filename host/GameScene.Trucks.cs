using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Controller = _Project.Scripts.Runtime.TrafficSystem.VehicleController.VehicleController;
using Object = UnityEngine.Object;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The service trucks: the storage road that leaves the street where the lot's entry lane does and runs past
    /// the warehouse, with the warehouse's way out onto it; the spline a delivery truck reverses along through the
    /// warehouse doors; the delivery truck prefab (its cargo, the unload prompt at its back) and the garbage truck
    /// prefab with its route points; the trash containers beside the storage road that the garbage truck empties.
    /// </summary>
    public sealed partial class GameScene
    {
        public const float GarbageWaitSeconds = 3f;

        private Transform _truckPrefabs;

        /// <summary>The road past the warehouse, heading +x at z = -30; it ends where the trucks leave the map.</summary>
        public Spline StorageRoad { get; private set; }

        /// <summary>The way out of the warehouse onto the storage road.</summary>
        public Spline StorageExitRoad { get; private set; }

        /// <summary>Where a delivery truck stops before it reverses into the warehouse.</summary>
        public SplinePoint StorageEntryPoint => StorageRoad.splinePoints[2];

        /// <summary>Where the garbage truck stops by the trash containers.</summary>
        public SplinePoint ContainerPoint => StorageRoad.splinePoints[1];

        /// <summary>Where the trucks leave the map and are removed.</summary>
        public SplinePoint TruckBasePoint => StorageRoad.splinePoints[StorageRoad.PointCount - 1];

        public RemovableTrashManager GarbageService { get; private set; }

        public List<TrashContainer> TrashContainers { get; } = new List<TrashContainer>();

        /// <summary>The storage road, joined where the street's spawn road ends, and the warehouse's way out onto it.</summary>
        private void BuildStorageRoads(Transform roads)
        {
            StorageRoad = Road(roads, "StorageRoad", LotSpeed, new Vector3(-22f, 0f, -30f), new Vector3(-8f, 0f, -30f), new Vector3(6f, 0f, -30f), new Vector3(20f, 0f, -30f));
            StorageExitRoad = Road(roads, "StorageExit", ParkingSpeed, new Vector3(0f, 0f, -40f), new Vector3(0f, 0f, -35f), new Vector3(0f, 0f, -31f));
            Junction(roads, "StorageYard", new Vector3(0f, 0f, -30f), StorageExitRoad, StorageRoad);
        }

        /// <summary>
        /// The delivery truck and its reversing spline for the delivery manager, and the garbage truck, its route
        /// points and the trash containers for the garbage service.
        /// </summary>
        private void BuildTrucks()
        {
            GameObject prefabs = NewObject("TruckPrefabs");
            prefabs.SetActive(false);
            _truckPrefabs = prefabs.transform;

            Spline enter = StorageEnterSpline(GameObject.Find("World/Warehouse").transform);
            Set(DeliveryManager, "_deliveryTruckPrefab", DeliveryTruckPrefab());
            Set(DeliveryManager, "_storageEnterSpline", enter);
            Set(DeliveryManager, "_deliveryArivedNotification", NewNotificationSender("The delivery has arrived"));
            Set(DeliveryManager, "_storageFullNotification", NewNotificationSender("The storage is full"));

            GarbageService = Object.FindObjectOfType<RemovableTrashManager>();
            Set(GarbageService, "_truckPrefab", GarbageTruckPrefab());
            Set(GarbageService, "_points", new TrashTruckPoints
            {
                WaitingDelay = GarbageWaitSeconds,
                Spawn = TrafficPoints.SpawnPoint,
                Container = ContainerPoint,
                Exit = ContainerPoint,
                Base = TruckBasePoint
            });
            for (int i = 0; i < 2; i++)
            {
                GameObject container = NewObject("TrashContainer" + i, GarbageService.transform);
                container.transform.position = new Vector3(-10f + 3f * i, 0f, -34f);
                var trigger = container.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.center = new Vector3(0f, 0.75f, 0f);
                trigger.size = new Vector3(2f, 1.5f, 2f);
                container.AddComponent<Rigidbody>().isKinematic = true;
                TrashContainers.Add(container.AddComponent<TrashContainer>());
            }
        }

        /// <summary>
        /// From the stop on the storage road, a quarter circle back through the doors (at z = -34) and on to the
        /// bay inside the warehouse, where the truck stands with its back to the shelf and room to stand between them.
        /// </summary>
        private static Spline StorageEnterSpline(Transform warehouse)
        {
            var points = new List<Vector3>();
            var centre = new Vector3(6f, 0f, -36f);
            for (int step = 0; step <= 4; step++)
            {
                float angle = (90f + step * 22.5f) * Mathf.Deg2Rad;
                points.Add(centre + 6f * new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)));
            }

            points.Add(new Vector3(0f, 0f, -40f));
            return Road(warehouse, "EnterSpline", ParkingSpeed, points.ToArray());
        }

        /// <summary>
        /// The delivery truck: a truck body, its cargo seen while it brings the goods, the unload prompt at its back
        /// that shows while it waits in the warehouse, the obstacle it is to walkers while it stands there, and its
        /// states: the road, idle, reversing in and waiting to be unloaded.
        /// </summary>
        private DeliveryTruck DeliveryTruckPrefab()
        {
            GameObject truck = NewObject("DeliveryTruck", _truckPrefabs);
            CarSensor sensor = TruckBody(truck, out MaterialEffect effect);
            var obstacle = truck.AddComponent<NavMeshObstacle>();
            obstacle.enabled = false;

            GameObject cargo = NewObject("Cargo", truck.transform);
            cargo.SetActive(false);

            GameObject unload = NewObject("Unload", truck.transform);
            unload.transform.localPosition = new Vector3(0f, 1.2f, -3.2f);
            unload.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.4f);
            var unloading = unload.AddComponent<InteractableEvent>();
            unloading.OnInteractEvent = new UnityEvent();
            Set(unloading, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Unload", 0f) });
            var hover = unload.AddComponent<Hoverable>();
            Set(hover, "m_MaterialEffect", effect);
            Set(hover, "_interactable", new List<Interactable> { unloading });

            Set(truck.AddComponent<CarFollowPathState>(), "carSensor", sensor);
            truck.AddComponent<CarIdleState>();
            Set(truck.AddComponent<CarStorageEnterState>(), "rotationSpeed", 3f);
            var waiting = truck.AddComponent<CarUnloadWaitingState>();
            Set(waiting, "_unloadInteractable", unloading);
            Set(waiting, "_materialEffect", effect);
            var delivery = truck.AddComponent<DeliveryTruck>();
            Set(delivery, "loadView", cargo.AddComponent<View>());
            return delivery;
        }

        /// <summary>The garbage truck: a truck body and its states: the road, idle and the (empty) trash-removing state.</summary>
        private GarbageTruck GarbageTruckPrefab()
        {
            GameObject truck = NewObject("GarbageTruck", _truckPrefabs);
            CarSensor sensor = TruckBody(truck, out _);
            Set(truck.AddComponent<CarFollowPathState>(), "carSensor", sensor);
            truck.AddComponent<CarIdleState>();
            truck.AddComponent<CarTrashRemovingState>();
            return truck.AddComponent<GarbageTruck>();
        }

        /// <summary>
        /// A truck's body, as a customer car's: 3000 kg on four wheels (front steering, rear driven, all braking),
        /// a solid on the vehicle layer 6 m long, a sensor ahead that brakes for other vehicles, and the engine's
        /// sounds; the highlight the unload prompt shows while the player looks at it.
        /// </summary>
        private CarSensor TruckBody(GameObject truck, out MaterialEffect effect)
        {
            var body = truck.AddComponent<Rigidbody>();
            body.mass = 3000f;
            Set(body, "m_Drag", 0f);
            var controller = truck.AddComponent<Controller>();
            Set(controller, "motorForce", 2500f);
            Set(controller, "brakeForce", 7500f);
            truck.AddComponent<BaseStateMachine>();

            foreach (var (wheelName, x, z) in new[] { ("WheelFL", -1f, 2f), ("WheelFR", 1f, 2f), ("WheelRL", -1f, -2f), ("WheelRR", 1f, -2f) })
            {
                GameObject wheel = NewObject(wheelName, truck.transform);
                wheel.transform.localPosition = new Vector3(x, 0.45f, z);
                var collider = wheel.AddComponent<WheelCollider>();
                collider.radius = 0.45f;
                var vehicleWheel = wheel.AddComponent<VehicleWheel>();
                Set(vehicleWheel, "WheelCollider", collider);
                Set(vehicleWheel, "WheelTransform", NewObject("Mesh", wheel.transform).transform);
                Set(vehicleWheel, "IsSteering", z > 0f);
                Set(vehicleWheel, "IsPowering", z < 0f);
                Set(vehicleWheel, "IsBraking", true);
            }

            var renderer = NewObject("Body", truck.transform).AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = truck.name + "Paint" } };
            GameObject solid = NewObject("Collider", truck.transform);
            solid.layer = LayerMask.NameToLayer("Vehicle");
            var box = solid.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1.3f, 0f);
            box.size = new Vector3(2.2f, 2.6f, 6f);
            effect = truck.AddComponent<MaterialEffect>();
            Set(effect, "_defaultEffect", Highlight);
            Set(effect, "_renderers", new Renderer[] { renderer });

            GameObject sensorObject = NewObject("Sensor", truck.transform);
            sensorObject.transform.localPosition = new Vector3(0f, 1f, 3.3f);
            var sensor = sensorObject.AddComponent<CarSensor>();
            Set(sensor, "obstacleAvoidanceDistance", 5f);
            Set(sensor, "totalAngle", 20f);
            Set(sensor, "obstacleLayers", (LayerMask)(1 << LayerMask.NameToLayer("Vehicle")));

            GameObject soundsObject = NewObject("Sounds", truck.transform);
            var sounds = soundsObject.AddComponent<CarSoundsUtils>();
            var source = soundsObject.AddComponent<AudioSource>();
            source.maxDistance = 40f;
            Set(sounds, "_source", source);
            Set(sounds, "_audioInstance", Get(Object.FindObjectOfType<AudioManager>(), "_audioInstance"));
            Set(sounds, "_engineLoop", Clip("truck_engine", 2f));
            return sensor;
        }

        private static readonly Dictionary<string, string> TruckStateText = new Dictionary<string, string>
        {
            { "MovetoStorage", "driving to the storage" }, { "WaitStorageEnter", "waiting for the doors" }, { "StorageEnter", "reversing in" },
            { "WaitUnload", "waiting to be unloaded" }, { "MoveToBase", "leaving" },
            { "MoveToContainer", "driving to the containers" }
        };

        /// <summary>
        /// The delivery truck (what it is doing, its cargo, the unload prompt) and the garbage truck (what it is
        /// doing), and the bags in the trash containers.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> TruckLines()
        {
            object delivery = Get(DeliveryManager, "_truckData") ?? Get(DeliveryManager, "_toDestroy");
            string line = "none";
            if (delivery != null)
            {
                var truck = (DeliveryTruck)Get(delivery, "Truck");
                line = TruckStateText[Get(delivery, "State").ToString()] + (truck.transform.Find("Cargo").gameObject.activeSelf ? ", loaded" : ", empty")
                    + (truck.transform.Find("Unload").gameObject.activeSelf ? " [unload]" : "");
            }

            yield return Line("delivery truck", line);
            object garbage = Get(GarbageService, "_truckData");
            string state = garbage == null ? "none" : Get(garbage, "State").ToString();
            yield return Line("garbage truck", state == "WaitUnload" ? "emptying the containers" : TruckStateText.TryGetValue(state, out string text) ? text : state);
            yield return Line("trash containers", string.Join(", ", TrashContainers.Select(x => Bags(((System.Collections.IList)Get(x, "_trashes")).Count))));
        }

        private static string Bags(int count)
        {
            return count + (count == 1 ? " bag" : " bags");
        }
    }
}
