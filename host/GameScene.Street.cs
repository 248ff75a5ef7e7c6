/*
 * Builds the street beside the lot at scene setup and reports on it afterwards. BuildStreet makes
 * an inactive StreetPrefabs holder for templates, then runs the crowd, vending, traffic and event
 * builders in that order. Each builder creates objects under the Street root and fills component
 * fields by name through Set. Some steps find objects by hierarchy path, so Roads/SpawnStreet,
 * Roads/EntryLane and StorageRoad must already exist, and the sidewalk must exist before the
 * machine is placed on it. The Line methods read those objects back, partly through private
 * fields, and StreetLines yields them as five labelled status lines in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.Events;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo;
using RenvaVo.InventorySystem;
using TrafficSystemManager.Scripts.RoadSystem;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace Host
{
    /// <summary>
    /// The street beside the parking lot: the pedestrian crowd and its waypoints, the walk-in customers of the
    /// vending machine placed on the sidewalk, a traffic light and a crossing that lets one car through at a time,
    /// and the scripted citizens of the alley that the player's entering sets off.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Handed to CharactersPathController in BuildCrowd as its day character count;
        /// NightPedestrians below is its night count.
        /// </summary>
        public const int DayPedestrians = 6;

        public const int NightPedestrians = 3;

        /// <summary>
        /// Passed to the Intersection as its block time; CrossingLine reports the resulting blocked
        /// or open state.
        /// </summary>
        public const float CrossingBlockSeconds = 4f;

        /// <summary>The street's walkways, the NavMesh area "Street" (the first of the project's own areas).</summary>
        public static readonly Bounds StreetArea = new Bounds(new Vector3(2.5f, 0f, -14f), new Vector3(50f, 2f, 10f));

        /// <summary>
        /// Litter template made by LitterPrefab and linked to soda item 150 in the vending
        /// customer's trash manager.
        /// </summary>
        private Trash _sodaCan;

        /// <summary>
        /// Set once BuildVending has placed the machine on the sidewalk; VendingLine does not use
        /// it and reads every placed machine through Placed instead.
        /// </summary>
        public VendingMachine StreetVendingMachine { get; private set; }

        /// <summary>
        /// TrafficLightLine, CrossingLine and StoppedCars all read this light's position, so
        /// BuildTrafficControl must run before any status line.
        /// </summary>
        public TrafficLight TrafficLight { get; private set; }

        public Intersection Crossing { get; private set; }

        private void BuildStreet()
        {
            GameObject street = NewObject("Street");
            // Templates live under an inactive holder, so their components do not run, and
            // FindObjectsOfType, which skips inactive objects, leaves them out of the status
            // counts.
            GameObject prefabs = NewObject("StreetPrefabs");
            prefabs.SetActive(false);

            var vendingManager = NewObject("VendingMachinesManager").AddComponent<VendingMachinesManager>();
            Set(vendingManager, "_clintNumberBVendingMachineUse", 1);
            Set(vendingManager, "StartTime", new TimeData(7, 0));
            Set(vendingManager, "EndTime", new TimeData(23, 0));

            // BuildTrafficControl finds its roads by path, so the roads must be built before
            // BuildStreet runs.
            BuildCrowd(street.transform, prefabs.transform);
            BuildVending(street.transform, prefabs.transform);
            BuildTrafficControl(street.transform);
            BuildStreetEvents(street.transform);
        }

        private void BuildCrowd(Transform street, Transform prefabs)
        {
            // Pedestrian template: an Animator with a controller built from a walk and an idle
            // clip, a NavMeshAgent at speed 1.4 and an NPC controller given a drunk walk clip.
            GameObject pedestrian = NewObject("Pedestrian", prefabs);
            var walk = new AnimationClip("walk", 1f);
            pedestrian.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Pedestrian", walk, new AnimationClip("idle", 1f));
            pedestrian.AddComponent<NavMeshAgent>().speed = 1.4f;
            Set(pedestrian.AddComponent<CharacterNpcController>(), "_drunkWalkClip", new AnimationClip("drunk walk", 1.2f));

            GameObject controller = NewObject("CharactersPathController", street);
            var waypoints = new List<Transform>();
            // Six waypoints trace a loop: east along z −12 from x −20 to 20, across to z −18, then
            // back west to x −20.
            foreach (Vector3 point in new[] { new Vector3(-20f, 0f, -12f), new Vector3(-8f, 0f, -12f), new Vector3(4f, 0f, -12f), new Vector3(20f, 0f, -12f), new Vector3(20f, 0f, -18f), new Vector3(-20f, 0f, -18f) })
            {
                // Count is read before the Add, so the names run from Waypoint (0) to Waypoint (5)
                // in point order.
                GameObject waypoint = NewObject("Waypoint (" + waypoints.Count + ")", controller.transform);
                waypoint.transform.position = point;
                waypoints.Add(waypoint.transform);
            }

            var path = controller.AddComponent<CharactersPathController>();
            Set(path, "_dayCharactersCount", DayPedestrians);
            Set(path, "_nightCharactersCount", NightPedestrians);
            // The single registered character is the inactive pedestrian template;
            // _charactersInstanceParent is a Pedestrians object under Street.
            Set(path, "_characters", new List<CharacterNpcController> { pedestrian.GetComponent<CharacterNpcController>() });
            Set(path, "_waypoints", waypoints);
            Set(path, "_charactersInstanceParent", NewObject("Pedestrians", street).transform);
        }

        /// <summary>
        /// The vending machine is a free piece built on the sidewalk and stocked once; its walk-in customers come from
        /// the street's end and go back there.
        /// </summary>
        private void BuildVending(Transform street, Transform prefabs)
        {
            // Soda item 150 and buildable 250 are linked only by these ids: the buildable, the
            // machine's supply, the sidewalk surface and the customer's litter link all refer to
            // them through DataIdReference.
            var soda = ScriptableObject.CreateInstance<ItemDefinition>();
            soda.name = "Soda";
            Set(soda, "m_Id", 150);
            Set(soda, "m_ItemName", "Soda");
            var definition = ScriptableObject.CreateInstance<BuildableDefinition>();
            definition.name = "SodaMachine";
            Set(definition, "m_Id", 250);
            Set(definition, "m_BuildableName", "SodaMachine");

            GameObject machine = NewObject("SodaMachine", prefabs);
            var buildable = machine.AddComponent<FreeBuildable>();
            Set(buildable, "_definition", new DataIdReference<BuildableDefinition>(250));
            // The definition's prefab is the template's FreeBuildable, and BuildablePrefabs
            // registers that same component under SodaMachine, the key Place is later called with.
            Set(definition, "m_Prefab", buildable);
            machine.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.8f);
            // As children, VendingPlace 1 unit in front and CameraPoint 2 units out at height 1.6
            // move with the placed copy of the machine.
            GameObject place = NewObject("VendingPlace", machine.transform);
            place.transform.localPosition = new Vector3(0f, 0f, 1f);
            GameObject cameraPoint = NewObject("CameraPoint", machine.transform);
            cameraPoint.transform.localPosition = new Vector3(0f, 1.6f, 2f);
            var vending = machine.AddComponent<VendingMachine>();
            Set(vending, "_supplyDefinition", new DataIdReference<ItemDefinition>(150));
            Set(vending, "_vendingPlace", place.transform);
            Set(vending, "_cameraPoint", cameraPoint.transform);
            Set(vending, "_maxQuantity", 10);
            Set(vending, "_additiveQuantity", 10);
            Set(vending, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Restock", 0f) });
            MakeHoverable(machine, vending);
            AddInfoCollider(machine.transform, new Vector3(1.2f, 2f, 1.2f));
            BuildablePrefabs.Add("SodaMachine", buildable);

            NavMesh.AddAreaVolume(StreetArea, NavMesh.GetAreaFromName("Street"));
            GameObject sidewalk = NewObject("Sidewalk", street);
            sidewalk.transform.position = new Vector3(10f, 0f, -11f);
            sidewalk.AddComponent<BoxCollider>().size = new Vector3(30f, 0.1f, 2f);
            var surfaceData = ScriptableObject.CreateInstance<FreeBuildableSurfaceData>();
            // The int 250 converts to a DataIdReference, so the sidewalk surface lists just the
            // SodaMachine definition.
            surfaceData.BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 250 };
            Set(sidewalk.AddComponent<FreeBuildableSurface>(), "_surfaceData", surfaceData);
            // Place looks up Street/Sidewalk, which exists only after the lines above. AddSupplies
            // stocks the placed machine here, once, at build time.
            StreetVendingMachine = Place("SodaMachine", "Street/Sidewalk").GetComponent<VendingMachine>();
            StreetVendingMachine.AddSupplies();

            GameObject customer = NewObject("VendingCustomer", prefabs);
            var animator = customer.AddComponent<Animator>();
            var agent = customer.AddComponent<NavMeshAgent>();
            agent.speed = 1.5f;
            _sodaCan = LitterPrefab(prefabs, "SodaCan");
            // Set returns the object it wrote to, so the nested calls build one SupplyThrashLink
            // that pairs the soda item with the can template.
            var sodaLitter = Set(Set(new CharacterElementTrashManager.SupplyThrashLink(), "_supplyDefinition", new DataIdReference<ItemDefinition>(150)), "_trashPrefab", _sodaCan);
            Set(customer.AddComponent<CharacterElementTrashManager>(), "_supplyThrashLinks", new List<CharacterElementTrashManager.SupplyThrashLink> { sodaLitter });
            var element = customer.AddComponent<TemporaryCharacterElement>();
            Set(element, "_agent", agent);
            Set(element, "_animator", animator);

            GameObject customers = NewObject("VendingMachinesCharacters", street);
            GameObject spawn = NewObject("SpawnPoint", customers.transform);
            // Customers spawn at x 24 on the z −12 walkway, inside StreetArea, whose x range ends
            // at 27.5.
            spawn.transform.position = new Vector3(24f, 0f, -12f);
            var spawner = customers.AddComponent<VendingMachinesCharacters>();
            Set(spawner, "_characterElements", new List<TemporaryCharacterElement> { element });
            Set(spawner, "_spawnPoint", spawn.transform);
            // Minimum and maximum spawn delay are both 7, so the delay has no range to vary in.
            Set(spawner, "_spawnMinDelay", 7f);
            Set(spawner, "_spawnMaxDelay", 7f);
        }

        /// <summary>
        /// A traffic light on the street the cars come in by, whose red line across the road is an obstacle on the
        /// vehicles' layer while yellow or red, and the crossing at the street's end, the junction that takes the
        /// cars on to the lot's entry lane or the storage road and lets one car through every four seconds.
        /// </summary>
        private void BuildTrafficControl(Transform street)
        {
            // GameObject.Find returns null for a missing or inactive object, and GetComponent on
            // that would throw, so this road must be active under that exact path.
            var spawnStreet = GameObject.Find("Roads/SpawnStreet").GetComponent<Spline>();
            GameObject light = NewObject("TrafficLight", street);
            light.transform.position = new Vector3(-42f, 0f, -30f);
            GameObject redLine = NewObject("RedCollider", light.transform);
            // The red line sits on the Vehicle layer, the same layer the ray gun's findable mask
            // uses, and reaches 3 units each side of the light in z.
            redLine.layer = LayerMask.NameToLayer("Vehicle");
            redLine.transform.localPosition = new Vector3(0f, 1f, 0f);
            redLine.AddComponent<BoxCollider>().size = new Vector3(0.5f, 2f, 6f);
            TrafficLight = light.AddComponent<SimpleTrafficLight>();
            // The light starts in the Red state.
            Set(TrafficLight, "currentState", TrafficLight.State.Red);
            Set(TrafficLight, "_redCollider", redLine);

            GameObject crossing = NewObject("Crossing", street);
            crossing.transform.position = new Vector3(-26f, 0f, -30f);
            Crossing = crossing.AddComponent<Intersection>();
            Set(Crossing, "_canBlock", true);
            Set(Crossing, "_blockTime", CrossingBlockSeconds);
            // One connection: cars entering from SpawnStreet leave by either EntryLane or
            // StorageRoad, so StorageRoad must already be set.
            Set(Crossing, "_connections", new List<IntersectionConnection>
            {
                new IntersectionConnection { Entry = spawnStreet, Exit = new List<Spline> { GameObject.Find("Roads/EntryLane").GetComponent<Spline>(), StorageRoad } }
            });
        }

        /// <summary>
        /// A passer-by walks to the crossing on his own. The alley's trigger, when the player walks in, sends a
        /// citizen to the kiosk, where her timeline plays, and tells the homeless man by the "HomelessRun" event to
        /// run off; then it switches itself off.
        /// </summary>
        private void BuildStreetEvents(Transform street)
        {
            GameObject events = NewObject("Events", street);

            GameObject passerBy = NewObject("PasserBy", events.transform);
            // The passer-by starts at x −20 and walks 9 units along z −13 to CrossingPoint at x
            // −11, at speed 1.5.
            passerBy.transform.position = new Vector3(-20f, 0f, -13f);
            GameObject crossingPoint = NewObject("CrossingPoint", events.transform);
            crossingPoint.transform.position = new Vector3(-11f, 0f, -13f);
            var linear = passerBy.AddComponent<CitizenLinearMovable>();
            Set(linear, "_animator", passerBy.AddComponent<Animator>());
            Set(linear, "_citizen", passerBy.transform);
            Set(linear, "_moveToPoint", crossingPoint.transform);
            Set(linear, "_speed", 1.5f);

            GameObject citizen = NewObject("Citizen", events.transform);
            citizen.transform.position = new Vector3(-4f, 0f, -12f);
            GameObject kiosk = NewObject("KioskPoint", events.transform);
            kiosk.transform.position = new Vector3(-4f, 0f, -9f);
            // KioskPoint is 3 units from the citizen's start, straight along z, and is turned 90
            // degrees about y.
            kiosk.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            timeline.name = "CitizenAtKiosk";
            // The single animation track's end is set to 4 seconds; the director holding this
            // timeline is passed to CitizenMovingToPoint as _timeLine.
            timeline.CreateTrack<AnimationTrack>("Citizen").end = 4d;
            var director = citizen.AddComponent<PlayableDirector>();
            director.playableAsset = timeline;
            var moving = citizen.AddComponent<CitizenMovingToPoint>();
            Set(moving, "_speed", 1.5f);
            Set(moving, "_moveToPoint", kiosk.transform);
            Set(moving, "_timeLine", director);
            Set(moving, "_animator", citizen.AddComponent<Animator>());

            GameObject homeless = NewObject("RunningHomeless", events.transform);
            homeless.transform.position = new Vector3(-8f, 0f, -8f);
            homeless.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
            homeless.AddComponent<Animator>();
            var running = homeless.AddComponent<RunningHomeless>();
            var onRun = new UnityEvent();
            // The receiver's _onInvoke holds this persistent call to RunningHomeless._Enable under
            // the id HomelessRun, the same string the alley trigger raises.
            onRun.AddPersistentCall(running, nameof(RunningHomeless._Enable));
            var receiver = homeless.AddComponent<CustomEventReceiver>();
            Set(receiver, "_id", "HomelessRun");
            Set(receiver, "_onInvoke", onRun);

            GameObject trigger = NewObject("AlleyTrigger", events.transform);
            trigger.transform.position = new Vector3(-6f, 1f, -8f);
            // Centred at (−6, 1, −8), the 4 by 2 by 4 box spans x −8 to −4, y 0 to 2 and z −10 to
            // −6; isTrigger makes it report entries instead of blocking.
            var area = trigger.AddComponent<BoxCollider>();
            area.size = new Vector3(4f, 2f, 4f);
            area.isTrigger = true;
            var invoker = trigger.AddComponent<CustomEventInvoker>();
            var onEnter = new UnityEvent();
            onEnter.AddPersistentCall(moving, nameof(CitizenMovingToPoint.StartMoving));
            onEnter.AddPersistentCall(invoker, nameof(CustomEventInvoker.InvokeEvent), "HomelessRun");
            // Persistent calls run in the order added: start the citizen, raise HomelessRun, then
            // deactivate the trigger last, so the first two run before it switches off.
            onEnter.AddPersistentCall(trigger, nameof(GameObject.SetActive), false);
            trigger.AddComponent<UnityEventTrigger>().Action = onEnter;
        }

        private static string StreetLine()
        {
            // Counts every active CharacterNpcController; the pedestrian template under the
            // inactive StreetPrefabs is skipped by FindObjectsOfType.
            return Object.FindObjectsOfType<CharacterNpcController>().Length + " walking";
        }

        private static string VendingLine()
        {
            VendingMachine[] machines = Placed<VendingMachine>();
            // Litter is tested at the point one unit below each Trash. StreetArea spans y −1 to 1,
            // so this takes trash from y 0 to 2, x −22.5 to 27.5 and z −19 to −9. The Litter row
            // at z −7 from BuildTools falls outside it.
            int litter = Object.FindObjectsOfType<Trash>().Count(x => StreetArea.Contains(x.transform.position - Vector3.up));
            // With no placed machine the line reads none. Otherwise each machine gives an entry
            // such as stock 10/10, queue 0, free, joined by bars. The litter count is appended
            // only when above zero. The queue count casts the private _queue field to
            // List<IQueueElement>.
            return (machines.Length == 0 ? "none" : string.Join(" | ", machines.Select(x => "stock " + x.CurrentQuantity + "/" + x.MaxQuantity
                + ", queue " + ((List<IQueueElement>)Get(x, "_queue")).Count + (x.CurrentUser != null ? ", in use" : ", free")))) + (litter > 0 ? " | litter " + litter : "");
        }

        private string TrafficLightLine()
        {
            // With the light at x −42 as built, waiting cars stand between x −57 and the light;
            // CrossingLine's stretch starts where this one ends.
            int waiting = StoppedCars(TrafficLight.transform.position.x - 15f, TrafficLight.transform.position.x);
            return TrafficLight.CurrentState.ToString().ToLowerInvariant() + (waiting > 0 ? " | " + waiting + " waiting" : "");
        }

        /// <summary>Whether the crossing lets the next car through, and the cars it holds on the street's last stretch.</summary>
        private string CrossingLine()
        {
            // Held cars lie between the light and the crossing, x −42 to −26 as built. Blocked
            // means the private _endBlockTime is still later than Time.time.
            int held = StoppedCars(TrafficLight.transform.position.x, Crossing.transform.position.x);
            return ((float)Get(Crossing, "_endBlockTime") > Time.time ? "blocked" : "open") + (held > 0 ? " | " + held + " held" : "");
        }

        /// <summary>The cars standing still on the street in from the spawn point between the two x.</summary>
        private int StoppedCars(float fromX, float toX)
        {
            // A car counts when its z is within 2 of the light's z, its x lies strictly between
            // the bounds and its Rigidbody speed is under 0.1. A car exactly at the light's x is
            // counted by neither line. Every VehicleElement needs a Rigidbody for the speed test.
            return Object.FindObjectsOfType<VehicleElement>().Count(x => Mathf.Abs(x.transform.position.z - TrafficLight.transform.position.z) < 2f && x.transform.position.x > fromX
                && x.transform.position.x < toX && x.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
        }

        private static string StreetEventsLine()
        {
            // These are the paths BuildStreetEvents gave the objects; renaming or deactivating any
            // of them makes Find return null.
            var passerBy = GameObject.Find("Street/Events/PasserBy").transform;
            var crossing = GameObject.Find("Street/Events/CrossingPoint").transform;
            var citizen = GameObject.Find("Street/Events/Citizen");
            var kiosk = GameObject.Find("Street/Events/KioskPoint").transform;
            var homeless = GameObject.Find("Street/Events/RunningHomeless").GetComponent<RunningHomeless>();
            // Within 0.15 of the kiosk counts as arrived; otherwise an Animator LocomotionSpeed
            // above zero reads walking, and zero or less reads waiting.
            string citizenState = Vector3.Distance(citizen.transform.position, kiosk.position) <= 0.15f ? "at the kiosk"
                : citizen.GetComponent<Animator>().GetFloat("LocomotionSpeed") > 0f ? "walking" : "waiting";
            if (citizen.GetComponent<PlayableDirector>().state == PlayState.Playing)
            {
                citizenState += ", timeline playing";
            }

            // The passer-by also counts as arrived within 0.15. The homeless man's state comes
            // from his private _isRunning field.
            return "passer-by " + (Vector3.Distance(passerBy.position, crossing.position) <= 0.15f ? "at the crossing" : "walking")
                + " | citizen " + citizenState + " | homeless " + ((bool)Get(homeless, "_isRunning") ? "running" : "sitting");
        }

        private IEnumerable<KeyValuePair<string, string>> StreetLines()
        {
            // Labels and order are fixed, and each value is computed only when the enumerator
            // reaches its line.
            yield return Line("street", StreetLine());
            yield return Line("street vending", VendingLine());
            yield return Line("traffic light", TrafficLightLine());
            yield return Line("crossing", CrossingLine());
            yield return Line("street events", StreetEventsLine());
        }
    }
}
