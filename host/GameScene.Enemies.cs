/*
 * Builds the parking lot's enemy side once at scene setup, then reads it back as status text.
 * BuildEnemies fills a hidden prefab holder with the fence buildable and the vandal and homeless
 * templates. It also builds each area's fence sockets and the graffiti spots, and wires a spawn
 * point, the enemies manager and the scene's security system, mostly by writing private fields by
 * name with Set. The fence places from BuildFenceLines go into one path searcher, shared by the
 * enemies manager and the security system. EnemyLines reports the live objects: one enemy, each
 * bought area's fences, sprayed graffiti and the security bar. Because Areas reads the upgrades
 * manager, ParkingUpgrades must be set before BuildEnemies runs.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Utils;
using _Project.Scripts.Runtime.Common.Utilites.Materials;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.GUi.Security;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem;
using RenvaVo;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace Host
{
    /// <summary>
    /// Enemies: the fence line of each parking area (four fence sockets, each with the gap a vandal walks through
    /// while it is empty; three fences built in the first area), the graffiti spots on the lot's walls, the vandal
    /// and the homeless person as prefabs of the enemies' fabric, their spawn point, the enemies manager with the
    /// fence places, the security system's bars (a lower share of security, more frequent enemies) and the
    /// security bar on the HUD.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// The definition's m_Id, the fence buildable's reference and every socket's list of
        /// allowed definitions all read this one constant, so they stay equal when it changes.
        /// </summary>
        public const int FenceDefinition = 231;

        /// <summary>
        /// Sockets of the first area that get a fence at setup, counted from socket 0. With the
        /// four sockets of FenceX, 3 leaves socket 3 as the first area's only gap. A value above
        /// FenceX.Length would name a socket that BuildFenceLines never creates.
        /// </summary>
        public const int FencesBuilt = 3;

        /// <summary>The x of each fence socket in an area, on the line at z = 16 behind the bays.</summary>
        public static readonly float[] FenceX = { -14f, -8f, -2f, 4f };

        /// <summary>Security from (%) and the seconds between enemies from there.</summary>
        public static readonly (int min, float seconds)[] SecurityBars = { (0, 100f), (25, 200f), (50, 300f), (75, 400f) };

        /// <summary>The graffiti spots: where, the office level whose walls they are on.</summary>
        public static readonly (Vector3 position, int office)[] GraffitiSpots = { (new Vector3(-16f, 0f, 14f), 0), (new Vector3(10f, 0f, 14f), 0), (new Vector3(-16f, 0f, 6f), 1), (new Vector3(-16f, 0f, -2f), 2) };

        /// <summary>
        /// Written as ReputationAmount into every spot's GraffitiReputation. It is negative, and
        /// the same for all spots.
        /// </summary>
        public const int GraffitiReputation = -5;

        /// <summary>The damage a homeless person does to a car: the kind, its chance (from the roll), and its cost to the player.</summary>
        public static readonly (CarDamageType type, int roll, int cost)[] CarDamages = { (CarDamageType.WheelDamage, 0, -100), (CarDamageType.DoorDamage, 50, -150) };

        /// <summary>
        /// Inactive parent of the fence and enemy templates, so the templates under it never act in
        /// the scene themselves.
        /// </summary>
        private Transform _enemyPrefabs;

        public EnemiesManager EnemiesManager { get; private set; }

        /// <summary>
        /// A ScriptableObject created at run time. It lists the vandal and then the homeless
        /// template, the same order as the indexes 0 and 1 that EnemyPrefab writes into them.
        /// </summary>
        public EnemiesFabric EnemiesFabric { get; private set; }

        public VandalEnemy VandalPrefab { get; private set; }

        public HomelessEnemy HomelessPrefab { get; private set; }

        /// <summary>
        /// The only spawn point given to the manager's data: (-30, 0, 20) under World, facing +x.
        /// </summary>
        public Transform EnemySpawn { get; private set; }

        /// <summary>
        /// EnemyLines names the bar's colour by comparing this image's colour with exact Color
        /// values.
        /// </summary>
        public Image SecurityFill { get; private set; }

        /// <summary>
        /// Read by reflection on each use. BuildFenceLines and FencesLine both walk it in its own
        /// order, so the n-th EmptyPlaces belongs to the n-th area.
        /// </summary>
        private List<ParkingArea> Areas => (List<ParkingArea>)Get(ParkingUpgrades, "parkingAreas");

        private void BuildEnemies()
        {
            // The holder is made inactive before anything is parented to it, so no template is
            // active even briefly.
            GameObject prefabs = NewObject("EnemyPrefabs");
            prefabs.SetActive(false);
            _enemyPrefabs = prefabs.transform;
            // Registered under the same name that BuildFenceLines later passes to Place, so this
            // must come first.
            BuildablePrefabs.Add("Fence", FencePrefab());
            List<EmptyPlaces> places = BuildFenceLines();
            List<GraffitiData> spots = BuildGraffitiSpots();

            // Vandal gets index 0. Its spray can is a hidden child, shown or hidden through the
            // View set below.
            VandalPrefab = EnemyPrefab<VandalEnemy>("Vandal", 0);
            GameObject spray = NewObject("SprayCan", VandalPrefab.transform);
            spray.SetActive(false);
            Set(VandalPrefab, "_sprayCanView", spray.AddComponent<View>());
            HomelessPrefab = HomelessEnemyPrefab();

            EnemySpawn = NewObject("EnemySpawn", GameObject.Find("World").transform).transform;
            EnemySpawn.position = new Vector3(-30f, 0f, 20f);
            EnemySpawn.rotation = Quaternion.LookRotation(Vector3.right);

            GameObject manager = NewObject("EnemiesManager");
            var paths = manager.AddComponent<EnemiesPathSearching>();
            Set(paths, "_emptyPlaces", places);
            // Created at run time rather than loaded, then named so it can be told apart.
            EnemiesFabric = ScriptableObject.CreateInstance<EnemiesFabric>();
            EnemiesFabric.name = "EnemiesFabric";
            Set(EnemiesFabric, "_enemies", new List<BasicEnemy> { VandalPrefab, HomelessPrefab });
            EnemiesManager = manager.AddComponent<EnemiesManager>();
            // The manager's data holds a 10 s CheckingPercentageDelay, the single spawn point and
            // the graffiti spots built above.
            Set(EnemiesManager, "_data", new EnemyData { CheckingPercentageDelay = 10f, SpawnPoints = { EnemySpawn }, Grafitti = spots });
            Set(EnemiesManager, "_enemies", EnemiesFabric);
            Set(EnemiesManager, "_enemiesPath", paths);
            // The homeless template is also set as the manager's _testHomeless.
            Set(EnemiesManager, "_testHomeless", HomelessPrefab);

            // The scene's existing SecuritySystem is found by type and given the same path
            // searcher as the enemies manager.
            var security = Object.FindObjectOfType<SecuritySystem>();
            Set(security, "_pathSearching", paths);
            var data = (SecurityData)Get(security, "_data");
            // Each bar ends where the next begins, and the last ends at 100. SecurityBars thus
            // gives 0-25 every 100 s, 25-50 every 200 s, 50-75 every 300 s and 75-100 every 400 s.
            // The bars are appended to whatever the data already holds.
            for (int i = 0; i < SecurityBars.Length; i++)
            {
                int max = i + 1 < SecurityBars.Length ? SecurityBars[i + 1].min : 100;
                data.Bars.Add(new SecurityBarPercentage { MinPercentage = SecurityBars[i].min, MaxPercentage = max, Regularity = SecurityBars[i].seconds });
            }

            BuildSecurityBar();
        }

        /// <summary>A fence: a buildable for the fence sockets with 100 health.</summary>
        private StructureBuildable FencePrefab()
        {
            GameObject fence = NewObject("Fence", _enemyPrefabs);
            var buildable = fence.AddComponent<StructureBuildable>();
            var definition = ScriptableObject.CreateInstance<BuildableDefinition>();
            definition.name = "Fence";
            // The definition keeps the prefab, and the buildable points back to the definition by
            // id rather than by object.
            Set(definition, "m_Id", FenceDefinition);
            Set(definition, "m_BuildableName", "Fence");
            Set(definition, "m_Prefab", buildable);
            Set(buildable, "_definition", new DataIdReference<BuildableDefinition>(FenceDefinition));
            Set(buildable, "_materialEffect", fence.AddComponent<MaterialEffect>());
            // The box is 6 wide, 2 high and 0.2 thick, centred 1 up so it stands on the ground.
            // The width equals the 6-unit step between FenceX sockets (-14, -8, -2, 4), so
            // neighbouring fences meet edge to edge.
            var body = fence.AddComponent<BoxCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            body.size = new Vector3(6f, 2f, 0.2f);
            Set(fence.AddComponent<Fence>(), "_buildable", buildable);
            return buildable;
        }

        /// <summary>
        /// Each area's fence line: its sockets, each with the gap that shows while it holds no fence, built on only
        /// once the area is bought. The first area's first three sockets hold fences.
        /// </summary>
        private List<EmptyPlaces> BuildFenceLines()
        {
            var places = new List<EmptyPlaces>();
            foreach (ParkingArea area in Areas)
            {
                // One Fences object per area, under the area, so the sockets' positions below are
                // local to the area's line.
                GameObject line = NewObject("Fences", area.transform);
                var areaPlaces = new EmptyPlaces();
                var sockets = new Socket[FenceX.Length];
                for (int i = 0; i < FenceX.Length; i++)
                {
                    GameObject socketObject = NewObject("FenceSocket" + i, line.transform);
                    socketObject.transform.localPosition = new Vector3(FenceX[i], 0f, 16f);
                    sockets[i] = socketObject.AddComponent<Socket>();
                    // Each socket accepts only the fence definition id.
                    Set(sockets[i], "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { FenceDefinition } });
                    GameObject gap = NewObject("Gap", socketObject.transform);
                    areaPlaces.EmptyFences.Add(gap.AddComponent<EmptyFencePlace>());
                    // The gap object is handed to the socket's event component as its _fence. The
                    // gap is also the EmptyFencePlace the path searcher gets.
                    Set(socketObject.AddComponent<SocketBuildableGameObjectEvents>(), "_fence", gap);
                }

                var structure = line.AddComponent<SocketsStructure>();
                // IsEnabled copies IsPurchased at build time only. Nothing here updates it when an
                // area is bought later.
                structure.IsEnabled = area.IsPurchased;
                Set(structure, "_sockets", sockets);
                area.Structures.Add(structure);
                places.Add(areaPlaces);
            }

            // The path resolves to the object named ParkingArea, so these fences go into the first
            // area's sockets 0 to FencesBuilt - 1.
            for (int i = 0; i < FencesBuilt; i++)
            {
                Place("Fence", "ParkingArea/Fences/FenceSocket" + i);
            }

            return places;
        }

        /// <summary>
        /// The graffiti spots: the point a vandal sprays from and the graffiti, hidden until sprayed, that the player
        /// cleans with the interact input; it costs reputation while it shows.
        /// </summary>
        private List<GraffitiData> BuildGraffitiSpots()
        {
            Transform holder = NewObject("GraffitiSpots", GameObject.Find("World").transform).transform;
            var spots = new List<GraffitiData>();
            for (int i = 0; i < GraffitiSpots.Length; i++)
            {
                // Spots are numbered from 1, and these names are what EnemyLines lists for sprayed
                // graffiti.
                GameObject spot = NewObject("Spot" + (i + 1), holder);
                spot.transform.position = GraffitiSpots[i].position;
                GameObject point = NewObject("SprayPoint", spot.transform);
                // The spray point sits 1.5 along the spot's local x. It becomes the spot's
                // _moveToPoint.
                point.transform.localPosition = new Vector3(1.5f, 0f, 0f);
                GameObject graffiti = NewObject("Graffiti", spot.transform);
                graffiti.transform.localPosition = new Vector3(0f, 1.5f, 0f);
                // A thin plate, 0.1 deep, 1.5 high and 2 wide, raised 1.5 so it sits on the wall;
                // it is what the hover and interaction use.
                graffiti.AddComponent<BoxCollider>().size = new Vector3(0.1f, 1.5f, 2f);
                var reputation = graffiti.AddComponent<GraffitiReputation>();
                Set(reputation, "ReputationAmount", GraffitiReputation);
                var interactable = graffiti.AddComponent<GraffitiInteractable>();
                Set(interactable, "_reputationData", reputation);
                // One Interact entry labelled Clean; the same GraffitiReputation is linked into
                // the interactable.
                Set(interactable, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Clean", 0f) });
                MakeHoverable(graffiti, interactable);
                var data = spot.AddComponent<GraffitiData>();
                Set(data, "_officeIndex", GraffitiSpots[i].office);
                Set(data, "_moveToPoint", point.transform);
                Set(data, "_view", graffiti.AddComponent<View>());
                Set(data, "_interactable", interactable);
                Set(data, "_materials", new List<Material> { new Material((Shader)null) { name = "Tag1" }, new Material((Shader)null) { name = "Tag2" } });
                Set(data, "_projector", graffiti.AddComponent<DecalProjector>());
                // Hidden only after every component is added and wired, so the spot starts clean.
                graffiti.SetActive(false);
                spots.Add(data);
            }

            return spots;
        }

        /// <summary>
        /// What both enemies are made of: a body the bat hits, a walker on the navmesh, an animator, their sounds,
        /// and the trigger, on while they hit a fence, that makes them run when the player comes near.
        /// </summary>
        private T EnemyPrefab<T>(string name, int index) where T : BasicEnemy
        {
            GameObject enemy = NewObject(name, _enemyPrefabs);
            // The capsule is centred one unit up so the body stands on the ground.
            enemy.AddComponent<CapsuleCollider>().center = Vector3.up;
            var agent = enemy.AddComponent<NavMeshAgent>();
            agent.speed = 3.5f;
            var source = enemy.AddComponent<AudioSource>();
            var sounds = enemy.AddComponent<EnemySounds>();
            Set(sounds, "_source", source);
            Set(sounds, "_hitClips", new List<AudioClip> { Clip("enemy_hit", 0.5f) });
            Set(sounds, "_brokeFenceClips", new List<AudioClip> { Clip("fence_hit", 0.5f) });
            Set(sounds, "_brokeWheel", Clip("car_wrecking", 1f));
            var hit = enemy.AddComponent<EnemyTrigger>();
            Set(hit, "_sounds", sounds);
            GameObject recognition = NewObject("Recognition", enemy.transform);
            var area = recognition.AddComponent<SphereCollider>();
            area.isTrigger = true;
            // A 3-unit sphere trigger, inactive in the template; the enemy keeps it as its
            // temporary trigger.
            area.radius = 3f;
            var temporary = recognition.AddComponent<EnemyTemporaryTrigger>();
            recognition.SetActive(false);

            // T is added after the shared parts, so every field written below already refers to an
            // existing component.
            var component = enemy.AddComponent<T>();
            Set(component, "_index", index);
            // Each enemy gets its own EnemyStatesData with layers Street then Parking and a fresh
            // DamageData, which only the homeless fills later.
            Set(component, "_statesData", new EnemyStatesData { FirstLayer = "Street", SecondLayer = "Parking", DamageData = new DamageData() });
            Set(component, "_sounds", sounds);
            Set(component, "_agent", agent);
            Set(component, "_animator", enemy.AddComponent<Animator>());
            Set(component, "_trigger", hit);
            Set(component, "_temporaryTrigger", temporary);
            return component;
        }

        /// <summary>The homeless person: its damage table, and the wheel or the door it carries off.</summary>
        private HomelessEnemy HomelessEnemyPrefab()
        {
            HomelessEnemy homeless = EnemyPrefab<HomelessEnemy>("Homeless", 1);
            var damages = new List<CarDamageData>();
            foreach (var (type, roll, cost) in CarDamages)
            {
                // The table is copied as given: wheel damage with Percentage 0 and cost -100, door
                // damage with 50 and -150.
                damages.Add(new CarDamageData { Type = type, Percentage = roll, Cost = cost });
            }

            // Reaches into the states data that EnemyPrefab created, so it must run after that
            // call.
            Set(((EnemyStatesData)Get(homeless, "_statesData")).DamageData, "_carDamage", damages);
            GameObject hands = NewObject("Hands", homeless.transform);
            // The hands sit 1 up and 0.4 forward. They are both the destination finder and the
            // parent of the carried wheel and door.
            hands.transform.localPosition = new Vector3(0f, 1f, 0.4f);
            Set(homeless, "_destinationFinder", hands.transform);
            GameObject wheel = NewObject("CarriedWheel", hands.transform);
            wheel.SetActive(false);
            Set(homeless, "_wheelView", wheel.AddComponent<View>());
            GameObject door = NewObject("CarriedDoor", hands.transform);
            var renderer = door.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { new Material((Shader)null) { name = "DoorPaint" } };
            // materialID 0 points at the renderer's single DoorPaint material, the only slot it
            // has.
            Set(door.AddComponent<MaterialColorPicker>(), "_meshDataArray", new List<MaterialColorPicker.MeshData> { new MaterialColorPicker.MeshData { meshRenderer = renderer, materialID = 0 } });
            door.SetActive(false);
            Set(homeless, "_doorView", door.AddComponent<View>());
            return homeless;
        }

        /// <summary>The security bar: its fill, red below a quarter, yellow to a half, green above.</summary>
        private void BuildSecurityBar()
        {
            GameObject canvas = NewObject("SecurityUI");
            GameObject bar = NewObject("SecurityBar", canvas.transform);
            SecurityFill = NewObject("Fill", bar.transform).AddComponent<Image>();
            SecurityFill.type = Image.Type.Filled;
            var viewer = bar.AddComponent<SecurityViewer>();
            Set(viewer, "_imageFill", SecurityFill);
            // Colour views listed from full (1) down to a quarter (0.25).
            Set(viewer, "_colorViews", new List<BarColorView>
            {
                new BarColorView { EnergyColor = Color.green, Percentage = 1f },
                new BarColorView { EnergyColor = Color.yellow, Percentage = 0.5f },
                new BarColorView { EnergyColor = Color.red, Percentage = 0.25f }
            });
        }

        /// <summary>The enemy and what it does, the fences' health, the graffiti and the security bar.</summary>
        private IEnumerable<KeyValuePair<string, string>> EnemyLines()
        {
            yield return Line("enemy", EnemyLine());
            yield return Line("fences", FencesLine());
            IEnumerable<string> sprayed = GameObject.Find("World/GraffitiSpots").GetComponentsInChildren<GraffitiData>().Where(x => x.IsOccupied).Select(x => x.name);
            // DefaultIfEmpty turns no sprayed spot into the single word none.
            yield return Line("graffiti", string.Join(", ", sprayed.DefaultIfEmpty("none")));
            // Any colour other than exact green or yellow, including the image's starting colour,
            // is reported as red.
            string colour = SecurityFill.color == Color.green ? "green" : SecurityFill.color == Color.yellow ? "yellow" : "red";
            // fillAmount 0.5 prints as 50%. The manager's current waiting time is read by
            // reflection.
            yield return Line("security bar", Mathf.RoundToInt(SecurityFill.fillAmount * 100f) + "% " + colour + " | enemies every " + Get(EnemiesManager, "_waitingForEnemyTime") + " s");
        }

        private static string EnemyLine()
        {
            // Only the first enemy returned is reported, so with two enemies on the lot one of
            // them is left out.
            BasicEnemy enemy = Object.FindObjectsOfType<BasicEnemy>().FirstOrDefault();
            if (!enemy)
            {
                return "none";
            }

            // Any enemy that is not a vandal is reported as homeless.
            bool vandal = enemy is VandalEnemy;
            string doing;
            switch (enemy.CurrentStateID)
            {
                case EnemyState.MOVE_TO_PARKING:
                    doing = "walking to a fence";
                    break;
                case EnemyState.FENCE_REACTION:
                    doing = "hitting a fence";
                    break;
                case EnemyState.PREPARE_TO_DAMAGE:
                    doing = vandal ? "walking to a graffiti spot" : "walking to a car";
                    break;
                case EnemyState.DAMAGE:
                    doing = vandal ? "spraying graffiti" : "wrecking a car";
                    break;
                case EnemyState.RUN_FROM_PLAYER:
                    doing = "running away";
                    break;
                // Every state not listed above is reported as leaving.
                default:
                    doing = "leaving";
                    break;
            }

            return (vandal ? "vandal" : "homeless") + " " + doing;
        }

        /// <summary>Each bought area's fences by health, a gap where none stands.</summary>
        private string FencesLine()
        {
            var areas = new List<string>();
            foreach (ParkingArea area in Areas.Where(x => x.IsPurchased))
            {
                // Inactive gaps are included, so each socket gives one entry. If three fences
                // stand at 100 health, the first area reads area 1 100 100 100 gap.
                IEnumerable<string> fences = area.transform.Find("Fences").GetComponentsInChildren<EmptyFencePlace>(true)
                    .Select(x => x.Fence ? x.Fence.CurrentHealth.ToString() : "gap");
                // Area IDs are printed from 1.
                areas.Add("area " + (area.ID + 1) + " " + string.Join(" ", fences));
            }

            return string.Join(", ", areas);
        }
    }
}
