/*
 * Builds the warehouse and its storage screen. The storage starts with one container named
 * "Storage". Four pallet views show how full it is, a shelf opens the screen, and two door leaves
 * with inside and outside handles are added. The screen is shown and hidden by a
 * StorageInspectionTrigger through two UnityEvents. It has one panel each for storage and
 * backpack, with slots, a weight text, two move-and-sell tooltips, an item card and a close
 * button. StorageLines reads this state back, finding children by the names given here, and
 * recalculates the container's weight first.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.GUi.Inventory;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.UISystem.Storage;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.UISystem.Storage;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The warehouse: the storage and its pallets that show how full it is, its doors, the shelf the player
    /// opens it at, and the storage screen with the backpack's and the storage's slots, the move-and-sell
    /// tooltips, the item card and the close button.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Used both for the storage container's generator and for the number of storage slots on
        /// the screen, so the two stay equal.
        /// </summary>
        public const int StorageSlots = 6;

        /// <summary>
        /// The number of backpack slots on the storage screen.
        /// </summary>
        public const int BackpackSlots = 10;

        public const float BackpackWeight = 63f;

        public Storage Storage { get; private set; }

        public StorageDoor StorageDoors { get; private set; }

        public GameObject StorageView { get; private set; }

        public List<View> StoragePallets { get; } = new List<View>();

        /// <summary>
        /// Kept from BuildStorageScreen so StorageLines can read the weight shown on each panel.
        /// </summary>
        private TextMeshProUGUI _storageWeight;
        private TextMeshProUGUI _backpackWeight;

        private void BuildStorage()
        {
            // Needs an active object named "World" to exist when this runs.
            GameObject warehouse = NewObject("Warehouse", GameObject.Find("World").transform);
            warehouse.transform.position = new Vector3(0f, 0f, -46f);
            GameObject storageObject = NewObject("Storage", warehouse.transform);
            Storage = storageObject.AddComponent<Storage>();
            // The container name "Storage" is what StorageLines looks up with GetContainerByName.
            Set(Storage, "_startupContainers", new[] { Generator("Storage", StorageSlots, 100f) });
            // Four pallet views, handed to the StorageVizualizer. StorageLines counts how many are
            // active.
            for (int i = 0; i < 4; i++)
            {
                StoragePallets.Add(NewObject("Pallet" + i, storageObject.transform).AddComponent<View>());
            }

            Set(storageObject.AddComponent<StorageVizualizer>(), "visualMeshes", StoragePallets);

            GameObject shelf = NewObject("Shelf", warehouse.transform);
            shelf.AddComponent<BoxCollider>();
            var storagePlace = shelf.AddComponent<StoragePlace>();
            Set(storagePlace, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Open storage", 0f) });
            MakeHoverable(shelf, storagePlace);

            GameObject doors = NewObject("Doors", warehouse.transform);
            doors.transform.localPosition = new Vector3(0f, 0f, 12f);
            var utils = new List<object>();
            // The two leaves turn opposite ways, 90 and −90 degrees about the vertical axis. Each
            // starts with its NavMeshObstacle switched off.
            foreach (var (name, angle) in new[] { ("Left", 90f), ("Right", -90f) })
            {
                GameObject door = NewObject(name, doors.transform);
                var obstacle = door.AddComponent<NavMeshObstacle>();
                obstacle.enabled = false;
                utils.Add(NewNested(typeof(StorageDoor), "StorageDoorUtil", ("Door", door.transform), ("Obstacle", obstacle), ("DesiredRotation", Quaternion.Euler(0f, angle, 0f))));
            }

            foreach (string side in new[] { "Outside", "Inside" })
            {
                GameObject handle = NewObject(side, doors.transform);
                handle.AddComponent<BoxCollider>();
                var trigger = handle.AddComponent<InteractableEvent>();
                // A new, empty UnityEvent, so the handle has an event object even though no
                // listeners are added here.
                trigger.OnInteractEvent = new UnityEvent();
                Set(trigger, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Open doors", 0f) });
                MakeHoverable(handle, trigger);
            }

            StorageDoors = doors.AddComponent<StorageDoor>();
            // Both door leaves are added in one call, Left first, then Right.
            AddTo(StorageDoors, "_storageDoors", utils.ToArray());
            var sound = new SoundPlayer();
            // A one-second clip: 44100 samples, one channel, 44100 Hz, not streamed.
            Set(sound, "_clips", new[] { AudioClip.Create("storage door", 44100, 1, 44100, false) });
            Set(StorageDoors, "_sounds", new SoundsPlayer { Player = sound, Source = doors.AddComponent<AudioSource>() });

            // Runs after the warehouse so the screen is built once the storage exists.
            BuildStorageScreen();
        }

        /// <summary>
        /// The storage screen: it shows while the player's storage module inspects, and opens with nothing
        /// selected; a slot opens the item card and the tooltip that moves or sells from its side.
        /// </summary>
        private void BuildStorageScreen()
        {
            GameObject screen = NewObject("StorageUI");
            StorageView = NewObject("View", screen.transform);
            var storageUI = screen.AddComponent<StorageUI>();
            var started = new UnityEvent();
            // Persistent calls run in the order they were added, so the view is active before
            // OnOpen runs.
            started.AddPersistentCall(StorageView, nameof(GameObject.SetActive), true);
            started.AddPersistentCall(storageUI, nameof(StorageUI.OnOpen));
            var stopped = new UnityEvent();
            // Stopping only hides the view; nothing else is called.
            stopped.AddPersistentCall(StorageView, nameof(GameObject.SetActive), false);
            var trigger = screen.AddComponent<StorageInspectionTrigger>();
            Set(trigger, "_inspectionStarted", started);
            Set(trigger, "_inspectionStopped", stopped);

            // Storage first, then backpack. Each tuple names the StorageUI fields that get that
            // panel's slots, weight UI and highlight.
            foreach (var (side, count, slotsField, weightField, highlightField) in new[]
            {
                ("Storage", StorageSlots, "storageUISlots", "storageWeight", "storageWeightHighlight"),
                ("Backpack", BackpackSlots, "inventoryUISlots", "inventoryWeight", "inventoryWeightHighlight")
            })
            {
                GameObject panel = NewObject(side, StorageView.transform);
                for (int i = 0; i < count; i++)
                {
                    // Slots are added in order Slot0, Slot1 and so on. SlotsLine lists them in
                    // hierarchy order.
                    AddTo(storageUI, slotsField, StorageSlot(panel.transform, "Slot" + i));
                }

                // The copy's name "Weight" and its text are kept. The same object serves as both
                // the weight UI and the red highlight.
                TextColorHighlight weight = Object.Instantiate(NewHighlightTextPrefab("", Color.red), panel.transform);
                weight.name = "Weight";
                var weightUI = weight.gameObject.AddComponent<StorageContainerWeightUI>();
                Set(weightUI, "_weightText", weight.GetComponent<TextMeshProUGUI>());
                Set(storageUI, weightField, weightUI);
                Set(storageUI, highlightField, weight);
                if (side == "Storage")
                {
                    _storageWeight = weight.GetComponent<TextMeshProUGUI>();
                }
                else
                {
                    _backpackWeight = weight.GetComponent<TextMeshProUGUI>();
                }
            }

            // Both tooltips start hidden; see Tooltip.
            Set(storageUI, "storageTooltip", Tooltip("StorageTooltip"));
            Set(storageUI, "inventoryTooltip", Tooltip("InventoryTooltip"));
            GameObject card = NewObject("ItemData", StorageView.transform);
            var itemData = card.AddComponent<ItemDataTooltip>();
            Set(itemData, "description", NewObject("Description", card.transform).AddComponent<TextMeshProUGUI>());
            Set(itemData, "icon", NewObject("Icon", card.transform).AddComponent<Image>());
            Set(itemData, "weight", NewObject("Weight", card.transform).AddComponent<TextMeshProUGUI>());
            Set(storageUI, "itemDataTooltip", itemData);
            // Hidden so the screen opens with no item card until a slot is selected.
            card.SetActive(false);

            NewObject("Close", StorageView.transform).AddComponent<Button>().gameObject.AddComponent<CloseStorageButton>();
            // Hidden until the inspection-started event turns it on.
            StorageView.SetActive(false);
        }

        private static StorageUISlot StorageSlot(Transform parent, string name)
        {
            GameObject slotObject = NewObject(name, parent);
            var slot = slotObject.AddComponent<StorageUISlot>();
            Set(slot, "_icon", NewObject("Icon", slotObject.transform).AddComponent<Image>());
            // SlotsLine finds this text by the name "Count".
            Set(slot, "_stackNumber", NewObject("Count", slotObject.transform).AddComponent<TextMeshProUGUI>());
            GameObject selected = NewObject("Selected", slotObject.transform);
            selected.SetActive(false);
            Set(slot, "_selectedView", selected.AddComponent<View>());
            // Pressing the slot calls _OnSelect on it.
            slotObject.AddComponent<Button>().onClick.AddPersistentCall(slot, nameof(StorageUISlot._OnSelect));
            return slot;
        }

        /// <summary>
        /// Needs StorageView to be set already, which BuildStorageScreen does before calling this.
        /// </summary>
        private StorageTooltip Tooltip(string name)
        {
            GameObject tooltipObject = NewObject(name, StorageView.transform);
            tooltipObject.SetActive(false);
            var tooltip = tooltipObject.AddComponent<StorageTooltip>();
            Set(tooltip, "moveButton", NewObject("Move", tooltipObject.transform).AddComponent<Button>());
            Set(tooltip, "sellButton", NewObject("Sell", tooltipObject.transform).AddComponent<Button>());
            // Named "Counter" because StorageLines finds it by that name.
            Counter counter = Object.Instantiate(NewCounterPrefab(), tooltipObject.transform);
            counter.name = "Counter";
            Set(tooltip, "counter", counter);
            return tooltip;
        }

        /// <summary>The storage's fill (its weight text and the pallets shown) and, while it is open, the storage screen.</summary>
        private IEnumerable<KeyValuePair<string, string>> StorageLines()
        {
            IItemContainer container = Storage.GetContainerByName("Storage");
            container.TryGetContainerRestriction(out ContainerWeightRestriction weight);
            // Recalculated before reading so the line shows the container's current weight.
            weight.RecalculateWeight();
            // For example: "12/40 kg | pallets 2/4 | doors closed locked".
            yield return Line("storage", weight.TotalWeight + "/" + weight.MaxWeight + " kg | pallets " + StoragePallets.Count(x => x.IsActive) + "/" + StoragePallets.Count
                + " | doors " + (StorageDoors.IsOpened ? "open" : "closed") + (StorageDoors.IsLocked ? " locked" : ""));
            // Checks the view's own activeSelf, the flag the inspection events set.
            if (!StorageView.activeSelf)
            {
                yield return Line("storage screen", "closed");
                yield break;
            }

            string line = "storage " + _storageWeight.text + ": " + SlotsLine("Storage") + " | backpack " + _backpackWeight.text + ": " + SlotsLine("Backpack");
            foreach (string name in new[] { "StorageTooltip", "InventoryTooltip" })
            {
                Transform tooltip = StorageView.transform.Find(name);
                if (tooltip.gameObject.activeSelf)
                {
                    // The storage tooltip moves items to the backpack and the inventory tooltip
                    // moves them to storage. The counter text gives the amount, and the Move
                    // button's interactable flag shows whether moving is possible.
                    line += " | " + (name == "StorageTooltip" ? "to backpack " : "to storage ") + tooltip.Find("Counter").GetComponentInChildren<TextMeshProUGUI>().text
                        + (tooltip.Find("Move").GetComponent<Button>().interactable ? " [move]" : " [move disabled]") + " [sell]";
                }
            }

            yield return Line("storage screen", line);
        }

        private string SlotsLine(string side)
        {
            // Includes inactive slots. A slot with no item, or with no Slot, shows as "-";
            // otherwise it shows the item's name and the Count text.
            IEnumerable<string> slots = StorageView.transform.Find(side).GetComponentsInChildren<StorageUISlot>(true)
                .Select(x => x.Slot != null && x.Slot.HasItem ? x.Slot.Item.Definition.Name + " " + x.transform.Find("Count").GetComponent<TextMeshProUGUI>().text : "-");
            return string.Join(", ", slots);
        }
    }
}
