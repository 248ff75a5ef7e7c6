/*
 * Builds the props used for building and carrying, and reports their state. BuildProps lays out
 * three placement targets, each taking one buildable id: a shop floor surface, a pole with a
 * camera socket and a road with a marking socket. It then adds the security room, the trash and
 * crate props and the cheat key sets. The prefab helpers give camera and vending machine prefabs
 * their colliders, interactions and dismount. BuildingLines reads the live scene back as labelled
 * lines. BuildTrashProps passes ReputationIncomeDatabase along, so it must already be built, and
 * BuildingLines reads Player and Monitor.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Camera;
using _Project.Scripts.Runtime.Common.TrashCanController;
using _Project.Scripts.Runtime.Common.Utilites.TimeUtils;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.VendingMachines;
using _Project.Scripts.Runtime.Weldable.Abilities;
using _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable;
using _Project.Scripts.Runtime.Wieldables.Managers;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The props the building and carrying jobs use: the shop floor that takes vending machines, the pole with a
    /// camera socket, the road with a socket for a painted marking, the security room's monitor with the camera
    /// manager and the security system's camera share, the vending machines manager, a trash can, a piece of
    /// trash and a crate to pick up, and the cheat keys' item sets.
    /// </summary>
    public sealed partial class GameScene
    {
        public CCTV Monitor { get; private set; }

        private void BuildProps()
        {
            GameObject shop = NewObject("ShopFloor");
            shop.transform.position = new Vector3(-4f, 0f, 0f);
            shop.AddComponent<BoxCollider>().size = new Vector3(4f, 0.1f, 4f);
            var shopData = ScriptableObject.CreateInstance<FreeBuildableSurfaceData>();
            // The surface accepts only the vending machine's buildable id, which is its item id
            // plus 100. This is the same numbering BuildItemDatabase uses, where item 101 pairs
            // with buildable 201.
            shopData.BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { VendingItem + 100 };
            Set(shop.AddComponent<FreeBuildableSurface>(), "_surfaceData", shopData);

            GameObject pole = NewObject("CameraPole");
            pole.transform.position = new Vector3(4f, 0f, 0f);
            GameObject cameraSocket = NewObject("CameraSocket", pole.transform);
            // The camera socket sits 3 units up the pole, which puts it at (4, 3, 0) in the world.
            cameraSocket.transform.localPosition = new Vector3(0f, 3f, 0f);
            Set(cameraSocket.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { CameraItem + 100 } });
            Set(pole.AddComponent<SocketsStructure>(), "_sockets", new[] { cameraSocket.GetComponent<Socket>() });

            GameObject road = NewObject("Road");
            road.transform.position = new Vector3(0f, 0f, 3f);
            GameObject markingSocket = NewObject("MarkingSocket", road.transform);
            // Only the marking socket is moved to the Buildable layer; the camera socket keeps the
            // layer NewObject gives it.
            markingSocket.layer = LayerMask.NameToLayer("Buildable");
            Set(markingSocket.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { MarkingItem + 100 } });
            Set(road.AddComponent<SocketsStructure>(), "_sockets", new[] { markingSocket.GetComponent<Socket>() });

            BuildSecurityRoom();
            BuildTrashProps();
            BuildFastEquipment();
        }

        /// <summary>
        /// Fits a camera prefab with a child lens camera that starts disabled and is handed to the
        /// VideoCamera. It also gets a 0.4 × 0.4 × 0.6 box collider and a hoverable structure
        /// dismount that takes the piece back.
        /// </summary>
        private void SecurityCameraPrefab(GameObject prefab)
        {
            GameObject lens = NewObject("Lens", prefab.transform);
            var lensCamera = lens.AddComponent<UnityEngine.Camera>();
            // A disabled Camera is not rendered by the engine each frame on its own, so the lens
            // shows nothing until code that holds it through _camera makes it render.
            lensCamera.enabled = false;
            Set(prefab.AddComponent<VideoCamera>(), "_camera", lensCamera);
            prefab.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.6f);
            MakeHoverable(prefab, AddDismount<StructureBuildableDismount>(prefab));
        }

        /// <summary>
        /// Expects the prefab to already carry a Buildable, because GetComponent&lt;Buildable&gt;()
        /// returns null otherwise. It adds the body, the restock interaction, the vending place,
        /// the camera point, a hidden seller and the dismount.
        /// </summary>
        private void VendingMachinePrefab(GameObject prefab)
        {
            var body = prefab.AddComponent<BoxCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            // The collider and the Buildable's bounds agree: both are centred 1 unit up with size
            // 1 × 2 × 1, so the box runs from the floor at y 0 to y 2.
            body.size = new Vector3(1f, 2f, 1f);
            Set(prefab.GetComponent<Buildable>(), "_localBounds", new Bounds(new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f)));
            GameObject place = NewObject("VendingPlace", prefab.transform);
            // The vending place stands 1 unit in front of the machine along its local z.
            place.transform.localPosition = new Vector3(0f, 0f, 1f);
            var machine = prefab.AddComponent<VendingMachine>();
            // Restocking uses the snacks item, the same item that cheat key 2 gives five of.
            Set(machine, "_supplyDefinition", new DataIdReference<ItemDefinition>(SnacksItem));
            Set(machine, "_vendingPlace", place.transform);
            Set(machine, "_cameraPoint", NewObject("CameraPoint", prefab.transform).transform);
            Set(machine, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Restock", 0f) });
            GameObject seller = NewObject("Seller", prefab.transform);
            seller.AddComponent<Animator>();
            seller.SetActive(false);
            Set(prefab.AddComponent<VendingMachineSeller>(), "_seller", seller);
            MakeHoverable(prefab, machine, AddDismount<FreeBuildableDismount>(prefab));
            // The info collider, 1.2 × 2 × 1.2, is a little wider than the 1 × 2 × 1 body it
            // surrounds.
            AddInfoCollider(prefab.transform, new Vector3(1.2f, 2f, 1.2f));
        }

        /// <summary>The collect interaction that takes the piece back, with the inventory-full notification.</summary>
        private T AddDismount<T>(GameObject piece) where T : Interactable
        {
            var dismount = piece.AddComponent<T>();
            // Each dismount gets its own notification sender, all with the same text.
            Set(dismount, "_inventoryFullNotification", NewNotificationSender("Inventory is full"));
            Set(dismount, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Dismount", 0f) });
            // Returned so the caller can pass it to MakeHoverable together with the piece's other
            // interactions.
            return dismount;
        }

        /// <summary>
        /// The monitor stays off until a placed camera takes it; the security system counts the cameras.
        /// </summary>
        private void BuildSecurityRoom()
        {
            GameObject room = NewObject("SecurityRoom");
            room.transform.position = new Vector3(-2f, 0f, -7f);
            GameObject monitor = NewObject("Monitor", room.transform);
            monitor.transform.localPosition = new Vector3(0f, 1f, 0f);
            monitor.AddComponent<AudioSource>();
            monitor.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.5f, 0.2f);
            Monitor = monitor.AddComponent<CCTV>();
            Set(Monitor, "_id", 1);
            Set(Monitor, "_display", NewObject("Screen", monitor.transform).AddComponent<MeshRenderer>());
            Set(Monitor, "_offMaterial", new Material((Shader)null) { name = "MonitorOff" });
            Set(Monitor, "_renderMaterial", new Material((Shader)null) { name = "MonitorFeed" });
            // Each clip is 4410 samples at 44100 Hz in one channel, so it lasts 0.1 s.
            Set(Monitor, "_onSound", AudioClip.Create("monitor_on", 4410, 1, 44100, false));
            Set(Monitor, "_offSound", AudioClip.Create("monitor_off", 4410, 1, 44100, false));
            Set(Monitor, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Switch", 0f) });
            MakeHoverable(monitor, Monitor);
            // Deactivated after all its wiring, so the monitor is complete but absent from the
            // scene. BuildingLines reports it as free while it is inactive, and otherwise as on or
            // off according to IsOn.
            monitor.SetActive(false);
            // The monitor is added to the camera manager's _tv. BuildingLines later finds this
            // manager with FindObjectOfType to read ActiveCameras.
            AddTo(NewObject("CameraManager").AddComponent<CameraManager>(), "_tv", Monitor);

            var security = NewObject("SecuritySystem").AddComponent<SecuritySystem>();
            Set(security, "_data", new SecurityData { PercentagePerCamera = 10 });
        }

        private void BuildTrashProps()
        {
            // Needs an object named World in the scene; otherwise GameObject.Find returns null and
            // .transform throws.
            Transform world = GameObject.Find("World").transform;
            // The same helper makes two trash objects. One is a template under _buildingPrefabs,
            // which the trash item definition takes as its m_Pickup; the other is placed loose in
            // the world at (1, 0, -4).
            GameObject trashPickup = TrashPickupPrefab("Trash", _buildingPrefabs.transform);
            Set(ItemDefinition.GetWithId(TrashItem), "m_Pickup", trashPickup);
            TrashPickupPrefab("Trash", world).transform.position = new Vector3(1f, 0f, -4f);

            GameObject can = NewObject("TrashCan", world);
            // The can is placed 0.8 units along x from the second wander point and turned 180°
            // about y; WanderPoints needs at least two entries.
            can.transform.SetPositionAndRotation(WanderPoints[1].position + new Vector3(0.8f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
            can.AddComponent<FreeBuildable>();
            GameObject trigger = NewObject("Opening", can.transform);
            trigger.transform.localPosition = new Vector3(0f, 1f, 0f);
            var opening = trigger.AddComponent<BoxCollider>();
            // The opening is a trigger one unit above the can's base. TrashCanTrigger sits on the
            // same object, where the engine delivers that collider's trigger messages.
            opening.isTrigger = true;
            trigger.AddComponent<TrashCanTrigger>();
            var trashCan = can.AddComponent<TrashCan>();
            // The can holds up to 20. BuildingLines shows its FillAmount as a percentage.
            Set(trashCan, "maxAmount", 20);
            Set(trashCan, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            // The bag is one more trash template, with its own Rigidbody. TrashCanInteract gets
            // the bag's Trash as trashBagPrefab and BagSpawn as its spawn position, 0.5 units up
            // and 0.8 units in front of the can.
            GameObject bag = TrashPickupPrefab("TrashBag", _buildingPrefabs.transform);
            Set(bag.AddComponent<Rigidbody>(), "m_Drag", 2f);
            GameObject spawn = NewObject("BagSpawn", can.transform);
            spawn.transform.localPosition = new Vector3(0f, 0.5f, 0.8f);
            GameObject contents = NewObject("Contents", can.transform);
            var interact = can.AddComponent<TrashCanInteract>();
            Set(interact, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Take out the bag", 0f) });
            Set(interact, "trashView", contents.AddComponent<View>());
            Set(interact, "trashBagPrefab", bag.GetComponent<Trash>());
            Set(interact, "trashBagPrefabSpawnPosition", spawn.transform);
            MakeHoverable(can, interact);

            var crateDefinition = ScriptableObject.CreateInstance<CarriableDefinition>();
            crateDefinition.name = "Crate";
            // The crate definition's m_Id 301 is the same number the pickup's DataIdReference uses
            // below, which is how the pickup is tied to this definition.
            Set(crateDefinition, "m_Id", 301);
            GameObject crate = NewObject("Crate", world);
            crate.transform.position = new Vector3(-1f, 0f, -4f);
            crate.AddComponent<BoxCollider>();
            var cratePickup = crate.AddComponent<CarriablePickup>();
            Set(cratePickup, "m_Definition", new DataIdReference<CarriableDefinition>(301));
            Set(cratePickup, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Carry", 0f) });
            MakeHoverable(crate, cratePickup);
        }

        /// <summary>
        /// Builds one trash object: a 0.3 cube collider, a Trash with the reputation table and
        /// layer mask 1 (layer 0 only), and a TrashPickUp that collects the trash item. The caller
        /// chooses the parent, so the same code serves both templates and loose pieces.
        /// </summary>
        private GameObject TrashPickupPrefab(string name, Transform parent)
        {
            GameObject trash = NewObject(name, parent);
            trash.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            var component = trash.AddComponent<Trash>();
            Set(component, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(component, "_trashZoneMask", (LayerMask)1);
            var pickup = trash.AddComponent<TrashPickUp>();
            Set(pickup, "_itemDefinition", new DataIdReference<ItemDefinition>(TrashItem));
            Set(pickup, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Pick up", 0f) });
            MakeHoverable(trash, pickup);
            return trash;
        }

        /// <summary>1 gives the building pieces (benches, a camera, vending machines, markings, a bay and a lamp), 2 five vending supplies, 3 a manual exit gate.</summary>
        private static void BuildFastEquipment()
        {
            // Needs an object named FastEquipment in the scene with a FastEquipment component;
            // otherwise Find or GetComponent gives null and AddTo gets nothing to fill.
            var cheats = GameObject.Find("FastEquipment").GetComponent<FastEquipment>();
            // Key 1's raw ids follow BuildItemDatabase's numbering: 102 is the bench (two of
            // them), 101 the parking bay and 103 the lot lamp. The other entries use the named
            // item constants.
            AddTo(cheats, "_fastEquipItemsContainers",
                EquipSet(KeyCode.Alpha1, (102, 2), (CameraItem, 1), (VendingItem, 2), (MarkingItem, 2), (101, 1), (103, 1)),
                EquipSet(KeyCode.Alpha2, (SnacksItem, 5)),
                EquipSet(KeyCode.Alpha3, (ManualGateItem, 1)));
        }

        /// <summary>
        /// Turns (item, quantity) pairs into one container for the key, keeping their order; with
        /// no pairs the key gets an empty list. For example, (SnacksItem, 5) becomes a single
        /// FastItemEquip with Quantity 5.
        /// </summary>
        private static FastEquipItemsContainer EquipSet(KeyCode key, params (int item, int quantity)[] items)
        {
            return new FastEquipItemsContainer
            {
                keyCode = key,
                items = items.Select(x => new FastItemEquip { Item = x.item, Quantity = x.quantity }).ToList(),
            };
        }

        /// <summary>What the building and carrying jobs show: the screen's lines and what the world shows.</summary>
        private IEnumerable<KeyValuePair<string, string>> BuildingLines()
        {
            yield return Line("building", BuildingLine());
            yield return Line("holograms", Object.FindObjectsOfType<BuildingHologram>().Length.ToString());
            yield return Line("inventory", InventoryLine());
            // Machines on the BuildablePreview layer, which is the building's preview, and
            // StreetVendingMachine are left out of the count. If nothing remains, the line reads
            // "none".
            VendingMachine[] machines = Object.FindObjectsOfType<VendingMachine>().Where(x => x.gameObject.layer != LayerMask.NameToLayer("BuildablePreview") && x != StreetVendingMachine).ToArray();
            // For example, two machines holding 3 of 10 and 10 of 10 give "stock 3/10, stock
            // 10/10".
            yield return Line("vending", machines.Length == 0 ? "none" : string.Join(", ", machines.Select(x => "stock " + x.CurrentQuantity + "/" + x.MaxQuantity)));
            // A null _itemDefinition is shown as "no trash". The crate count comes from the
            // carriable handler, so the line reads "<trash name or no trash>, <count> carriable".
            var carried = (ItemDefinition)Get(Player.GetModule<TrashCarryingHandler>(), "_itemDefinition");
            int crates = Player.GetModule<IWieldableCarriableHandler>().CarryCount;
            yield return Line("carrying", (carried != null ? carried.Name : "no trash") + ", " + crates + " carriable");
            // FillAmount is scaled to a whole percent; for example, 0.45 reads as "fill 45%". Each
            // can adds one entry, separated by commas.
            yield return Line("trash cans", string.Join(", ", Object.FindObjectsOfType<TrashCan>().Select(x => "fill " + Mathf.RoundToInt(x.FillAmount * 100f) + "%")));
            var cameras = Object.FindObjectOfType<CameraManager>();
            // Needs the CameraManager built by BuildSecurityRoom; without it FindObjectOfType
            // returns null and this line throws.
            yield return Line("cameras", cameras.ActiveCameras + ", monitor " + (!Monitor.gameObject.activeSelf ? "free" : Monitor.IsOn ? "on" : "off"));
        }
    }
}
