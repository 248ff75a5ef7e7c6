/*
 * Creates the player's input actions and contexts, the wieldable tool templates and the abilities
 * that hand them out, the ability wheel and inventory screen in the HUD, and a row of litter, then
 * reports on them. AddPlayerModules must run before BuildTools, because it sets the trash bin's
 * input context that TrashBinPrefab hands to the bin. Tool templates sit under an inactive
 * ToolPrefabs holder, and each passes through Ability, which pairs it with its AbilityId for
 * InitialAbilities. ToolLines reads the views, the cursor and the player's active wieldable back
 * as five labelled lines.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime;
using _Project.Scripts.Runtime.GUi.AbilitiesSelector;
using _Project.Scripts.Runtime.GUi.Inventory.ActionButtons;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Inventory.Controllers;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.UISystem.Inventory;
using _Project.Scripts.Runtime.Weldable;
using _Project.Scripts.Runtime.Weldable.Abilities;
using _Project.Scripts.Weldable;
using _Project.Scripts.Weldable.Utils;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.InputSystem.Behaviours;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.UISystem;
using RenvaVo.WieldableSystem;
using RenvaVo.WieldableSystem.Effects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace Host
{
    /// <summary>
    /// The player's tools: the ability wheel with its input, the blurred background and the starting abilities, the
    /// use input of the hands, the bat, flashlight, ray gun, trash bin and inventory tools as wieldable prefabs, the
    /// inventory screen, and what the tools act on: litter to collect.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>The abilities the wheel offers, in its order; the starting abilities are all but Main.</summary>
        public static readonly AbilityId[] WheelAbilities = { AbilityId.Main, AbilityId.Inventory, AbilityId.PoliceBat, AbilityId.SellGun, AbilityId.TrashBin, AbilityId.Flashlight };

        /// <summary>The item that picked-up litter gives: the scene's Trash item.</summary>
        public const int TrashItemId = 115;

        /// <summary>
        /// Set in BuildTools before any prefab method runs, since every one of them creates its
        /// object under this holder.
        /// </summary>
        private Transform _toolPrefabs;
        /// <summary>
        /// Built in AddPlayerModules from Use, Abilities and Interact, then read by TrashBinPrefab;
        /// this fixes the order of those two methods.
        /// </summary>
        private InputContextGroup _trashBinContext;

        /// <summary>
        /// WheelView, Blur and InventoryView are assigned in BuildTools, and the status lines read
        /// their activeSelf.
        /// </summary>
        public GameObject WheelView { get; private set; }

        public GameObject Blur { get; private set; }

        public GameObject InventoryView { get; private set; }

        /// <summary>The player's modules for interaction and tools, added to the player object.</summary>
        private void AddPlayerModules(GameObject player)
        {
            // AddInteractionModules runs first, because the last line reads Actions["Interact"],
            // which must be registered by then.
            AddInteractionModules(player);
            InputAction abilities = NewAction("Abilities");
            InputAction use = NewAction("Use");

            GameObject abilitiesObject = NewObject("Abilities", player.transform);
            // One Abilities action feeds both the manager's context and the wheel input, while Use
            // goes only to the hands' use input.
            Set(abilitiesObject.AddComponent<WeldableAbilitiesManager>(), "abilitiesContext", NewContext("AbilitiesContext", abilities));
            Set(abilitiesObject.AddComponent<FPSWeldableAbilitiesInput>(), "_weldableAbilitiesInput", InputActionReference.Create(abilities));
            Set(NewObject("UseInput", player.transform).AddComponent<FPSWieldableUseInput>(), "_useInput", InputActionReference.Create(use));
            // The player must already carry an InventoryInspectManager; its inventory context is
            // built with no actions.
            var inventoryInspection = player.GetComponent<InventoryInspectManager>();
            Set(inventoryInspection, "_inventoryContext", NewContext("InventoryContext"));
            _trashBinContext = NewContext("TrashBinContext", use, abilities, Actions["Interact"]);
        }

        private InputAction NewAction(string name)
        {
            var action = new InputAction(name);
            Actions.Add(name, action);
            return action;
        }

        private static InputContextGroup NewContext(string name, params InputAction[] actions)
        {
            var context = ScriptableObject.CreateInstance<InputContextGroup>();
            context.name = name;
            // Each action becomes its own InputActionReference; called with no actions, the array
            // is empty.
            Set(context, "_actions", actions.Select(InputActionReference.Create).ToArray());
            return context;
        }

        private void BuildTools()
        {
            GameObject prefabs = NewObject("ToolPrefabs");
            prefabs.SetActive(false);
            _toolPrefabs = prefabs.transform;

            // Main gets no link, so five of the wheel's six abilities are granted at the start.
            var links = new List<AbilityIDLink>
            {
                Ability(AbilityId.Inventory, InventoryPrefab()),
                Ability(AbilityId.PoliceBat, BatPrefab()),
                Ability(AbilityId.SellGun, RayGunPrefab()),
                Ability(AbilityId.TrashBin, TrashBinPrefab()),
                Ability(AbilityId.Flashlight, FlashlightPrefab())
            };
            Set(NewObject("InitialAbilities").AddComponent<InitialAbilities>(), "items", links);

            Transform hud = GameObject.Find("HUD").transform;
            GameObject blur = NewObject("BlurBackground", hud);
            Blur = NewObject("Blur", blur.transform);
            Set(blur.AddComponent<BlurBackgroundUI>(), "_blur", Blur);
            BuildWheel(hud);
            BuildInventoryScreen(hud);

            // Four pieces of sizes 5, 5, 3 and 2 go in a row along z −7 at x 9, 10.5, 12 and 13.5,
            // height 0.15, named Trash1 to Trash4.
            GameObject litter = NewObject("Litter", GameObject.Find("World").transform);
            int[] sizes = { 5, 5, 3, 2 };
            for (int i = 0; i < sizes.Length; i++)
            {
                GameObject trash = NewTrash("Trash" + (i + 1), litter.transform, sizes[i]).gameObject;
                trash.transform.position = new Vector3(9f + 1.5f * i, 0.15f, -7f);
            }
        }

        private static AbilityIDLink Ability(AbilityId id, Wieldable prefab)
        {
            // Every tool gets a WieldableDataContainer and the same local position, x 0.3, y 1.3,
            // z 0.5.
            prefab.gameObject.AddComponent<WieldableDataContainer>();
            prefab.transform.localPosition = new Vector3(0.3f, 1.3f, 0.5f);
            return new AbilityIDLink { Id = id, Prefab = prefab };
        }

        private Wieldable BatPrefab()
        {
            var bat = NewObject("Bat", _toolPrefabs).AddComponent<WeldableBat>();
            Set(bat, "_attackEffect", new EffectCollection());
            return bat;
        }

        private Wieldable FlashlightPrefab()
        {
            GameObject flashlight = NewObject("Flashlight", _toolPrefabs);
            var tool = flashlight.AddComponent<WeldableFlashlight>();
            var light = NewObject("SpotLight", flashlight.transform).AddComponent<Light>();
            // The spotlight starts off; ToolLine reads on or off from this same light through
            // _spotLight.
            light.enabled = false;
            Set(tool, "_spotLight", light);
            var sound = flashlight.AddComponent<AudioSource>();
            // 4410 samples at 44100 Hz in one channel make a clip 0.1 seconds long, with no sample
            // data written.
            sound.clip = AudioClip.Create("flashlight", 4410, 1, 44100, false);
            Set(tool, "_flashlightSound", sound);
            return tool;
        }

        private Wieldable RayGunPrefab()
        {
            var gun = NewObject("RayGun", _toolPrefabs).AddComponent<WeldableRayGun>();
            // Shifting 1 by the Vehicle layer index gives a mask of that single layer.
            Set(gun, "_findableLayers", (LayerMask)(1 << LayerMask.NameToLayer("Vehicle")));
            Set(gun, "_attackEffect", new EffectCollection());
            return gun;
        }

        private Wieldable TrashBinPrefab()
        {
            GameObject bin = NewObject("TrashBin", _toolPrefabs);
            var tool = bin.AddComponent<WeldableTrashBin>();
            // The bin's bag template is another Trash, of size 1, made under the same inactive
            // holder.
            Set(tool, "_trashBagPrefab", NewTrash("TrashBag", _toolPrefabs, 1));
            Set(tool, "_inputContextGroup", _trashBinContext);
            Set(bin.AddComponent<DropHolder>(), "_dropSettings", new ObjectDropper.DropSettings());
            return tool;
        }

        private Wieldable InventoryPrefab()
        {
            return NewObject("Inventory", _toolPrefabs).AddComponent<InventoryWeldable>();
        }

        /// <summary>Litter the player picks up (a hold of the collect input) or collects with the trash bin.</summary>
        private Trash NewTrash(string name, Transform parent, int size)
        {
            GameObject trash = NewObject(name, parent);
            trash.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            var component = trash.AddComponent<Trash>();
            Set(component, "_reputationIncomeDatabase", ReputationIncomeDatabase);
            Set(component, "_trashSize", size);
            // Physics.DefaultRaycastLayers covers every layer but Ignore Raycast.
            Set(component, "_trashZoneMask", (LayerMask)Physics.DefaultRaycastLayers);
            var pickUp = trash.AddComponent<TrashPickUp>();
            // Picking up gives item TrashItemId, 115.
            Set(pickUp, "_itemDefinition", new DataIdReference<ItemDefinition>(TrashItemId));
            Set(pickUp, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Pick up", 0.5f) });
            MakeHoverable(trash, pickUp);
            return component;
        }

        /// <summary>The wheel: a selector per ability, with its highlight and its unlocked and locked icons, clicked to pick it.</summary>
        private void BuildWheel(Transform hud)
        {
            GameObject wheel = NewObject("AbilitiesWheel", hud);
            WheelView = NewObject("View", wheel.transform);
            var selectors = new List<AbilitySelector>();
            foreach (AbilityId id in WheelAbilities)
            {
                // Slots are named by their AbilityId and keep WheelAbilities' order; WheelLine
                // finds each slot's Unlocked child by that name.
                GameObject slot = NewObject(id.ToString(), WheelView.transform);
                var selector = slot.AddComponent<AbilitySelector>();
                Set(selector, "abilityId", id);
                Set(selector, "highLight", NewObject("Highlight", slot.transform).AddComponent<View>());
                Set(selector, "abilityActiveIcon", NewObject("Unlocked", slot.transform).AddComponent<View>());
                Set(selector, "abilityLockedIcon", NewObject("Locked", slot.transform).AddComponent<View>());
                // A persistent call, so each slot's Button calls its own selector's _OnSelect.
                slot.AddComponent<Button>().onClick.AddPersistentCall(selector, nameof(AbilitySelector._OnSelect));
                selectors.Add(selector);
            }

            var ui = wheel.AddComponent<AbilitiesWheelUI>();
            Set(ui, "abilitySelectors", selectors);
            Set(ui, "view", WheelView.AddComponent<View>());
            // Deactivated only after the View component is added; WheelLine reads closed while it
            // stays inactive.
            WheelView.SetActive(false);
        }

        private void BuildInventoryScreen(Transform hud)
        {
            GameObject screen = NewObject("InventoryScreen", hud);
            InventoryView = NewObject("View", screen.transform);
            GameObject close = NewObject("Close", InventoryView.transform);
            close.AddComponent<Button>();
            close.AddComponent<CloseInventoryButton>();
            var started = new UnityEvent();
            // Persistent calls with a bool argument show the view when inspection starts and hide
            // it when it stops.
            started.AddPersistentCall(InventoryView, nameof(GameObject.SetActive), true);
            var stopped = new UnityEvent();
            stopped.AddPersistentCall(InventoryView, nameof(GameObject.SetActive), false);
            var trigger = screen.AddComponent<InventoryInspectionTrigger>();
            Set(trigger, "_inspectionStarted", started);
            Set(trigger, "_inspectionStopped", stopped);
            InventoryView.SetActive(false);
        }

        private IEnumerable<KeyValuePair<string, string>> ToolLines()
        {
            yield return Line("wheel", WheelLine());
            yield return Line("tool", ToolLine());
            yield return Line("inventory screen", InventoryView.activeSelf ? "open" : "closed");
            // Only CursorLockMode.Locked reads locked; any other mode reads free.
            yield return Line("cursor", Cursor.lockState == CursorLockMode.Locked ? "locked" : "free");
            yield return Line("background", Blur.activeSelf ? "blurred" : "clear");
        }

        private string WheelLine()
        {
            if (!WheelView.activeSelf)
            {
                return "closed";
            }

            // GetComponentsInChildren skips inactive slots, and a slot counts when its Unlocked
            // child is active. If only Inventory and Flashlight show unlocked, the line is open:
            // Inventory, Flashlight.
            IEnumerable<string> unlocked = WheelView.GetComponentsInChildren<AbilitySelector>()
                .Where(x => x.transform.Find("Unlocked").gameObject.activeSelf)
                .Select(x => x.name);
            return "open: " + string.Join(", ", unlocked);
        }

        private string ToolLine()
        {
            // The as cast gives null for a wieldable that is not a Component, and Unity's bool
            // test then treats a null or destroyed tool alike as none.
            var tool = Player.GetModule<IWieldablesController>().ActiveWieldable as Component;
            if (!tool)
            {
                return "none";
            }

            // Instantiate appends (Clone) to a copy's name, so stripping it gives back the
            // template's name, such as Flashlight.
            string line = tool.name.Replace("(Clone)", "");
            switch (tool)
            {
                case WeldableFlashlight flashlight:
                    return line + ", light " + (((Light)Get(flashlight, "_spotLight")).enabled ? "on" : "off");
                case WeldableTrashBin bin:
                    // The bin reports its private _currentSize over _trashSize, for example
                    // TrashBin 2/5.
                    return line + " " + Get(bin, "_currentSize") + "/" + Get(bin, "_trashSize");
                default:
                    return line;
            }
        }
    }
}
