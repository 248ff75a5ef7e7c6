/*
 * Sets up the building side of the test scene in two steps. AddBuildingModules creates the
 * inactive BuildingPrefabs holder and puts the building controller and the carrying, spray-can,
 * vending and inventory-inspect components on the player. BuildBuilding then configures the
 * scene's BuildingManager and creates the pieces, their items, the hologram manager, the exit hint
 * and the inventory test panel. Each piece is registered by name in BuildablePrefabs and, in the
 * ItemDatabase, as a slot pairing its item id with a buildable id 100 higher. BuildingLine and
 * InventoryLine report the live state as short text.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime;
using _Project.Scripts.Runtime.Building;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.Common;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Inventory.Actions;
using _Project.Scripts.Runtime.Inventory.Controllers;
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.UISystem.Building;
using _Project.Scripts.Runtime.Weldable;
using _Project.Scripts.Runtime.Weldable.Abilities;
using _Project.Scripts.Runtime.Wieldables.Managers;
using _Project.Tests.Scripts;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using RenvaVo.UISystem;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// Building: the player's building controller with its place input and placement states, the carriable,
    /// trash-carrying, spray-can, inventory-view and vending modules, the backpack; the building manager's layers,
    /// the hologram manager, the pieces the player builds (a security camera, a vending machine, a bay marking
    /// painted with the spray can) as items and prefabs, and the test scene's inventory panel whose Place and
    /// Spray buttons run the place and spray-can actions on the selected slot.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Item ids of the pieces and plain items; the three pieces get buildable definitions 100
        /// higher, 211 to 213.
        /// </summary>
        public const int CameraItem = 111;
        public const int VendingItem = 112;
        public const int MarkingItem = 113;
        public const int SnacksItem = 114;
        public const int TrashItem = 115;

        public BuildingController BuildingController { get; private set; }

        public InputAction PlaceAction { get; private set; }

        public InputAction DropAction { get; private set; }

        /// <summary>The HUD's hint that building is on (how to leave it), faded in and out by the building.</summary>
        public CanvasGroup BuildingHint { get; private set; }

        /// <summary>The test scene's wieldable that opens the inventory view when equipped.</summary>
        public RapidInventoryWeldable RapidInventoryPrefab { get; private set; }

        /// <summary>
        /// Inactive holder for every template made here; AddBuildingModules must run before
        /// BuildBuilding, which parents the pieces and the hologram under it.
        /// </summary>
        private GameObject _buildingPrefabs;

        /// <summary>The player's building and carrying modules and its backpack, on the player's object.</summary>
        private void AddBuildingModules(GameObject player)
        {
            _buildingPrefabs = NewObject("BuildingPrefabs");
            _buildingPrefabs.SetActive(false);
            // Both actions are created without bindings and are registered in Actions under their
            // names.
            PlaceAction = AddAction("Place");
            DropAction = AddAction("Drop");
            Transform view = player.GetComponent<Player>().ViewTransform;

            BuildingController = player.AddComponent<BuildingController>();
            Set(BuildingController, "_placeInput", InputActionReference.Create(PlaceAction));
            // All three placement states get the same build range of 20 and view angle threshold
            // of 15.
            foreach (string state in new[] { "_drawablePlacement", "_socketPlacement", "_freePlacement" })
            {
                object placement = Get(BuildingController, state);
                Set(placement, "m_BuildRange", 20f);
                Set(placement, "m_ViewAngleThreshold", 15f);
            }

            player.AddComponent<WieldableCarriableHandler>();
            player.AddComponent<CharacterMotor>();
            // The inspect manager is added here because the rapid inventory template at the end of
            // this method is given a reference to it.
            player.AddComponent<InventoryInspectManager>();
            // The vending handler is given the player's view transform as its camera.
            Set(player.AddComponent<BasicVendingMachineHandler>(), "_camera", view);

            GameObject sprayCan = NewObject("SprayCan", _buildingPrefabs.transform);
            // The spray can template has an animated Can child and a Spray particle child, and its
            // SprayCanWeldable is given that particle system.
            NewObject("Can", sprayCan.transform).AddComponent<Animator>();
            Set(sprayCan.AddComponent<SprayCanWeldable>(), "_particle", NewObject("Spray", sprayCan.transform).AddComponent<ParticleSystem>());
            Set(player.AddComponent<SprayCanWieldableManager>(), "_sprayCanWeldable", sprayCan.GetComponent<SprayCanWeldable>());

            GameObject carrying = NewObject("TrashCarrying", _buildingPrefabs.transform);
            GameObject trashView = NewObject("TrashView", carrying.transform);
            // The trash view names its item by TrashItem (115) and starts hidden.
            Set(trashView.AddComponent<TrashViewData>(), "_itemDefinition", new DataIdReference<ItemDefinition>(TrashItem));
            trashView.SetActive(false);
            var carryingContext = ScriptableObject.CreateInstance<InputContextGroup>();
            // While trash is carried, this context groups the Drop action with the scene's
            // EscapeAction.
            Set(carryingContext, "_actions", new[] { InputActionReference.Create(DropAction), InputActionReference.Create(EscapeAction) });
            var trashCarrying = player.AddComponent<TrashCarryingHandler>();
            var dropSound = new SoundPlayer();
            // 22050 samples at 44100 Hz make the drop sound half a second long.
            Set(dropSound, "_clips", new[] { AudioClip.Create("trash_drop", 22050, 1, 44100, false) });
            Set(trashCarrying, "_sounds", new SoundsPlayer { Player = dropSound, Source = player.AddComponent<AudioSource>() });
            Set(trashCarrying, "_carryingPrefab", carrying.AddComponent<TrashCarryingWieldable>());
            Set(trashCarrying, "_carryingContext", carryingContext);
            Set(trashCarrying, "_dropSettings", new ObjectDropper.DropSettings());
            // The carrying input reads the same Drop action that the carrying context holds.
            Set(player.AddComponent<TrashCarryingInput>(), "_inputActionReference", InputActionReference.Create(DropAction));

            RapidInventoryPrefab = NewObject("RapidInventory", _buildingPrefabs.transform).AddComponent<RapidInventoryWeldable>();
            Set(RapidInventoryPrefab, "_inventoryInspectManager", player.GetComponent<InventoryInspectManager>());
        }

        /// <summary>
        /// Creates an input action with no bindings and records it in Actions under the same name.
        /// </summary>
        private InputAction AddAction(string name)
        {
            var action = new InputAction(name);
            Actions.Add(name, action);
            return action;
        }

        /// <summary>
        /// The building manager's layers and placement materials, the hologram manager, the pieces the player
        /// builds, and the places and props they go with.
        /// </summary>
        private void BuildBuilding()
        {
            // Requires active objects named BuildingManager and ItemDatabase; if either is
            // missing, GameObject.Find returns null and GetComponent then throws.
            var buildingManager = GameObject.Find("BuildingManager").GetComponent<BuildingManager>();
            int buildable = LayerMask.NameToLayer("Buildable");
            Set(buildingManager, "m_BuildableLayer", buildable);
            Set(buildingManager, "m_BuildablePreviewLayer", LayerMask.NameToLayer("BuildablePreview"));
            // Free placement only hits layer 0, and the overlap check only tests the Buildable
            // layer: if that layer were 8, the mask would be 256.
            Set(buildingManager, "m_FreePlacementMask", (LayerMask)(1 << 0));
            Set(buildingManager, "m_FreeBuildableOverlapCheckMask", (LayerMask)(1 << buildable));
            Set(buildingManager, "m_PlacementAllowedMaterial", Effect("PlacementAllowed"));
            Set(buildingManager, "m_PlacementDeniedMaterial", Effect("PlacementDenied"));

            var database = GameObject.Find("ItemDatabase").GetComponent<ItemDatabase>();
            // This runs before AddPiece, so only prefabs already in BuildablePrefabs get a
            // MaterialEffect here; pieces added below get theirs in AddPiece, and moving this loop
            // after them would give those pieces a second one.
            foreach (Buildable piece in BuildablePrefabs.Values)
            {
                Set(piece, "_materialEffect", piece.gameObject.AddComponent<MaterialEffect>());
            }

            // BuildablePrefabs must already hold Bench and LotLamp.
            GameObject bench = BuildablePrefabs["Bench"].gameObject;
            var benchBody = bench.AddComponent<BoxCollider>();
            benchBody.center = new Vector3(0f, 0.5f, 0f);
            benchBody.size = new Vector3(1.6f, 0.6f, 0.6f);
            // The bench gets a box collider, 1.6 by 0.6 by 0.6 and lifted 0.5, and is made
            // hoverable together with a FreeBuildableDismount.
            MakeHoverable(bench, AddDismount<FreeBuildableDismount>(bench));
            GameObject lampLight = NewObject("Light", BuildablePrefabs["LotLamp"].transform);
            var lightning = BuildablePrefabs["LotLamp"].gameObject.AddComponent<BuildableLightningEvent>();
            Set(lightning, "_light", lampLight.AddComponent<Light>());
            // The lamp's light event gets a new Light child and an empty material reference list.
            Set(lightning, "_materialReferences", new List<MeshMaterialReference>());

            AddPiece<StructureBuildable>(database, CameraItem, "SecurityCamera", SecurityCameraPrefab);
            AddPiece<FreeBuildable>(database, VendingItem, "VendingMachine", VendingMachinePrefab);
            // The marking has no build callback, so its prefab keeps only the piece and its
            // MaterialEffect.
            AddPiece<DrawableBuildable>(database, MarkingItem, "BayMarking", null);
            // Snacks and Trash are plain items: they get no buildable definition and no database
            // slot here.
            NewItem(SnacksItem, "Snacks", 2f);
            NewItem(TrashItem, "Trash", 1f);

            GameObject holograms = NewObject("BuildableHologramManager");
            GameObject hologram = NewObject("CameraHologram", _buildingPrefabs.transform);
            var hologramManager = holograms.AddComponent<BuildableHologramManager>();
            Set(hologramManager, "_range", 20f);
            // The only hologram entry names buildable 211, CameraItem + 100, which is the security
            // camera's definition.
            Set(hologramManager, "_hologramData", new List<HologramObjectData>
            {
                new HologramObjectData { Prefab = hologram.AddComponent<BuildingHologram>(), BuildableDefinition = CameraItem + 100 },
            });

            GameObject hint = NewObject("BuildingExitHint", GameObject.Find("HUD").transform);
            BuildingHint = hint.AddComponent<CanvasGroup>();
            // The hint starts invisible, so BuildingLine reports an exit hint of 0% until the
            // building fades it in.
            BuildingHint.alpha = 0f;
            Set(hint.AddComponent<BuildableExitUI>(), "canvasGroup", BuildingHint);

            BuildProps();
            BuildInventoryPanel();
        }

        /// <summary>
        /// Builds a named effect whose material has no shader; these are the allowed and denied
        /// looks during placement.
        /// </summary>
        private static MaterialEffectInfo Effect(string name)
        {
            var effect = ScriptableObject.CreateInstance<MaterialEffectInfo>();
            effect.name = name;
            Set(effect, "_material", new Material((Shader)null) { name = name });
            return effect;
        }

        /// <summary>
        /// Sets only the id, name and weight; the item is not added to any database here.
        /// </summary>
        private static ItemDefinition NewItem(int id, string name, float weight)
        {
            var item = ScriptableObject.CreateInstance<ItemDefinition>();
            item.name = name;
            Set(item, "m_Id", id);
            Set(item, "m_ItemName", name);
            Set(item, "m_Weight", weight);
            return item;
        }

        /// <summary>An item, its buildable definition (id + 100) and the prefab of type T that the building places.</summary>
        private void AddPiece<T>(ItemDatabase database, int itemId, string name, System.Action<GameObject> build) where T : Buildable
        {
            // The item, definition, prefab and slot are tied together by the ids: a marking with
            // item 113 gets definition 213, its prefab points to 213, and its database slot pairs
            // 113 with 213.
            NewItem(itemId, name, 1f);
            var definition = ScriptableObject.CreateInstance<BuildableDefinition>();
            definition.name = name;
            Set(definition, "m_Id", itemId + 100);
            Set(definition, "m_BuildableName", name);
            GameObject prefab = NewObject(name, _buildingPrefabs.transform);
            var piece = prefab.AddComponent<T>();
            Set(piece, "_definition", new DataIdReference<BuildableDefinition>(itemId + 100));
            Set(piece, "_materialEffect", prefab.AddComponent<MaterialEffect>());
            // The callback runs after the piece and its MaterialEffect are on the prefab, and
            // before the definition is given the piece as its prefab.
            build?.Invoke(prefab);
            Set(definition, "m_Prefab", piece);
            // Keyed by name, so later lookups such as BuildablePrefabs["Bench"] use these same
            // strings.
            BuildablePrefabs.Add(name, piece);
            AddTo(database, "_databaseSlot", new ItemDatabaseSlot { ItemDefinition = itemId, BuildableDefinition = itemId + 100 });
        }

        /// <summary>
        /// The test scene's inventory: a tab that opens the backpack's slots, and the selection panel whose buttons
        /// show for a selected item; Place runs the place action, Spray the spray-can action, on that slot.
        /// </summary>
        private void BuildInventoryPanel()
        {
            GameObject canvas = NewObject("InventoryTest");
            GameObject tabs = NewObject("Tabs", canvas.transform);
            GameObject panel = NewObject("InventoryPanel", canvas.transform);
            var tab = NewObject("InventoryTab", tabs.transform).AddComponent<SelectableTabUI>();
            Set(tab, "_panel", panel);
            var opener = canvas.AddComponent<InventoryOpenPanel>();
            Set(opener, "_selectableTab", tab);
            // Open and Close call the opener's Open and Disable methods.
            TestButton(canvas, "Open", opener, nameof(InventoryOpenPanel.Open));
            TestButton(canvas, "Close", opener, nameof(InventoryOpenPanel.Disable));

            var containerUI = panel.AddComponent<ItemContainerUI>();
            // Ten slots, Slot1 to Slot10, each with an icon, a count text and a button, added to
            // the container UI in order.
            for (int i = 1; i <= 10; i++)
            {
                GameObject slot = NewObject("Slot" + i, panel.transform);
                var slotUI = slot.AddComponent<ItemSlotUI>();
                Set(slotUI, "_icon", slot.AddComponent<Image>());
                Set(slotUI, "_stackText", NewObject("Count", slot.transform).AddComponent<TextMeshProUGUI>());
                Set(slotUI, "_button", slot.AddComponent<Button>());
                AddTo(containerUI, "_slots", slotUI);
            }

            // The UI is attached to the player's first container, so the inventory must have at
            // least one; the panel is hidden only after attaching, and the tab opens it.
            containerUI.AttachToContainer(Player.Inventory.Containers[0]);
            panel.SetActive(false);

            GameObject selection = NewObject("Selection", canvas.transform);
            var testSelection = selection.AddComponent<TestSelection>();
            Set(testSelection, "_placeAction", ScriptableObject.CreateInstance<PlaceAction>());
            // The spray-can action goes into the field named _sellAction, and the Spray button
            // calls Sell.
            Set(testSelection, "_sellAction", ScriptableObject.CreateInstance<SprayCanAction>());
            Button place = TestButton(selection, "Place", testSelection, nameof(TestSelection.Place));
            Button spray = TestButton(selection, "Spray", testSelection, nameof(TestSelection.Sell));
            Set(testSelection, "_interactionButtons", new List<Button> { place, spray });
            // Both buttons start hidden.
            place.gameObject.SetActive(false);
            spray.gameObject.SetActive(false);
        }

        private static Button TestButton(GameObject parent, string name, Object target, string method)
        {
            var button = NewObject(name, parent.transform).AddComponent<Button>();
            // The click is wired to the method named by method on target, passing null.
            button.onClick.AddPersistentCall(target, method, null);
            return button;
        }

        private string BuildingLine()
        {
            // Alpha is shown as a rounded percent: 0.456 becomes 46, so the line reads "off, exit
            // hint 46%" while building is off.
            string hint = ", exit hint " + Mathf.RoundToInt(BuildingHint.alpha * 100f) + "%";
            if (!BuildingController.IsBuildingActive)
            {
                return "off" + hint;
            }

            // While building, the line names the controller's current _definition, as in "placing"
            // followed by that definition's Name and the hint.
            var definition = (BuildableDefinition)Get(BuildingController, "_definition");
            return "placing " + definition.Name + hint;
        }

        private string InventoryLine()
        {
            // Flattens the slots of every container, keeps those holding an item and formats each
            // as its name and stack count.
            var items = Player.Inventory.Containers.SelectMany(container => container)
                .Where(slot => slot.HasItem)
                .Select(slot => slot.Item.Definition.Name + " x" + slot.Item.StackCount)
                .ToList();
            // For example "Snacks x3, Trash x1", or "empty" when no slot holds an item.
            return items.Count == 0 ? "empty" : string.Join(", ", items);
        }
    }
}
