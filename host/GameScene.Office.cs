/*
 * Builds the office side of the scene. BuildOfficeModules gives the player a computer handler that
 * moves the view's MainCamera, a storage handler and the backpack container. BuildOffice then
 * builds storage, the upgrades, shop data, delivery, the garbage service manager and the computer,
 * in that order. BuildUpgrades creates a ParkingArea for each id with ground and road tiers, then
 * office levels, sidewalk tiers and floors; it registers each with ParkingUpgrades and adds its
 * reputation and income rows to ReputationIncomeDatabase. BuildComputer's parking tab records each
 * card in _upgradeCards, which OfficeLines reads back along with the screen, the garbage service,
 * the shop and storage.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.IncomeSystem;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.OfficeComputer;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.Storage;
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.UISystem.Computer;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Input;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The office: the computer in the world and the player's module that looks at it, the computer screen with
    /// the parking tab (an upgrade card per area, ground and road tier, office level, sidewalk tier and floor),
    /// the garbage service button, the shop and the cart; the parking upgrades manager with the scenery it
    /// upgrades. The scene's parking area is area 1 (id 0); three more areas are for sale beside it. Tier 0 of
    /// every ground, road, office and sidewalk is owned from the start.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Sizes both the ParkingArea loop and the parking tab's area panels, and is used as an
        /// index bound into AreaPrices, which holds exactly four entries.
        /// </summary>
        public const int AreaCount = 4;

        /// <summary>
        /// Handed to the RemovableTrashManager as its service price.
        /// </summary>
        public const int GarbageServicePrice = 300;

        /// <summary>Price and reputation level needed of the areas 1 to 3 (area 0 is owned).</summary>
        public static readonly (int price, int level)[] AreaPrices = { (0, 1), (1000, 2), (2000, 2), (3000, 3) };

        /// <summary>Price, level, reputation and $/h of the ground tiers 1 and 2 (road tiers cost less and earn as much).</summary>
        public static readonly (int price, int level, int reputation, float income)[] GroundTiers = { (0, 1, 0, 0f), (400, 1, 5, 2f), (800, 1, 10, 4f) };

        /// <summary>Price, level, storage size and reputation of the office levels.</summary>
        public static readonly (int price, int level, int storage, int reputation)[] OfficeLevels = { (0, 1, 100, 0), (1500, 2, 200, 10), (3000, 3, 400, 20) };

        /// <summary>Price, level and reputation of the sidewalk tiers.</summary>
        public static readonly (int price, int level, int reputation)[] SidewalkTiers = { (0, 1, 0), (500, 1, 5), (1000, 2, 10) };

        /// <summary>Price, level and reputation of the second floor (id 0) and the basement (id 1).</summary>
        public static readonly (int price, int level, int reputation)[] FloorLevels = { (6000, 4, 20), (8000, 4, 20) };

        /// <summary>
        /// Each card built by CategoryCard or ElementCards is appended here with its panel and
        /// label. OfficeLines groups them by panel in first-seen order; area 1's line, for example,
        /// lists area, ground 1, ground 2, road 1, road 2.
        /// </summary>
        private readonly List<(string panel, string name, Component card)> _upgradeCards = new List<(string, string, Component)>();

        /// <summary>
        /// Its private parkingAreas, parkingOffices, parkingFloors and sidewalk fields are filled
        /// through AddTo and Set as the upgrades are built.
        /// </summary>
        public ParkingUpgradesManager ParkingUpgrades { get; private set; }

        /// <summary>
        /// Shown and hidden by the inspection trigger's events. OfficeLines uses its activeSelf to
        /// decide whether to print the tabs and the upgrade cards.
        /// </summary>
        public GameObject ComputerScreen { get; private set; }

        /// <summary>
        /// The MainCamera under the player's view, which the computer handler moves. OfficeLines
        /// prints its position to one decimal.
        /// </summary>
        public Transform ComputerView { get; private set; }

        /// <summary>The computer screen's pages in the order of their tabs.</summary>
        private static readonly string[] ComputerPages = { "Parking", "Shop", "Employees" };

        /// <summary>
        /// OfficeLines reports its interactable state as "[order]" or "[order disabled]".
        /// </summary>
        public Button GarbageButton { get; private set; }

        /// <summary>
        /// Its text is printed as the garbage service line's price.
        /// </summary>
        public TextMeshProUGUI GarbagePrice { get; private set; }

        /// <summary>
        /// The player's modules for the office computer and the storage, and the backpack the storage screen
        /// moves items to. The view's camera rests at the view's origin, where the computer's camera move
        /// brings it back.
        /// </summary>
        private void BuildOfficeModules()
        {
            // Find returns the camera only if the view has a direct child named MainCamera.
            ComputerView = Player.ViewTransform.Find("MainCamera");
            // The computer and the storage each get their own new input context group.
            var computerContext = ScriptableObject.CreateInstance<InputContextGroup>();
            computerContext.name = "ComputerContext";
            var computer = NewObject("OfficeComputer", Player.transform).AddComponent<BasicOfficeComputerHandler>();
            Set(computer, "_camera", ComputerView);
            Set(computer, "_computerContext", computerContext);
            // The handler's inspection duration, in seconds.
            Set(computer, "_inspectionDuration", 0.5f);

            var storageContext = ScriptableObject.CreateInstance<InputContextGroup>();
            storageContext.name = "StorageContext";
            Set(NewObject("StorageHandler", Player.transform).AddComponent<StorageHandler>(), "_storageContext", storageContext);
            // The backpack is the inventory's only startup container, with BackpackSlots slots and
            // a weight limit of BackpackWeight.
            Set(Player.GetComponent<CharacterInventory>(), "_startupContainers", new[] { Generator("Backpack", BackpackSlots, BackpackWeight) });
        }

        /// <summary>
        /// Fills a ContainerGenerator's private name, capacity and weight fields.
        /// </summary>
        private static ContainerGenerator Generator(string name, int capacity, float maxWeight)
        {
            var generator = new ContainerGenerator();
            Set(generator, "m_Name", name);
            Set(generator, "m_Capacity", capacity);
            Set(generator, "m_MaxWeight", maxWeight);
            return generator;
        }

        private void BuildOffice()
        {
            BuildStorage();
            BuildUpgrades();
            BuildShopData();
            BuildDelivery();
            // A single RemovableTrashManager at the scene root holds the 300 service price; the
            // computer's garbage panel shows the price and the order button.
            var trash = NewObject("RemovableTrashManager").AddComponent<RemovableTrashManager>();
            Set(trash, "_servicePrice", GarbageServicePrice);
            BuildComputer();
        }

        /// <summary>
        /// The areas with their grounds and roads, the office levels, the sidewalk tiers and the floors. Each
        /// upgrade holds its reputation and its income to the bays of the scene's parking area, which the
        /// area's bridge adds to the bays' $/h.
        /// </summary>
        private void BuildUpgrades()
        {
            // Created at the scene root; each area, office level, floor and the sidewalk is added
            // to its lists below.
            ParkingUpgrades = NewObject("ParkingUpgradesManager").AddComponent<ParkingUpgradesManager>();
            // Area 0 reuses the scene's existing ParkingArea object; areas 1 to 3 are new objects.
            GameObject first = GameObject.Find("ParkingArea");
            GameObject upgrades = NewObject("Upgrades", first.transform);
            // The decor income manager on the Upgrades holder joins the area's SocketIncomeBridge.
            // The office, sidewalk and floor upgrades and area 0's tiers sit under this holder;
            // the tiers of areas 1 to 3 sit under their own area objects.
            AddTo(first.GetComponent<SocketIncomeBridge>(), "_decorIncomeModifierManagers", upgrades.AddComponent<DecorIncomeModifierManager>());
            var areaData = new List<ReputationIncomeUpgradeParkingAreaData>();
            for (int id = 0; id < AreaCount; id++)
            {
                GameObject areaObject = id == 0 ? first : NewObject("ParkingArea (" + id + ")");
                // Areas are laid out 30 units apart along z; area id 2, for example, sits at z 60.
                areaObject.transform.position = new Vector3(0f, 0f, 30f * id);
                var area = areaObject.AddComponent<ParkingArea>();
                (area.ID, area.Price, area.ReputationNecessary, area.IsPurchased) = (id, AreaPrices[id].price, AreaPrices[id].level, id == 0);
                area.DisabledView = NewObject("ForSale", areaObject.transform);
                area.EnabledView = NewObject("Entrance", areaObject.transform);
                // An unbought area shows its ForSale view and an owned one shows its Entrance.
                area.DisabledView.SetActive(id != 0);
                area.EnabledView.SetActive(id == 0);
                if (id != 0)
                {
                    // Each area for sale gets one disabled Ground socket structure in its
                    // Structures list.
                    area.Structures.Add(SocketStructure(areaObject.transform, "Ground", false));
                }

                Transform holder = id == 0 ? upgrades.transform : areaObject.transform;
                // Only area 0 gets an ExtraBays structure, which is disabled and linked only to
                // ground tiers above 0.
                GameObject extraBays = id == 0 ? SocketStructure(first.transform, "ExtraBays", false).gameObject : null;
                // One reputation record per area, keyed by its id, holding a ground row and a road
                // row for each tier.
                var data = Record<ReputationIncomeUpgradeParkingAreaData>(("AreaID", id));
                for (int tier = 0; tier < GroundTiers.Length; tier++)
                {
                    var (price, level, reputation, income) = GroundTiers[tier];
                    GameObject ground = UpgradeObject(holder, "Ground" + tier);
                    var groundTier = ground.AddComponent<ParkingGroundUpgradable>();
                    (groundTier.ID, groundTier.AreaId, groundTier.Price, groundTier.ReputationNecessary, groundTier.IsPurchased) = (tier, id, price, level, tier == 0);
                    Set(groundTier, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                    AddTo(groundTier, "_views", NewObject("Asphalt" + tier, ground.transform));
                    if (extraBays != null && tier > 0)
                    {
                        AddTo(groundTier, "_structures", extraBays.GetComponent<SocketsStructure>());
                    }

                    GameObject road = UpgradeObject(holder, "Road" + tier);
                    var roadTier = road.AddComponent<ParkingRoadUpgradable>();
                    (roadTier.ID, roadTier.AreaId, roadTier.Price, roadTier.ReputationNecessary, roadTier.IsPurchased) = (tier, id, price / 2, level, tier == 0);
                    Set(roadTier, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                    Set(roadTier, "_view", NewObject("Lane" + tier, road.transform));
                    area.Grounds.Add(groundTier);
                    area.Roads.Add(roadTier);
                    // Ground and road get the same row; tier 2, for example, gives reputation 10
                    // and 4 income.
                    data.GroundLevelsData.Add(LevelData(tier, reputation, income));
                    data.RoadLevelsData.Add(LevelData(tier, reputation, income));
                }

                areaData.Add(data);
                // Areas are added to parkingAreas in id order.
                AddTo(ParkingUpgrades, "parkingAreas", area);
            }

            // All area records are appended at once, after every area exists.
            ReputationIncomeDatabase.ParkingAreasReputationData.AddRange(areaData);
            // The office levels, the sidewalk and the floors share area 0's Upgrades holder.
            BuildOfficeLevels(upgrades.transform);
            BuildSidewalk(upgrades.transform);
            BuildFloors(upgrades.transform);
        }

        private void BuildOfficeLevels(Transform holder)
        {
            for (int id = 0; id < OfficeLevels.Length; id++)
            {
                // Each level also carries its storage size: 100, 200 or 400.
                var (price, level, storage, reputation) = OfficeLevels[id];
                GameObject levelObject = UpgradeObject(holder, "Office" + id);
                var office = levelObject.AddComponent<ParkingOffice>();
                (office.ID, office.Price, office.ReputationNecessary, office.StorageSize, office.IsPurchased) = (id, price, level, storage, id == 0);
                Set(office, "_enabledView", NewObject("Building" + id, levelObject.transform));
                Set(office, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                // The income is the reputation divided by 5 as a float; level 1, for example,
                // gives 10 / 5 = 2.
                ReputationIncomeDatabase.OfficeReputationData.Add(LevelData(id, reputation, reputation / 5f));
                AddTo(ParkingUpgrades, "parkingOffices", office);
            }
        }

        private void BuildSidewalk(Transform holder)
        {
            GameObject sidewalkObject = NewObject("Sidewalk", holder);
            var sidewalk = sidewalkObject.AddComponent<ParkingSidewalk>();
            // The sidewalk's tier list starts as a new empty list and is filled below.
            sidewalk.Sidewalks = new List<ParkingSidewalkUpgradable>();
            var renderer = NewObject("Pavement", sidewalkObject.transform).AddComponent<MeshRenderer>();
            // The pavement renderer is the sidewalk's only renderer; each tier brings its own
            // ViewMaterial.
            renderer.sharedMaterials = new[] { new Material((Shader)null) { name = "Pavement" } };
            sidewalk.Renderers.Add(renderer);
            GameObject benchZone = NewObject("BenchZone", sidewalkObject.transform);
            // The bench zone is a 12 by 2 box at x 8, z -2, and its collider starts disabled.
            benchZone.transform.position = new Vector3(8f, 0f, -2f);
            var zone = benchZone.AddComponent<BoxCollider>();
            zone.size = new Vector3(12f, 0.1f, 2f);
            zone.enabled = false;
            var surfaceData = ScriptableObject.CreateInstance<FreeBuildableSurfaceData>();
            // The bench surface allows only buildable definition 202.
            surfaceData.BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 202 };
            var benches = benchZone.AddComponent<FreeBuildableSurface>();
            Set(benches, "_surfaceData", surfaceData);
            for (int id = 0; id < SidewalkTiers.Length; id++)
            {
                var (price, level, reputation) = SidewalkTiers[id];
                GameObject tierObject = UpgradeObject(sidewalkObject.transform, "Tier" + id);
                var tier = tierObject.AddComponent<ParkingSidewalkUpgradable>();
                (tier.ID, tier.Price, tier.ReputationNecessary, tier.IsPurchased) = (id, price, level, id == 0);
                tier.ViewMaterial = new Material((Shader)null) { name = "Sidewalk" + id };
                Set(tier, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                // The bench surface is linked to sidewalk tiers 1 and 2 only.
                if (id > 0)
                {
                    AddTo(tier, "_structures", benches);
                }

                // The same reputation-over-5 income as the office; tier 2, for example, gives 10 /
                // 5 = 2.
                ReputationIncomeDatabase.SidewalkReputationData.Add(LevelData(id, reputation, reputation / 5f));
                sidewalk.Sidewalks.Add(tier);
            }

            Set(ParkingUpgrades, "sidewalk", sidewalk);
        }

        private void BuildFloors(Transform holder)
        {
            // Names are indexed by floor id, matching FloorLevels: 0 is the second floor and 1 is
            // the basement.
            string[] names = { "SecondFloor", "Basement" };
            for (int id = 0; id < FloorLevels.Length; id++)
            {
                var (price, level, reputation) = FloorLevels[id];
                GameObject floorObject = UpgradeObject(holder, names[id]);
                var floor = floorObject.AddComponent<ParkingFloor>();
                (floor.ID, floor.Price, floor.ReputationNecessary) = (id, price, level);
                Set(floor, "_reputationIncomeDatabase", ReputationIncomeDatabase);
                // The Closed object is the floor's disabled view; the Open object starts inactive
                // and is its only enabled view.
                floor.DisabledView = NewObject("Closed", floorObject.transform);
                GameObject open = NewObject("Open", floorObject.transform);
                open.SetActive(false);
                floor.EnabledView.Add(open);
                // Each floor has one disabled Ground socket structure as its buildable structure.
                AddTo(floor, "_buildableStructures", SocketStructure(floorObject.transform, "Ground", false));
                ReputationIncomeDatabase.FloorReputationData.Add(LevelData(id, reputation, reputation / 5f));
                AddTo(ParkingUpgrades, "parkingFloors", floor);
            }
        }

        /// <summary>An upgrade's object with the parts that carry its reputation and its income.</summary>
        private static GameObject UpgradeObject(Transform holder, string name)
        {
            // Every upgrade object gets both a reputation manager and a decor income modifier.
            GameObject upgrade = NewObject(name, holder);
            upgrade.AddComponent<UpgradeReputationManager>();
            upgrade.AddComponent<UpgradeDecorIncomeModifier>();
            return upgrade;
        }

        /// <summary>A ground with one bay socket, where building starts allowed or not.</summary>
        private static SocketsStructure SocketStructure(Transform parent, string name, bool enabled)
        {
            GameObject ground = NewObject(name, parent);
            GameObject socket = NewObject("LotSocket", ground.transform);
            // The single socket sits at local x -6, z 10, and accepts only buildable definition
            // 201.
            socket.transform.localPosition = new Vector3(-6f, 0f, 10f);
            Set(socket.AddComponent<Socket>(), "_socketData", new SocketData { BuildableDefinitions = new List<DataIdReference<BuildableDefinition>> { 201 } });
            socket.AddComponent<ParkingLotSocket>();
            var structure = ground.AddComponent<SocketsStructure>();
            // Every call here passes false, so every socket structure starts disabled.
            structure.IsEnabled = enabled;
            Set(structure, "_sockets", new[] { socket.GetComponent<Socket>() });
            return structure;
        }

        /// <summary>
        /// Nests an income and reputation record inside a level record keyed by the upgrade id.
        /// </summary>
        private static ReputationIncomeUpgradeLevelData LevelData(int id, int reputation, float income)
        {
            return Record<ReputationIncomeUpgradeLevelData>(("UpgradeID", id),
                ("Data", Record<ReputationIncomeObjectData>(("Income", income), ("Reputation", reputation))));
        }

        /// <summary>
        /// The computer on the office desk, with the point the view moves to, and its screen: hidden until the
        /// player's look at the computer ends, then the parking tab, the garbage service, the shop and the cart,
        /// and a close button.
        /// </summary>
        private void BuildComputer()
        {
            // The office stands at x -8, z -4 under World, with the desk 1 unit above it.
            GameObject office = NewObject("Office", GameObject.Find("World").transform);
            office.transform.position = new Vector3(-8f, 0f, -4f);
            GameObject desk = NewObject("Computer", office.transform);
            desk.transform.localPosition = new Vector3(0f, 1f, 0f);
            // A default box collider gives the hover and interaction ray something to hit.
            desk.AddComponent<BoxCollider>();
            GameObject cameraPoint = NewObject("CameraPoint", desk.transform);
            // The camera point is 0.3 up and 0.6 back from the desk.
            cameraPoint.transform.localPosition = new Vector3(0f, 0.3f, -0.6f);
            var computer = desk.AddComponent<Computer>();
            Set(computer, "_cameraPoint", cameraPoint.transform);
            // An Interact interaction with no hold, so Use presses the key for only about two
            // frames.
            Set(computer, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Interact, "Use computer", 0f) });
            MakeHoverable(desk, computer);

            // The computer UI is a root object, not under the HUD.
            GameObject ui = NewObject("ComputerUI");
            ComputerScreen = NewObject("Screen", ui.transform);
            var started = new UnityEvent();
            // Persistent calls: inspection start activates the screen and inspection stop
            // deactivates it.
            started.AddPersistentCall(ComputerScreen, nameof(GameObject.SetActive), true);
            var stopped = new UnityEvent();
            stopped.AddPersistentCall(ComputerScreen, nameof(GameObject.SetActive), false);
            var trigger = ui.AddComponent<ComputerInspectionTrigger>();
            Set(trigger, "m_InspectionStarted", started);
            Set(trigger, "m_InspectionStopped", stopped);
            // The close button carries both the inspection close component and a Button.
            NewObject("Close", ComputerScreen.transform).AddComponent<ComputerInspectionCloseButton>().gameObject.AddComponent<Button>();

            BuildParkingTab(ComputerScreen.transform);
            BuildShop(ComputerScreen.transform);
            // The screen is hidden only after its parking tab and shop are built under it.
            ComputerScreen.SetActive(false);
        }

        /// <summary>
        /// The computer screen's tab buttons, one a page (parking, shop, employees), and the tab system that shows
        /// one page at a time and the parking page each time the screen opens; the scene is saved showing it.
        /// </summary>
        private void BuildComputerTabs()
        {
            GameObject menu = NewObject("Menu", ComputerScreen.transform);
            var tabs = Set(ComputerScreen.AddComponent<TabSystem>(), "_tabsContentData", new List<TabContentData>());
            for (int id = 0; id < ComputerPages.Length; id++)
            {
                GameObject button = NewObject(ComputerPages[id], menu.transform);
                // Each tab button calls _EnableTabContent with its own page id.
                button.AddComponent<Button>().onClick.AddPersistentCall(tabs, nameof(TabSystem._EnableTabContent), id);
                // Looks the page up by name under the screen, so the Parking, Shop and Employees
                // pages must already exist there.
                GameObject page = ComputerScreen.transform.Find(ComputerPages[id]).gameObject;
                AddTo(tabs, "_tabsContentData", new TabContentData
                {
                    id = id,
                    activeView = NewObject("Highlighted", button.transform).AddComponent<View>(),
                    inactiveView = NewObject("Plain", button.transform).AddComponent<View>(),
                    view = page.AddComponent<View>()
                });
                // Tab 0 starts highlighted and the others start plain, by hiding the opposite
                // view; TabsLine reads the Highlighted child.
                button.transform.Find(id == 0 ? "Plain" : "Highlighted").gameObject.SetActive(false);
                // Only the first page, Parking, starts active.
                page.SetActive(id == 0);
            }
        }

        private void BuildParkingTab(Transform screen)
        {
            GameObject tab = NewObject("Parking", screen);
            var scroll = tab.AddComponent<ScrollRect>();
            var parkingTab = tab.AddComponent<ParkingTabUI>();
            Set(parkingTab, "scrollView", scroll);
            // ToStart passes 0 and ToEnd passes 1 to _SetScroll.
            foreach (var (name, position) in new[] { ("ToStart", 0f), ("ToEnd", 1f) })
            {
                GameObject button = NewObject(name, tab.transform);
                button.AddComponent<Button>().onClick.AddPersistentCall(parkingTab, nameof(ParkingTabUI._SetScroll), position);
                // Each button's View goes into the field that matches its name.
                Set(parkingTab, name == "ToStart" ? "moveScrollToStartButton" : "moveScrollToEndButton", button.AddComponent<View>());
            }

            var panels = new List<ParkingUpgradeBaseUI>();
            for (int id = 0; id < AreaCount; id++)
            {
                // Panels are named Area1 to Area4, while areaID stays zero-based.
                GameObject panel = NewObject("Area" + (id + 1), tab.transform);
                var areaUI = panel.AddComponent<ParkingAreaUI>();
                Set(areaUI, "areaID", id);
                Set(areaUI, "label", NewObject("Label", panel.transform).AddComponent<TextMeshProUGUI>());
                Set(areaUI, "category", CategoryCard(panel.transform, "Area", "area " + (id + 1), "area"));
                // Only tiers 1 and 2 get cards, since tier 0 is owned from the start; the labels
                // read "ground 1" and "ground 2".
                Set(areaUI, "groundElements", ElementCards(panel.transform, "Ground", "area " + (id + 1), "ground ", 1, 2));
                Set(areaUI, "roadElements", ElementCards(panel.transform, "Road", "area " + (id + 1), "road ", 1, 2));
                panels.Add(areaUI);
            }

            GameObject officePanel = NewObject("Office", tab.transform);
            Set(officePanel.AddComponent<OfficeUI>(), "levels", ElementCards(officePanel.transform, "Level", "office", "level ", 1, 2));
            GameObject sidewalkPanel = NewObject("Sidewalk", tab.transform);
            Set(sidewalkPanel.AddComponent<SidewalkUI>(), "levels", ElementCards(sidewalkPanel.transform, "Level", "sidewalk", "tier ", 1, 2));
            GameObject floorPanel = NewObject("Floors", tab.transform);
            var floors = floorPanel.AddComponent<ParkingFloorUI>();
            Set(floors, "parkingFloor2", CategoryCard(floorPanel.transform, "SecondFloor", "floors", "second floor"));
            Set(floors, "basement", CategoryCard(floorPanel.transform, "Basement", "floors", "basement"));
            // The tab's panel list runs areas first, then office, sidewalk and floors.
            panels.AddRange(new ParkingUpgradeBaseUI[] { officePanel.GetComponent<OfficeUI>(), sidewalkPanel.GetComponent<SidewalkUI>(), floors });
            Set(parkingTab, "upgradeUIElements", panels);

            GameObject garbage = NewObject("Garbage", tab.transform);
            GarbageButton = NewObject("Remove", garbage.transform).AddComponent<Button>();
            GarbagePrice = NewObject("Price", garbage.transform).AddComponent<TextMeshProUGUI>();
            var removable = garbage.AddComponent<GarbageRemovable>();
            Set(removable, "_removeButton", GarbageButton);
            Set(removable, "_price", GarbagePrice);
            // The order button calls GarbageRemovable._Remove.
            GarbageButton.onClick.AddPersistentCall(removable, nameof(GarbageRemovable._Remove));
        }

        /// <summary>
        /// An area's or a floor's card: locked behind the one before, locked by the reputation level, for sale
        /// (its buy button), or bought; its price and level.
        /// </summary>
        private ParkingUpgradeCategoryUI CategoryCard(Transform parent, string name, string panel, string label)
        {
            GameObject card = NewObject(name, parent);
            var ui = card.AddComponent<ParkingUpgradeCategoryUI>();
            // A category card has no reputation view, unlike a tier card; its Level text sits
            // directly under the card.
            Set(ui, "priceText", NewObject("Price", card.transform).AddComponent<TextMeshProUGUI>());
            Set(ui, "levelLockedText", NewObject("Level", card.transform).AddComponent<TextMeshProUGUI>());
            Set(ui, "linearLockedView", NewObject("LinearLocked", card.transform).AddComponent<View>());
            Set(ui, "levelLockedView", NewObject("LevelLocked", card.transform).AddComponent<View>());
            GameObject unlocked = NewObject("Unlocked", card.transform);
            Set(ui, "unlockedView", unlocked.AddComponent<View>());
            Set(ui, "openButton", NewObject("Buy", unlocked.transform).AddComponent<Button>());
            Set(ui, "openedView", NewObject("Opened", card.transform).AddComponent<View>());
            // The card is recorded under its panel so that OfficeLines can report it.
            _upgradeCards.Add((panel, label, ui));
            return ui;
        }

        /// <summary>
        /// A tier's card: its price, level and reputation, locked behind the tier before or not; the buy button
        /// shows while it is not bought and its level is reached.
        /// </summary>
        private List<ParkingUpgradeElementUI> ElementCards(Transform parent, string name, string panel, string label, params int[] ids)
        {
            var cards = new List<ParkingUpgradeElementUI>();
            foreach (int id in ids)
            {
                GameObject card = NewObject(name + id, parent);
                var ui = card.AddComponent<ParkingUpgradeElementUI>();
                // ElementID is the tier id, 1 or 2 as called here.
                Set(ui, "ElementID", id);
                Set(ui, "priceText", NewObject("Price", card.transform).AddComponent<TextMeshProUGUI>());
                GameObject reputation = NewObject("Reputation", card.transform);
                Set(ui, "reputationView", reputation.AddComponent<View>());
                Set(ui, "reputation", NewObject("Amount", reputation.transform).AddComponent<TextMeshProUGUI>());
                Set(ui, "linearLockedView", NewObject("LinearLocked", card.transform).AddComponent<View>());
                GameObject levelLocked = NewObject("LevelLocked", card.transform);
                Set(ui, "levelLockedView", levelLocked.AddComponent<View>());
                // Here the Level text sits under LevelLocked, so CardLine has to search inactive
                // children to find it.
                Set(ui, "levelLockedText", NewObject("Level", levelLocked.transform).AddComponent<TextMeshProUGUI>());
                GameObject unlocked = NewObject("Unlocked", card.transform);
                Set(ui, "unlockedView", unlocked.AddComponent<View>());
                GameObject buyView = NewObject("BuyView", unlocked.transform);
                Set(ui, "openButtonView", buyView.AddComponent<View>());
                Set(ui, "openButton", NewObject("Buy", buyView.transform).AddComponent<Button>());
                Set(ui, "openedView", NewObject("Opened", card.transform).AddComponent<View>());
                // The label gets the id appended, for example "level 2".
                _upgradeCards.Add((panel, label + id, ui));
                cards.Add(ui);
            }

            return cards;
        }

        /// <summary>The computer screen, the upgrade cards, the garbage service, the shop, the cart and the storage.</summary>
        private IEnumerable<KeyValuePair<string, string>> OfficeLines()
        {
            // Reads like "open | cursor free | view (x, y, z) | tabs [Parking] Shop Employees";
            // the tabs appear only while the screen is open.
            yield return Line("computer", (ComputerScreen.activeSelf ? "open" : "closed") + " | cursor " + (Cursor.lockState == CursorLockMode.Locked ? "locked" : "free")
                + " | view " + ComputerView.position.ToString("F1") + (ComputerScreen.activeSelf ? " | tabs " + TabsLine() : ""));
            // Cards and the garbage service are reported only while the Parking page is active in
            // the hierarchy, that is, while the screen is open on that tab.
            if (ComputerScreen.transform.Find("Parking").gameObject.activeInHierarchy)
            {
                foreach (IGrouping<string, (string panel, string name, Component card)> panel in _upgradeCards.GroupBy(x => x.panel))
                {
                    yield return Line("upgrades " + panel.Key, string.Join(", ", panel.Select(x => CardLine(x.name, x.card))));
                }

                yield return Line("garbage service", GarbagePrice.text + (GarbageButton.interactable ? " [order]" : " [order disabled]"));
            }

            // Shop and storage lines are always appended, whatever the screen state.
            foreach (KeyValuePair<string, string> line in ShopLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in StorageLines())
            {
                yield return line;
            }
        }

        /// <summary>The tab buttons shown, the chosen one in brackets.</summary>
        private string TabsLine()
        {
            var tabs = new List<string>();
            foreach (Transform button in ComputerScreen.transform.Find("Menu"))
            {
                // Hidden tab buttons are skipped.
                if (button.gameObject.activeSelf)
                {
                    tabs.Add(button.Find("Highlighted").gameObject.activeSelf ? "[" + button.name + "]" : button.name);
                }
            }

            return string.Join(" ", tabs);
        }

        /// <summary>A card as the player reads it: its name, price and level, and whether it is locked, for sale or bought.</summary>
        private static string CardLine(string name, Component card)
        {
            Transform root = card.transform;
            string price = root.Find("Price").GetComponent<TextMeshProUGUI>().text;
            // The search includes inactive children because a tier card's Level text sits under
            // LevelLocked, which may be hidden.
            string level = root.GetComponentsInChildren<TextMeshProUGUI>(true).First(x => x.name == "Level").text;
            // Adds the prefix only when it is missing; "2", for example, becomes "LVL 2".
            level = level.StartsWith("LVL") ? level : "LVL " + level;
            string state;
            // The order of checks decides the state: a card whose Opened view is active reads
            // "bought" even if a locked view is also active.
            if (root.Find("Opened").gameObject.activeSelf)
            {
                state = "bought";
            }
            else if (root.Find("LinearLocked").gameObject.activeSelf)
            {
                state = "locked";
            }
            else if (root.Find("LevelLocked").gameObject.activeSelf)
            {
                state = "level locked";
            }
            else
            {
                // The Buy button is the only Button in a card, so the first one found, inactive
                // included, is that button.
                Button buy = root.GetComponentsInChildren<Button>(true).First();
                // Shows "[buy]" only when the button is both visible in the hierarchy and
                // interactable.
                state = buy.gameObject.activeInHierarchy && buy.interactable ? "[buy]" : "[buy disabled]";
            }

            return name + " " + price + " " + level + " " + state;
        }
    }
}
