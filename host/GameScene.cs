using _Project.Scripts.Runtime;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Currency;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.World;
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using RenvaVo.SydaRix.Code.Runtime.Input;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The game's scene, built as the editor would hold it: the managers, the world, the HUD and their links.
    /// </summary>
    public sealed partial class GameScene
    {
        public const float DayCycleMinutes = 24f;

        /// <summary>The actions that take the path of an object on the screen.</summary>
        private static readonly string[] PathVerbs = { "slider", "toggle", "click", "look", "walk", "interact", "collect", "place" };

        /// <summary>The player's input actions by name, for the host's scripted actions.</summary>
        public Dictionary<string, InputAction> Actions { get; } = new Dictionary<string, InputAction>();

        public TextMeshProUGUI MoneyText { get; private set; }

        public GameObject NightLights { get; private set; }

        public static GameScene Build()
        {
            var scene = new GameScene();
            EngineLoop.LoadScene(scene.Populate);
            return scene;
        }

        public static void Unload()
        {
            EngineLoop.Unload();
        }

        private void Populate()
        {
            NewObject("UpdateManager").AddComponent<UpdateManager>();
            NewObject("CurrencyManager").AddComponent<CurrencyManager>();
            NewObject("FastEquipment").AddComponent<FastEquipment>();
            BuildWorld();
            BuildPlayer();
            BuildHud();
            BuildHudParts();
            BuildSettings();
            BuildReputation();
            BuildAudio();
            BuildVitals();
            BuildParking();
            BuildStreet();
            BuildOffice();
            BuildTrucks();
            BuildBuilding();
            BuildInteraction();
            BuildTools();
            BuildEmployees();
            BuildComputerTabs();
            BuildLitter();
            BuildEnemies();
            BuildQuests();
            BuildSaving();
        }

        private void BuildWorld()
        {
            GameObject sky = NewObject("EnviroSky");
            sky.AddComponent<EnviroSkyMgr>();
            EnviroSky clock = sky.AddComponent<EnviroSky>();
            clock.GameTime.cycleLengthInMinutes = DayCycleMinutes;
            clock.GameTime.Hours = 8;

            GameObject world = NewObject("World");
            NightLights = NewObject("NightLights", world.transform);
            var nightEvent = NewObject("NightApparitionEvent", world.transform).AddComponent<NightApparitionEvent>();
            var onNight = new UnityEvent();
            onNight.AddPersistentCall(NightLights, nameof(GameObject.SetActive), true);
            var onDay = new UnityEvent();
            onDay.AddPersistentCall(NightLights, nameof(GameObject.SetActive), false);
            Set(nightEvent, "_onNightCycle", onNight);
            Set(nightEvent, "_onDayCycle", onDay);
        }

        private void BuildHud()
        {
            GameObject canvas = NewObject("HUD");
            GameObject money = NewObject("MoneyText", canvas.transform);
            MoneyText = money.AddComponent<TextMeshProUGUI>();
            Set(money.AddComponent<CurrencyAmountViewer>(), "_textAmount", MoneyText);
        }

        /// <summary>The sky clock: the day and the time, and whether it is day or night.</summary>
        public string Clock()
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            return "day " + time.Days + " " + time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + (EnviroSkyMgr.instance.IsNight() ? " night" : " day");
        }

        /// <summary>What the screen shows, line by line: the HUD, the open screens, and what the world shows.</summary>
        public IEnumerable<KeyValuePair<string, string>> Screen()
        {
            yield return Line("hour", Clock().Substring(0, Clock().IndexOf(':')) + ":00");
            yield return Line("night lights", NightLights.activeSelf ? "on" : "off");
            yield return Line("money", MoneyText.text);
            foreach (KeyValuePair<string, string> line in HudLines())
            {
                yield return line;
            }

            yield return Line("player", Player.transform.position + " looking " + Player.ViewTransform.forward);
            yield return Line("settings", SettingsLine());
            yield return Line("reputation", ReputationLine());
            yield return Line("new level", NewLevelLine());
            yield return Line("parking lots", ParkingLotsLine());
            yield return Line("parking", ParkingLine());
            yield return Line("energy", EnergyLine());
            yield return Line("sleep", SleepLine());
            yield return Line("quests", QuestLine());
            foreach (KeyValuePair<string, string> line in StreetLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in InteractionLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in BuildingLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in ToolLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in OfficeLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in EmployeeLines())
            {
                yield return line;
            }

            yield return Line("litter", LitterLine());
            foreach (KeyValuePair<string, string> line in EnemyLines())
            {
                yield return line;
            }

            foreach (KeyValuePair<string, string> line in TruckLines())
            {
                yield return line;
            }
        }

        private static KeyValuePair<string, string> Line(string name, string text)
        {
            return new KeyValuePair<string, string>(name, text);
        }

        /// <summary>
        /// A player's action: "slider PATH VALUE" moves a slider, "toggle PATH" flips a toggle, "click PATH" clicks a
        /// button, "key KEYCODE" presses and releases a key or mouse button, "press ACTION" presses and releases an input action,
        /// "hold ACTION SECONDS" holds an input action down for that long, "look PATH" turns the player toward an object,
        /// "walk PATH" walks the player up to an object and looks at it, "interact PATH" walks up to it and presses Interact,
        /// "collect PATH" walks up to it and holds Collect, each as long as the object asks, "place PREFAB PATH" builds a prefab on a socket or surface, "quit" quits.
        /// The action waits for a frame when objects that appeared have not run their Start yet, as the player sees
        /// them only after it; an object that isn't on the screen (gone or hidden) is told and the action is not done.
        /// </summary>
        public void Act(string command)
        {
            if (EngineLoop.StartsPending)
            {
                EngineLoop.Frame(1f / 30f);
            }

            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int pathAt = words[0] == "place" ? 2 : 1;
            if (Array.IndexOf(PathVerbs, words[0]) >= 0 && words.Length > pathAt && !GameObject.Find(words[pathAt]))
            {
                Console.WriteLine("[" + Clock() + "] > " + words[pathAt] + " isn't on the screen");
                return;
            }

            switch (words[0])
            {
                case "slider":
                    GameObject.Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "toggle":
                    Toggle toggle = GameObject.Find(words[1]).GetComponent<Toggle>();
                    toggle.isOn = !toggle.isOn;
                    break;
                case "click":
                    GameObject.Find(words[1]).GetComponent<Button>().Click();
                    break;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    Input.Press(key);
                    EngineLoop.Frame(1f / 30f);
                    Input.Release(key);
                    break;
                case "press":
                    InputAction action = Actions[words[1]];
                    action.Press();
                    EngineLoop.Frame(1f / 30f);
                    action.Release();
                    break;
                case "hold":
                    InputAction held = Actions[words[1]];
                    held.Press();
                    EngineLoop.Run(float.Parse(words[2], CultureInfo.InvariantCulture), 1f / 30f);
                    held.Release();
                    break;
                case "look":
                    Look(words[1]);
                    break;
                case "walk":
                    Walk(words[1]);
                    break;
                case "interact":
                    Use(words[1], InteractionType.Interact);
                    break;
                case "collect":
                    Use(words[1], InteractionType.Collect);
                    break;
                case "place":
                    Place(words[1], words[2]);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.Error.WriteLine("unknown action: " + command);
                    break;
            }
        }
    }
}
