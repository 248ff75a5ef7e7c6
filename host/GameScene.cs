using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Currency;
using _Project.Scripts.Runtime.World;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The game's scene, built as the editor would hold it: the managers, the world, the HUD and their links.
    /// </summary>
    public sealed partial class GameScene
    {
        public const float DayCycleMinutes = 24f;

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
            BuildWorld();
            BuildPlayer();
            BuildHud();
            BuildSettings();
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

        /// <summary>The HUD's lines as the screen shows them.</summary>
        public string Hud()
        {
            return MoneyText.text;
        }

        /// <summary>The sky clock as the player sees the world: the hour, and whether the night lights are on.</summary>
        public string Clock()
        {
            EnviroTime time = EnviroSky.instance.GameTime;
            return "day " + time.Days + " " + time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + (NightLights.activeSelf ? " night" : " day");
        }
    }
}
