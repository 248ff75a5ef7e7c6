/*
 * Builds the customer-car road network and the exit gate when the scene is set up. BuildTraffic
 * makes an inactive parent for prefabs, lays each road as a Spline whose points all carry one
 * speed limit, and links roads with Intersections that each hold a single connection. It records
 * the spawn, parking-exit and destroy points, then makes the colour palette and a vehicle fabric
 * holding the one car assembled by CarPrefab. BuildExitGate makes both gate buildables, the socket
 * that accepts them and the FenceGateExit, then places the automatic gate; SwitchExitGate later
 * swaps it. _trafficPrefabs and ColorPalette must be set before CarPrefab runs, since the car is
 * parented to one and painted with the other.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.Common.Utilites.Materials;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadPassing;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using _Project.Scripts.Runtime.TrafficSystem.Vehicles;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;
using UnityEngine.Timeline;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;
using Controller = _Project.Scripts.Runtime.TrafficSystem.VehicleController.VehicleController;

namespace Host
{
    /// <summary>
    /// The roads: the traffic manager, the splines with their points and the intersections that join them (the
    /// street in from the spawn point, which the street's crossing joins to the lot's entry lane and the storage
    /// road; the lot's entry lane and aisle, the exit lane through the exit gate, the street out to the despawn
    /// point); the customer car prefab and its fabric and colour palette; the exit gate
    /// with its socket, the automatic gate built in it, and the manual gate and its debris as prefabs.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Speed limit for every point of the two streets outside the lot; Road writes it into each
        /// SplinePoint.
        /// </summary>
        public const float StreetSpeed = 8f;
        /// <summary>
        /// Limit for the lot's own roads (entry lane, aisle, exit lane) and for the storage road
        /// built in BuildStorageRoads.
        /// </summary>
        public const float LotSpeed = 4f;
        /// <summary>
        /// Lowest limit, used by the trucks' storage exit road and the spline a delivery truck
        /// reverses along.
        /// </summary>
        public const float ParkingSpeed = 2f;

        /// <summary>The manual exit gate's item (the automatic gate's is 122); their buildables are 221 and 222.</summary>
        public const int ManualGateItem = 121;

        /// <summary>
        /// Parent of the car, gate and wreck prefabs; its object is inactive, so the templates
        /// built under it do not run in the scene.
        /// </summary>
        private Transform _trafficPrefabs;

        /// <summary>
        /// Filled by BuildTraffic from the spawn street's first point, the exit lane's second point
        /// and the despawn street's last point.
        /// </summary>
        public TrafficGlobalPoints TrafficPoints { get; private set; }

        /// <summary>The aisle that passes the bays, heading +x at z = 2; each bay's entry point is one of its points.</summary>
        public Spline Aisle { get; private set; }

        /// <summary>
        /// SwitchExitGate looks up the socket under this object, so BuildExitGate must have run
        /// first.
        /// </summary>
        public FenceGateExit ExitGate { get; private set; }

        /// <summary>
        /// Holds the car prefab list; here a single car whose index is 0.
        /// </summary>
        public VehicleFabric VehicleFabric { get; private set; }

        /// <summary>
        /// Five colours plus the shared CarPaint material that every car body uses in its first
        /// material slot.
        /// </summary>
        public VehicleColorPalette ColorPalette { get; private set; }

        /// <summary>Where a car that has paid counts as through the gate.</summary>
        public Transform GateExitPoint { get; private set; }

        /// <summary>
        /// The prefab parent is created first because CarPrefab and BuildExitGate put prefabs under
        /// it; roads are built before the junctions that name them.
        /// </summary>
        private void BuildTraffic()
        {
            // Deactivated before anything is added, so components on the prefabs created below
            // stay inactive.
            GameObject prefabs = NewObject("TrafficPrefabs");
            prefabs.SetActive(false);
            _trafficPrefabs = prefabs.transform;

            // The traffic manager is added with no fields set here.
            NewObject("TrafficManager").AddComponent<TrafficManager>();
            Transform roads = NewObject("Roads").transform;
            // Runs +x along z = -30 from x = -60 to -32.
            Spline spawnStreet = Road(roads, "SpawnStreet", StreetSpeed, new Vector3(-60f, 0f, -30f), new Vector3(-45f, 0f, -30f), new Vector3(-32f, 0f, -30f));
            // Runs +z along x = -26 and stops at z = -2, short of the AisleCorner junction at z =
            // 2.
            Spline entryLane = Road(roads, "EntryLane", LotSpeed, new Vector3(-26f, 0f, -25f), new Vector3(-26f, 0f, -10f), new Vector3(-26f, 0f, -2f));
            Aisle = Road(roads, "Aisle", LotSpeed, new Vector3(-22f, 0f, 2f), new Vector3(-8f, 0f, 2f), new Vector3(-4f, 0f, 2f),
                new Vector3(0f, 0f, 2f), new Vector3(4f, 0f, 2f), new Vector3(12f, 0f, 2f), new Vector3(24f, 0f, 2f));
            // Runs -z along x = 28; its second point (z = -8) is the parking exit point, and the
            // gate stands beyond it at z = -12.
            Spline exitLane = Road(roads, "ExitLane", LotSpeed, new Vector3(28f, 0f, -2f), new Vector3(28f, 0f, -8f), new Vector3(28f, 0f, -34f));
            // Runs +x along z = -38; its last point (x = 90) is where cars are destroyed.
            Spline despawnStreet = Road(roads, "DespawnStreet", StreetSpeed, new Vector3(32f, 0f, -38f), new Vector3(60f, 0f, -38f), new Vector3(90f, 0f, -38f));
            // Adds the storage road and the warehouse exit under the same Roads parent.
            BuildStorageRoads(roads);
            // Each junction has one entry and one exit: entry lane into the aisle, aisle into the
            // exit lane, exit lane onto the despawn street.
            Junction(roads, "AisleCorner", new Vector3(-26f, 0f, 2f), entryLane, Aisle);
            Junction(roads, "ExitCorner", new Vector3(28f, 0f, 2f), Aisle, exitLane);
            Junction(roads, "StreetExit", new Vector3(28f, 0f, -38f), exitLane, despawnStreet);
            // LookRotation(Vector3.right) turns the spawn point's forward to +x, the direction the
            // spawn street runs, so spawned cars start facing along it.
            spawnStreet.splinePoints[0].transform.rotation = Quaternion.LookRotation(Vector3.right);
            TrafficPoints = new TrafficGlobalPoints
            {
                SpawnPoint = spawnStreet.splinePoints[0],
                ParkingExitPoint = exitLane.splinePoints[1],
                DestroyPoint = despawnStreet.splinePoints[2]
            };

            // A palette instance created in code; BasicMaterial must exist before CarPrefab, which
            // puts it on the car body.
            ColorPalette = ScriptableObject.CreateInstance<VehicleColorPalette>();
            ColorPalette.name = "VehiclePalette";
            ColorPalette.BasicMaterial = new Material(Shader.Find("Standard")) { name = "CarPaint" };
            ColorPalette.Palette.AddRange(new[] { Color.red, Color.blue, Color.white, Color.black, new Color(0.2f, 0.6f, 0.3f) });
            VehicleFabric = ScriptableObject.CreateInstance<VehicleFabric>();
            VehicleFabric.name = "VehicleFabric";
            // The car's index is 0, matching its place in this one-element list.
            Set(VehicleFabric, "_vehicles", new List<VehicleElement> { CarPrefab("Car", 0) });

            // Runs after the prefab parent exists, because the gate prefabs and wreck are built
            // under it.
            BuildExitGate();
        }

        /// <summary>
        /// Creates one child object per position, named Point0, Point1 and so on, each placed in
        /// world space and given the same maxSpeed; the spline's point array has exactly as many
        /// entries as positions.
        /// </summary>
        private static Spline Road(Transform parent, string name, float maxSpeed, params Vector3[] points)
        {
            GameObject road = NewObject(name, parent);
            var spline = road.AddComponent<Spline>();
            spline.splinePoints = new SplinePoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                GameObject point = NewObject("Point" + i, road.transform);
                point.transform.position = points[i];
                // Set hands back the SplinePoint it was given, so the point is stored in the array
                // in the same step.
                spline.splinePoints[i] = Set(point.AddComponent<SplinePoint>(), "_maxSpeed", maxSpeed);
            }

            return spline;
        }

        /// <summary>
        /// Builds one IntersectionConnection from entry to every spline in exits; the params array
        /// is copied into a new list.
        /// </summary>
        private static Intersection Junction(Transform parent, string name, Vector3 position, Spline entry, params Spline[] exits)
        {
            GameObject junction = NewObject(name, parent);
            junction.transform.position = position;
            var connection = new IntersectionConnection { Entry = entry, Exit = new List<Spline>(exits) };
            return Set(junction.AddComponent<Intersection>(), "_connections", new List<IntersectionConnection> { connection });
        }

        /// <summary>
        /// A customer car: a body of 1200 kg on four wheels (front steering, rear driven, all braking), its AI states,
        /// a sensor ahead that brakes for other cars, the driver seen through the window, the door, sounds, the
        /// prompt for taking the fee at the gate, and the solid that a ray gun highlights.
        /// </summary>
        private VehicleElement CarPrefab(string name, int index)
        {
            GameObject car = NewObject(name, _trafficPrefabs);
            var body = car.AddComponent<Rigidbody>();
            body.mass = 1200f;
            // Drag is zero, so the car is slowed only by the controller's brake force (3000
            // against a motor force of 1000) and its wheels.
            Set(body, "m_Drag", 0f);
            var controller = car.AddComponent<Controller>();
            Set(controller, "motorForce", 1000f);
            Set(controller, "brakeForce", 3000f);
            car.AddComponent<BaseStateMachine>();

            // Each wheel's role comes from its z: WheelFL at z = 1.3 steers and brakes but is not
            // powered, and WheelRL at z = -1.3 is powered and brakes.
            foreach (var (wheelName, x, z) in new[] { ("WheelFL", -0.8f, 1.3f), ("WheelFR", 0.8f, 1.3f), ("WheelRL", -0.8f, -1.3f), ("WheelRR", 0.8f, -1.3f) })
            {
                GameObject wheel = NewObject(wheelName, car.transform);
                // The wheel centre is 0.35 up, equal to the collider radius, so the wheel's bottom
                // meets the car's origin plane.
                wheel.transform.localPosition = new Vector3(x, 0.35f, z);
                var collider = wheel.AddComponent<WheelCollider>();
                collider.radius = 0.35f;
                GameObject mesh = NewObject("Mesh", wheel.transform);
                // The damageable sits on the mesh child, the transform VehicleWheel moves as
                // WheelTransform.
                mesh.AddComponent<CarWheelDamageable>();
                var vehicleWheel = wheel.AddComponent<VehicleWheel>();
                Set(vehicleWheel, "WheelCollider", collider);
                Set(vehicleWheel, "WheelTransform", mesh.transform);
                Set(vehicleWheel, "IsSteering", z > 0f);
                Set(vehicleWheel, "IsPowering", z < 0f);
                Set(vehicleWheel, "IsBraking", true);
            }

            GameObject hull = NewObject("Body", car.transform);
            var renderer = hull.AddComponent<MeshRenderer>();
            // Slot 0 is the palette's shared paint and slot 1 a glass material; the colour picker
            // below is pointed at material id 0.
            renderer.sharedMaterials = new[] { ColorPalette.BasicMaterial, new Material(Shader.Find("Standard")) { name = "Glass" } };
            Set(car.AddComponent<MaterialColorPicker>(), "_meshDataArray", new List<MaterialColorPicker.MeshData> { new MaterialColorPicker.MeshData { meshRenderer = renderer, materialID = 0 } });

            GameObject solid = NewObject("Collider", car.transform);
            // On the Vehicle layer, which is the only layer the sensor checks, so other cars
            // detect this solid.
            solid.layer = LayerMask.NameToLayer("Vehicle");
            var box = solid.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.7f, 0f);
            // With its centre at 0.7 and height 1.4 the box spans y = 0 to 1.4, and 4.4 long it
            // spans z = -2.2 to 2.2.
            box.size = new Vector3(1.8f, 1.4f, 4.4f);
            var highlight = ScriptableObject.CreateInstance<MaterialEffectInfo>();
            highlight.name = "CarHighlight";
            Set(highlight, "_material", new Material(Shader.Find("Standard")) { name = "Highlight" });
            var effect = car.AddComponent<MaterialEffect>();
            Set(effect, "_defaultEffect", highlight);
            Set(effect, "_renderers", new Renderer[] { renderer });
            // VehicleCollider gets the highlight effect here and its VehicleElement later, once
            // that component exists.
            var hit = solid.AddComponent<VehicleCollider>();
            Set(hit, "_materialEffect", effect);

            GameObject sensorObject = NewObject("Sensor", car.transform);
            // At z = 2.5, just past the solid's front face at 2.2, so the sensor is not inside the
            // car's own box.
            sensorObject.transform.localPosition = new Vector3(0f, 0.7f, 2.5f);
            var sensor = sensorObject.AddComponent<CarSensor>();
            Set(sensor, "obstacleAvoidanceDistance", 5f);
            Set(sensor, "totalAngle", 20f);
            // The mask has only the Vehicle layer's bit set, shifting 1 left by that layer's
            // index.
            Set(sensor, "obstacleLayers", (LayerMask)(1 << LayerMask.NameToLayer("Vehicle")));

            GameObject soundsObject = NewObject("Sounds", car.transform);
            var sounds = soundsObject.AddComponent<CarSoundsUtils>();
            var source = soundsObject.AddComponent<AudioSource>();
            source.maxDistance = 30f;
            Set(sounds, "_source", source);
            // Copies the audio instance from the scene's AudioManager, so that manager must
            // already be in the scene.
            Set(sounds, "_audioInstance", Get(Object.FindObjectOfType<AudioManager>(), "_audioInstance"));
            Set(sounds, "_alarmClip", new List<AudioClip> { Clip("car_alarm", 4f) });
            Set(sounds, "_openDoors", new List<AudioClip> { Clip("car_door_open", 0.5f) });
            Set(sounds, "_closeDoors", new List<AudioClip> { Clip("car_door_close", 0.5f) });
            Set(sounds, "_engineStart", new List<AudioClip> { Clip("car_engine_start", 1f) });
            Set(sounds, "_engineStop", new List<AudioClip> { Clip("car_engine_stop", 0.5f) });
            Set(sounds, "_engineLoop", Clip("car_engine", 2f));
            Set(sounds, "_carBeepSound", new List<SoundData> { new SoundData { Clip = Clip("car_horn", 0.5f) } });
            // The honk manager reads the same forward sensor as the path-following state.
            Set(car.AddComponent<VehicleHonkManager>(), "_sensor", sensor);

            GameObject door = NewObject("Door", car.transform);
            door.transform.localPosition = new Vector3(-0.9f, 0.7f, 0.6f);
            GameObject driverView = NewObject("DriverView", car.transform);
            // Driver index 0, hidden until something activates the view.
            var character = Set(driverView.AddComponent<CharacterView>(), "_index", 0);
            driverView.SetActive(false);

            var director = car.AddComponent<UnityEngine.Playables.PlayableDirector>();
            // The director starts with the ExitCar timeline; EnterCar is handed to the vehicle's
            // animation data instead.
            director.playableAsset = Timeline("ExitCar");

            GameObject payingObject = NewObject("PayingInteractable", car.transform);
            // At x = -1.05, just outside the solid's side at -0.9, so the prompt's box is not
            // buried in the car's collider.
            payingObject.transform.localPosition = new Vector3(-1.05f, 1f, 0.6f);
            payingObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.6f, 1f);
            var paying = payingObject.AddComponent<RoadPayingInteractable>();
            Set(paying, "_interactionData", new List<InteractionData> { new InteractionData() });
            var payingHover = payingObject.AddComponent<Hoverable>();
            Set(payingHover, "m_MaterialEffect", effect);
            Set(payingHover, "_interactable", new List<Interactable> { paying });
            // Starts inactive; the paying-wait state is given this interactable below.
            payingObject.SetActive(false);
            GameObject payPosition = NewObject("PayPosition", car.transform);
            // Half a metre further out than the prompt, on the driver's side.
            payPosition.transform.localPosition = new Vector3(-1.5f, 0f, 0.6f);

            car.AddComponent<CarPatrolState>();
            Set(car.AddComponent<CarFollowPathState>(), "carSensor", sensor);
            car.AddComponent<CarIdleState>();
            // Rotation speed 3 while turning into a bay.
            Set(car.AddComponent<CarParkingEnterState>(), "rotationSpeed", 3f);
            car.AddComponent<CarParkingExitState>();
            var payingState = car.AddComponent<CarPayingWaitingState>();
            Set(payingState, "_payingInteractable", paying);
            Set(payingState, "GetPayPosition", payPosition.transform);

            var vehicle = car.AddComponent<VehicleElement>();
            Set(vehicle, "_index", index);
            Set(vehicle, "_soundUtils", sounds);
            Set(vehicle, "_honkManager", car.GetComponent<VehicleHonkManager>());
            Set(vehicle, "_animationData", new VehicleElement.VehicleAnimationData
            {
                Sounds = sounds,
                Door = door.transform,
                Playable = new VehicleElement.PlayableAnimations { Director = director, EnterAnimation = Timeline("EnterCar") },
                DesiredRotation = Quaternion.Euler(0f, -70f, 0f)
            });
            // Front and back points sit at z = ±2.2, the ends of the solid; the driver leaves and
            // returns at the same spot beside the door.
            Set(vehicle, "_vehiclePoints", new VehicleElement.VehiclePoints
            {
                FrontPoint = CarPoint(car, "FrontPoint", new Vector3(0f, 0f, 2.2f)),
                BackPoint = CarPoint(car, "BackPoint", new Vector3(0f, 0f, -2.2f)),
                InitialCharacterPoint = CarPoint(car, "DriverOutPoint", new Vector3(-1.2f, 0f, 0.6f)),
                FinalCharacterPoint = CarPoint(car, "DriverInPoint", new Vector3(-1.2f, 0f, 0.6f))
            });
            // Finds the wheels by the names the wheel loop gave them, in front-left, front-right,
            // rear-left, rear-right order.
            Set(vehicle, "_wheelsTr", new VehicleWheels { Wheels = new List<Transform> { car.transform.Find("WheelFL"), car.transform.Find("WheelFR"), car.transform.Find("WheelRL"), car.transform.Find("WheelRR") } });
            Set(vehicle, "_doorView", door.AddComponent<View>());
            Set(vehicle, "_characterViews", new List<CharacterView> { character });
            Set(vehicle, "_vehicleCollider", solid);
            // Closes the link between the solid and its vehicle, so a hit on the collider can
            // reach the VehicleElement.
            Set(hit, "_vehicleElement", vehicle);
            return vehicle;
        }

        private static VehicleElement.VehiclePoint CarPoint(GameObject car, string name, Vector3 local)
        {
            GameObject point = NewObject(name, car.transform);
            point.transform.localPosition = local;
            // The point's transform goes into the field named PointTransaform.
            return new VehicleElement.VehiclePoint { PointTransaform = point.transform };
        }

        private static TimelineAsset Timeline(string name)
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            timeline.name = name;
            // One animation track named Driver and no clips.
            timeline.CreateTrack<AnimationTrack>("Driver");
            return timeline;
        }

        private static AudioClip Clip(string name, float seconds)
        {
            // A mono clip at 44100 Hz with seconds × 44100 samples, so 0.5 s gives 22050; no
            // sample data is written.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        /// <summary>
        /// The exit gate on the exit lane: the gate exit watching its socket, the automatic gate built in the socket,
        /// and the manual gate (the player opens and closes it, and takes each fee) with the debris it leaves when it
        /// breaks, as prefabs the building places.
        /// </summary>
        private void BuildExitGate()
        {
            // The manual flag decides the gate's sound, whether it gets the open/close
            // interactable, and which gate component it carries.
            var manualPrefab = GatePrefab("ManualFenceGate", 221, true);
            var automaticPrefab = GatePrefab("AutomaticFenceGate", 222, false);

            GameObject gate = NewObject("ExitGate");
            // Stands on the exit lane between its points at z = -8 and z = -34.
            gate.transform.position = new Vector3(28f, 0f, -12f);
            GameObject socketObject = NewObject("GateSocket", gate.transform);
            // The socket object is on the Ignore Raycast layer.
            socketObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            var socket = socketObject.AddComponent<Socket>();
            // The ints 221 and 222 become buildable references, the two ids GatePrefab gives its
            // definitions.
            Set(socket, "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 221, 222 } });
            Set(gate.AddComponent<SocketsStructure>(), "_sockets", new[] { socket });
            GateExitPoint = NewObject("ExitPoint", gate.transform).transform;
            // Four metres along local -z, so at (28, 0, -16) while the gate is unrotated.
            GateExitPoint.localPosition = new Vector3(0f, 0f, -4f);
            GameObject interaction = NewObject("InteractionPosition", gate.transform);
            // Interaction spot at (30, 0, -12) and money-collecting spot at (30, 0, -8), beside
            // the lane.
            interaction.transform.localPosition = new Vector3(2f, 0f, 0f);
            GameObject collect = NewObject("CollectMoneyPosition", gate.transform);
            collect.transform.localPosition = new Vector3(2f, 0f, 4f);

            ExitGate = gate.AddComponent<FenceGateExit>();
            Set(ExitGate, "_exitPoint", GateExitPoint);
            Set(ExitGate, "_gateInteractionPosition", interaction.transform);
            Set(ExitGate, "_gateCollectMoneyPosition", collect.transform);
            Set(ExitGate, "_brokenFenceGate", BrokenGatePrefab());
            Set(ExitGate, "brokenGateNotification", NewNotificationSender("The exit gate is broken"));
            Set(ExitGate, "gateQueueNotification", NewNotificationSender("Cars are waiting at the exit gate"));

            // Both prefabs are registered under their names before Place looks one up.
            BuildablePrefabs.Add("ManualFenceGate", manualPrefab);
            BuildablePrefabs.Add("AutomaticFenceGate", automaticPrefab);
            // The automatic gate is the one built at start.
            Place("AutomaticFenceGate", "ExitGate/GateSocket");
        }

        /// <summary>
        /// What dismounting the exit gate and building another in its socket does: the gate there is removed and the
        /// named gate prefab is built.
        /// </summary>
        public Buildable SwitchExitGate(string prefab)
        {
            Socket socket = ExitGate.GetComponentInChildren<Socket>();
            // Removes the part currently in the socket before Place builds the new prefab there.
            socket.SocketsStructure.RemovePart(socket.SocketBuildable);
            return Place(prefab, "ExitGate/GateSocket");
        }

        private StructureBuildable GatePrefab(string name, int id, bool manual)
        {
            GameObject gate = NewObject(name, _trafficPrefabs);
            var buildable = gate.AddComponent<StructureBuildable>();
            var definition = ScriptableObject.CreateInstance<BuildableDefinition>();
            definition.name = name;
            // The definition's id and name are set and its prefab points back at this buildable,
            // which also refers to the definition by the same id.
            Set(definition, "m_Id", id);
            Set(definition, "m_BuildableName", name);
            Set(definition, "m_Prefab", buildable);
            Set(buildable, "_definition", new DataIdReference<BuildableDefinition>(id));

            GameObject barrier = NewObject("Barrier", gate.transform);
            var sound = new SoundPlayer();
            Set(sound, "_clips", new[] { Clip(manual ? "gate_manual" : "gate_motor", 1f) });
            var animator = gate.AddComponent<FenceGateAnimator>();
            Set(animator, "_gate", barrier.transform);
            Set(animator, "_rotationSpeed", 3f);
            // The barrier turns toward 80 degrees about z at speed 3.
            Set(animator, "_desiredRotation", Quaternion.Euler(0f, 0f, 80f));
            Set(animator, "_gateSound", new SoundsPlayer { Player = sound, Source = gate.AddComponent<AudioSource>() });
            var interactables = new List<Interactable>();
            if (manual)
            {
                var manualGate = gate.AddComponent<ManualFenceGate>();
                // Only the manual gate gets this Open/Close interactable; the automatic gate's
                // only interactable is the dismount added below.
                Set(manualGate, "_interactionData", new List<InteractionData> { new InteractionData { Title = "Open/Close" } });
                interactables.Add(manualGate);
            }
            else
            {
                gate.AddComponent<AutomaticFenceGate>();
            }

            // The item id is the buildable id minus 100, so 221 gives item 121 and 222 gives 122.
            NewItem(id - 100, name, 5f);
            // This database slot links each gate's item to its buildable.
            AddTo(Object.FindObjectOfType<ItemDatabase>(), "_databaseSlot", new ItemDatabaseSlot { ItemDefinition = id - 100, BuildableDefinition = id });
            interactables.Add(AddDismount<StructureBuildableDismount>(gate));
            var post = gate.AddComponent<BoxCollider>();
            post.center = new Vector3(0f, 0.6f, 0f);
            post.size = new Vector3(0.4f, 1.2f, 0.4f);
            // Every interactable in the list is hovered through the same object, whose box
            // collider is the post.
            MakeHoverable(gate, interactables.ToArray());
            return buildable;
        }

        private static TrashPickUp DebrisPickUp(GameObject piece)
        {
            var pickUp = piece.AddComponent<TrashPickUp>();
            // Each piece picked up counts as the TrashItem item, collected with the Pick up
            // prompt.
            Set(pickUp, "_itemDefinition", new DataIdReference<ItemDefinition>(TrashItem));
            Set(pickUp, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Pick up", 0f) });
            return pickUp;
        }

        /// <summary>The broken manual gate: a pickable wreck whose two halves a passing car scatters.</summary>
        private TrashPickUp BrokenGatePrefab()
        {
            GameObject wreck = NewObject("BrokenFenceGate", _trafficPrefabs);
            var trigger = wreck.AddComponent<BoxCollider>();
            // This trigger is 4 wide, 2 high and 2 deep and is passed to BrokenManualFenceGate as
            // its trigger collider.
            trigger.isTrigger = true;
            trigger.size = new Vector3(4f, 2f, 2f);
            var pieces = new List<Rigidbody>();
            foreach (string piece in new[] { "Half1", "Half2" })
            {
                GameObject half = NewObject(piece, wreck.transform);
                var body = half.AddComponent<Rigidbody>();
                // Each half starts kinematic, with drag 2 and a thin 2 × 0.2 × 0.2 box, and can be
                // picked up on its own.
                body.isKinematic = true;
                Set(body, "m_Drag", 2f);
                half.AddComponent<BoxCollider>().size = new Vector3(2f, 0.2f, 0.2f);
                MakeHoverable(half, DebrisPickUp(half));
                pieces.Add(body);
            }

            // The wreck as a whole is also a pickup, and that component is what this method
            // returns to the exit gate.
            var pickUp = DebrisPickUp(wreck);
            var broken = wreck.AddComponent<BrokenManualFenceGate>();
            Set(broken, "_elements", pieces);
            Set(broken, "_triggerCollider", trigger);
            // Brake force 300.
            Set(broken, "_brakeForce", 300f);
            return pickUp;
        }
    }
}
