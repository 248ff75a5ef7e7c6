/*
 * Builds the reputation and income side of the scene and reads it back. BuildReputation first
 * creates the reputation manager with one level per threshold, the global trash, graffiti and
 * damage managers, and the building and parking managers. It then builds the item database, the
 * parking area and the HUD panel, in that order. BuildItemDatabase makes three buildable templates
 * and numbers them as items 101–103 and buildables 201–203; sockets, surfaces, cheat keys and
 * quests refer to these numbers. Place instantiates a template onto a socket or a surface, and the
 * Line methods turn the HUD texts and placed bays into report strings.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.GUi.Reputation;
using _Project.Scripts.Runtime.IncomeSystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.InventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// Reputation and income: the reputation manager with its level thresholds, the global trash, graffiti and
    /// vehicle-damage reputation managers, the reputation panel and the new-level pop on the HUD, the item database
    /// with the reputation and income table, and a parking area with one bay socket and a decor zone. The bay, a
    /// lamp that attaches to it and a bench for the decor zone are prefabs that the building places.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>Reputation needed for each level, from level 1.</summary>
        public static readonly int[] ReputationThresholds = { 0, 20, 50, 100, 200 };

        /// <summary>The prefabs the building places, by name.</summary>
        public Dictionary<string, Buildable> BuildablePrefabs { get; } = new Dictionary<string, Buildable>();

        /// <summary>
        /// Set by BuildItemDatabase. The prefab helpers here and the trash props read it, so they
        /// get null if they run before it.
        /// </summary>
        public ReputationIncomeDatabase ReputationIncomeDatabase { get; private set; }

        public TextMeshProUGUI ReputationLevelText { get; private set; }

        public TextMeshProUGUI ReputationAmountText { get; private set; }

        public Image ReputationFill { get; private set; }

        public ReputationElementUI GarbageRow { get; private set; }

        public ReputationElementUI GraffitiRow { get; private set; }

        public ReputationElementUI DamageRow { get; private set; }

        public TextMeshProUGUI NewLevelText { get; private set; }

        public Animator NewLevelAnimator { get; private set; }

        private void BuildReputation()
        {
            var reputation = NewObject("ReputationManager").AddComponent<ReputationManager>();
            // Level indices start at 1, so thresholds 0, 20, 50, 100 and 200 become levels 1 to 5;
            // for example, level 3 needs 50.
            for (int i = 0; i < ReputationThresholds.Length; i++)
            {
                AddTo(reputation, "_reputationLevels", new ReputationLevel { LevelIndex = i + 1, NecessaryReputationAmount = ReputationThresholds[i] });
            }

            var trash = NewObject("GlobalTrashManager").AddComponent<GlobalTrashManager>();
            Set(trash, "MinObjectReputation", -50);
            Set(trash, "MaxObjectReputation", 0);
            NewObject("GlobalGraffitiReputationManager").AddComponent<GlobalGraffitiReputationManagerManager>();
            NewObject("GlobalVehicleDamageReputationManager").AddComponent<GlobalVehicleDamageReputationManager>();
            NewObject("BuildingManager").AddComponent<BuildingManager>();
            NewObject("ParkingLotManager").AddComponent<ParkingLotManager>();

            // These three run in this order. BuildItemDatabase creates the table and the templates
            // first, and the sockets and surface in BuildParkingArea accept ids 201 and 202 from
            // it.
            BuildItemDatabase();
            BuildParkingArea();
            BuildReputationHud();
        }

        /// <summary>
        /// The bay, the bench and the lamp as items and buildables, and their reputation and income: a bay earns
        /// its Reputation value as base $/h; a bench adds its Reputation to the reputation and its Income to the
        /// decor income around it; a lamp adds its Reputation value to the $/h of the bay it is attached to.
        /// </summary>
        private void BuildItemDatabase()
        {
            // Created before the templates, because BayPrefab, DecorPrefab and LampPrefab hand
            // this table to their income and reputation components.
            ReputationIncomeDatabase = ScriptableObject.CreateInstance<ReputationIncomeDatabase>();
            Set(ReputationIncomeDatabase, "TrashReputationData", Record<TrashReputationData>(("Reputation", -3)));
            Set(ReputationIncomeDatabase, "VehicleDamageReputationData", Record<VehicleDamageReputationData>(("Reputation", -10)));
            var database = NewObject("ItemDatabase").AddComponent<ItemDatabase>();

            GameObject prefabs = NewObject("Prefabs");
            // The holder is inactive, so the templates under it are inactive in the hierarchy.
            // Place instantiates them without a parent, so the copies come out active.
            prefabs.SetActive(false);
            // Dictionary.Add throws on a duplicate name, so this method can run only once per
            // scene object.
            BuildablePrefabs.Add("ParkingLot", BayPrefab(prefabs.transform));
            BuildablePrefabs.Add("Bench", DecorPrefab(prefabs.transform));
            BuildablePrefabs.Add("LotLamp", LampPrefab(prefabs.transform));

            // id runs from 1 to 3: ParkingLot gets item 101 and buildable 201, Bench gets 102 and
            // 202, and LotLamp gets 103 and 203.
            int id = 1;
            foreach (var (name, income, reputationAmount) in new[] { ("ParkingLot", 12f, 0), ("Bench", 5f, 25), ("LotLamp", 4f, 0) })
            {
                var item = ScriptableObject.CreateInstance<ItemDefinition>();
                item.name = name;
                Set(item, "m_Id", 100 + id);
                Set(item, "m_ItemName", name);
                var buildable = ScriptableObject.CreateInstance<BuildableDefinition>();
                buildable.name = name;
                Set(buildable, "m_Id", 200 + id);
                Set(buildable, "m_BuildableName", name);
                Set(buildable, "m_Prefab", BuildablePrefabs[name]);
                // The template points back at its own buildable id; for ParkingLot that makes item
                // 101, buildable 201 and the template refer to each other.
                Set(BuildablePrefabs[name], "_definition", new DataIdReference<BuildableDefinition>(200 + id));
                // Each database slot pairs an item id with its buildable id, for example 101 with
                // 201.
                AddTo(database, "_databaseSlot", new ItemDatabaseSlot { ItemDefinition = 100 + id, BuildableDefinition = 200 + id });
                // Each item gets an Income and a Reputation value from the tuple: ParkingLot 12
                // and 0, Bench 5 and 25, LotLamp 4 and 0.
                ReputationIncomeDatabase.ItemsReputation.Add(Record<ReputationIncomeObject>(
                    ("Definition", new DataIdReference<ItemDefinition>(100 + id)),
                    ("Data", Record<ReputationIncomeObjectData>(("Income", income), ("Reputation", reputationAmount)))));
                id++;
            }
        }

        /// <summary>
        /// The bay template is a StructureBuildable that fills a socket. It has a 3 × 0.1 × 5 trash
        /// zone, a park position, income managers fed by the table, and a lamp socket that accepts
        /// only buildable 203, the lamp.
        /// </summary>
        private Buildable BayPrefab(Transform holder)
        {
            GameObject bay = NewObject("ParkingLot", holder);
            var buildable = bay.AddComponent<StructureBuildable>();
            GameObject zone = NewObject("TrashZone", bay.transform);
            zone.AddComponent<BoxCollider>().size = new Vector3(3f, 0.1f, 5f);
            zone.AddComponent<TrashZone>();
            GameObject parkPosition = NewObject("ParkPosition", bay.transform);
            Set(bay.AddComponent<ParkingLot>(), "_lotParkPositions", parkPosition.transform);
            Set(bay.AddComponent<ObjectIncomeManager>(), "_reputationIncomeDatabase", ReputationIncomeDatabase);
            // The bay's SocketIncomeManager uses the Decor category, the same category the lamp's
            // AttachmentIncomeManager gets.
            Set(bay.AddComponent<SocketIncomeManager>(), "Category", IncomeModifierCategory.Decor);
            GameObject lampSocket = NewObject("LampSocket", bay.transform);
            // (1.5, 0, 2.5) is half of the trash zone's 3 by 5 footprint, so the lamp socket sits
            // at its corner.
            lampSocket.transform.localPosition = new Vector3(1.5f, 0f, 2.5f);
            Set(lampSocket.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 203 } });
            Set(bay.AddComponent<SocketsStructure>(), "_sockets", new[] { lampSocket.GetComponent<Socket>() });
            // The info collider covers the same 3 × 5 footprint as the trash zone, 1 unit tall.
            AddInfoCollider(bay.transform, new Vector3(3f, 1f, 5f));
            return buildable;
        }

        /// <summary>
        /// The bench template is a FreeBuildable, so Place can only put it on a surface such as the
        /// decor zone; the cast for sockets would fail.
        /// </summary>
        private Buildable DecorPrefab(Transform holder)
        {
            GameObject bench = NewObject("Bench", holder);
            var buildable = bench.AddComponent<FreeBuildable>();
            Set(bench.AddComponent<FixedAmountReputationManager>(), "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(bench.AddComponent<BuildingDecorIncomeModifier>(), "_reputationIncomeDatabase", ReputationIncomeDatabase);
            return buildable;
        }

        /// <summary>
        /// The lamp template is a StructureBuildable, so Place can fit it into a bay's LampSocket.
        /// </summary>
        private Buildable LampPrefab(Transform holder)
        {
            GameObject lamp = NewObject("LotLamp", holder);
            var buildable = lamp.AddComponent<StructureBuildable>();
            var income = lamp.AddComponent<AttachmentIncomeManager>();
            Set(income, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(income, "Category", IncomeModifierCategory.Decor);
            return buildable;
        }

        /// <summary>
        /// The area's ground with one bay socket, and the decor zone whose decor income the area's bays share.
        /// </summary>
        private void BuildParkingArea()
        {
            GameObject area = NewObject("ParkingArea");
            GameObject ground = NewObject("Ground", area.transform);
            GameObject lotSocket = NewObject("LotSocket", ground.transform);
            // The lot socket sits 10 units along z on the ground and accepts only buildable 201,
            // the bay.
            lotSocket.transform.localPosition = new Vector3(0f, 0f, 10f);
            Set(lotSocket.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 201 } });
            lotSocket.AddComponent<ParkingLotSocket>();
            Set(ground.AddComponent<SocketsStructure>(), "_sockets", new[] { lotSocket.GetComponent<Socket>() });

            GameObject decor = NewObject("DecorZone", area.transform);
            // The decor zone sits 6 units to the side at the same depth. It is a 4 × 10 surface
            // that accepts only buildable 202, the bench.
            decor.transform.localPosition = new Vector3(6f, 0f, 10f);
            decor.AddComponent<BoxCollider>().size = new Vector3(4f, 0.1f, 10f);
            var surfaceData = ScriptableObject.CreateInstance<FreeBuildableSurfaceData>();
            surfaceData.BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 202 };
            Set(decor.AddComponent<FreeBuildableSurface>(), "_surfaceData", surfaceData);
            var decorIncome = decor.AddComponent<DecorIncomeModifierManager>();
            // The area's SocketIncomeBridge is given the decor zone's income manager in its list.
            Set(area.AddComponent<SocketIncomeBridge>(), "_decorIncomeModifierManagers", new List<DecorIncomeModifierManager> { decorIncome });
        }

        private void BuildReputationHud()
        {
            Transform hud = GameObject.Find("HUD").transform;
            GameObject panel = NewObject("ReputationPanel", hud);
            ReputationLevelText = NewObject("Level", panel.transform).AddComponent<TextMeshProUGUI>();
            ReputationAmountText = NewObject("Amount", panel.transform).AddComponent<TextMeshProUGUI>();
            ReputationFill = NewObject("Fill", panel.transform).AddComponent<Image>();
            // The Filled image type makes fillAmount draw the bar; ReputationLine reads fillAmount
            // back as a percentage.
            ReputationFill.type = Image.Type.Filled;
            GarbageRow = ReputationRow(panel, "Garbage");
            GraffitiRow = ReputationRow(panel, "Graffiti");
            DamageRow = ReputationRow(panel, "Damage");
            var viewer = panel.AddComponent<ReputationDataViewer>();
            Set(viewer, "_textLevelAmount", ReputationLevelText);
            Set(viewer, "_textReputationAmount", ReputationAmountText);
            Set(viewer, "_filledImage", ReputationFill);
            Set(viewer, "_garbage", GarbageRow);
            Set(viewer, "_graffiti", GraffitiRow);
            Set(viewer, "_damage", DamageRow);

            GameObject pop = NewObject("NewReputationLevel", hud);
            NewLevelText = NewObject("Number", pop.transform).AddComponent<TextMeshProUGUI>();
            NewLevelAnimator = pop.AddComponent<Animator>();
            var notification = pop.AddComponent<NewReputationLevelNotification>();
            notification._numberText = NewLevelText;
            // The number text is assigned through the notification's public field, and the
            // animator through Set.
            Set(notification, "_animator", NewLevelAnimator);
        }

        /// <summary>
        /// Makes a named row under the panel. ReputationLine later reads the row's Amount text back
        /// from _amount.
        /// </summary>
        private static ReputationElementUI ReputationRow(GameObject panel, string name)
        {
            GameObject row = NewObject(name, panel.transform);
            var element = row.AddComponent<ReputationElementUI>();
            Set(element, "_amount", NewObject("Amount", row.transform).AddComponent<TextMeshProUGUI>());
            return element;
        }

        /// <summary>
        /// What the building's placement does, as the level's designer sets a piece up: makes the named prefab
        /// and adds it to the socket or the surface at the path.
        /// </summary>
        public Buildable Place(string prefab, string path)
        {
            // path is a GameObject.Find path, for example "ParkingArea/Ground/LotSocket". An
            // unknown path gives null and the next line throws, as does an unknown prefab name,
            // which throws KeyNotFoundException.
            GameObject target = GameObject.Find(path);
            // The copy takes the target's world position and rotation.
            Buildable buildable = Object.Instantiate(BuildablePrefabs[prefab], target.transform.position, target.transform.rotation);
            if (target.TryGetComponent(out Socket socket))
            {
                // A socket needs a StructureBuildable, such as "ParkingLot" on the lot socket or
                // "LotLamp" on a bay's LampSocket. A "Bench" here fails the cast.
                socket.SocketsStructure.AddPart((StructureBuildable)buildable, socket);
            }
            else
            {
                // Without a Socket, the target must carry a FreeBuildableSurface and the piece
                // must be a FreeBuildable, for example "Bench" on "ParkingArea/DecorZone".
                target.GetComponent<FreeBuildableSurface>().AddPart((FreeBuildable)buildable);
            }

            return buildable;
        }

        private string ReputationLine()
        {
            // fillAmount is scaled to a whole percent, for example 0.4 gives "bar 40%". The level
            // and amount are copied from the HUD texts as they are shown.
            string line = "level " + ReputationLevelText.text + " | " + ReputationAmountText.text + " | bar " + Mathf.RoundToInt(ReputationFill.fillAmount * 100f) + "%";
            foreach (var (name, row) in new[] { ("trash", GarbageRow), ("graffiti", GraffitiRow), ("damage", DamageRow) })
            {
                // Only active rows are appended, so a hidden row adds nothing to the line.
                if (row.IsActive)
                {
                    line += " | " + name + " " + ((TextMeshProUGUI)Get(row, "_amount")).text;
                }
            }

            return line;
        }

        private string NewLevelLine()
        {
            // An empty number text is reported as "none"; otherwise the text itself is returned.
            return NewLevelText.text.Length == 0 ? "none" : NewLevelText.text;
        }

        private static string ParkingLotsLine()
        {
            ParkingLot[] lots = Placed<ParkingLot>();
            // Each placed bay adds "bay <Index> <GetCostPerHour()>$/h", separated by commas. With
            // no bays the line reads "none".
            return lots.Length == 0 ? "none" : string.Join(", ", lots.Select(x => "bay " + x.Index + " " + x.GetCostPerHour() + "$/h"));
        }

        /// <summary>The pieces of a kind on the scene, without the building's preview, which stands on the preview layer.</summary>
        private static T[] Placed<T>() where T : Component
        {
            // Reads the preview layer from the IBuildingManager in the ServiceLocator, so a
            // building manager must be available there before any Line method runs.
            int preview = ServiceLocator.Get<IBuildingManager>().BuildablePreviewLayer;
            return Object.FindObjectsOfType<T>().Where(x => x.gameObject.layer != preview).ToArray();
        }

        /// <summary>
        /// Creates a T and sets each named field in the given order. This lets nested records, such
        /// as the Income and Reputation data inside a ReputationIncomeObject, be written inline.
        /// </summary>
        private static T Record<T>(params (string field, object value)[] fields) where T : new()
        {
            var record = new T();
            foreach (var (field, value) in fields)
            {
                Set(record, field, value);
            }

            return record;
        }
    }
}
