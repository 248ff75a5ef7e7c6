/*
 * Builds the settings menu and its localized labels, and hands the controls and value texts to a
 * SettingsUI, along with six resolutions and five language names. The slider ranges are set to
 * match the list lengths: quality has one step per quality level, resolution 0–5 for the six
 * entries, language 0–4 for the five names. SettingsLine later reads the shown texts back by
 * object name, so the names given here must stay as they are.
 */
using _Project.Scripts.Runtime.LocalizationSystem;
using RenvaVo.SydaRix.Code.Runtime.UISystem.Menu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The settings screen: vSync, quality, resolution and language controls, and the localized labels.
    /// </summary>
    public sealed partial class GameScene
    {
        public Slider LanguageSlider { get; private set; }

        public Slider QualitySlider { get; private set; }

        public Slider ResolutionSlider { get; private set; }

        public Toggle SyncToggle { get; private set; }

        public TextMeshProUGUI SettingsTitle { get; private set; }

        public TextMeshProUGUI LanguageLabel { get; private set; }

        private void BuildSettings()
        {
            NewObject("LocalizationManager").AddComponent<LocalizationManager>();

            GameObject menu = NewObject("SettingsMenu");
            GameObject title = NewObject("Title", menu.transform);
            SettingsTitle = title.AddComponent<TextMeshProUGUI>();
            // Localized casts each text's position to a LocalizationLanguage value, so the five
            // texts must follow that enum's order, the same order as the language names at 101.
            Set(title.AddComponent<LocalizedReceiver>(), "_data", Localized("Settings", "Настройки", "Ajustes", "Paramètres", "Einstellungen"));
            GameObject languageLabel = NewObject("LanguageLabel", menu.transform);
            LanguageLabel = languageLabel.AddComponent<TextMeshProUGUI>();
            Set(languageLabel.AddComponent<LocalizedReceiver>(), "_data", Localized("Language", "Язык", "Idioma", "Langue", "Sprache"));

            SyncToggle = NewObject("VSync", menu.transform).AddComponent<Toggle>();
            // Whole-number steps from 0 to the last index of QualitySettings.names. For example,
            // six quality levels give steps 0 to 5.
            QualitySlider = WholeSlider(menu, "Quality", QualitySettings.names.Length - 1);
            // Max 5 gives six steps, 0 to 5, one for each of the six resolutions added below.
            // Changing that list means changing this number.
            ResolutionSlider = WholeSlider(menu, "Resolution", 5);
            // Max 4 gives five steps, one for each of the five language names added below.
            LanguageSlider = WholeSlider(menu, "Language", 4);

            var settings = menu.AddComponent<SettingsUI>();
            Set(settings, "_toggleSync", SyncToggle);
            Set(settings, "_qualitySlider", QualitySlider);
            Set(settings, "_resolutionSlider", ResolutionSlider);
            Set(settings, "_localizationSlider", LanguageSlider);
            Set(settings, "_qualityText", NewObject("QualityValue", menu.transform).AddComponent<TextMeshProUGUI>());
            Set(settings, "_resolutionText", NewObject("ResolutionValue", menu.transform).AddComponent<TextMeshProUGUI>());
            Set(settings, "_localizationText", NewObject("LanguageValue", menu.transform).AddComponent<TextMeshProUGUI>());
            foreach (var (width, height) in new[] { (1280, 720), (1366, 768), (1600, 900), (1920, 1080), (2560, 1440), (3840, 2160) })
            {
                AddTo(settings, "_resolutionData", NewNested(typeof(SettingsUI), "ResolutionData", ("Width", width), ("Height", height)));
            }

            foreach (string language in new[] { "English", "Русский", "Español", "Français", "Deutsch" })
            {
                AddTo(settings, "_languageData", NewNested(typeof(SettingsUI), "LocalizationLanguageData", ("Language", language)));
            }
        }

        /// <summary>
        /// Builds the line from the texts on screen rather than from stored values. vSync comes
        /// straight from QualitySettings.vSyncCount, not from the toggle.
        /// </summary>
        private string SettingsLine()
        {
            return SettingsTitle.text + " | " + LanguageLabel.text + ": " + Text("LanguageValue") + " | " + Text("QualityValue") + " | " + Text("ResolutionValue") + " | vSync " + QualitySettings.vSyncCount;
        }

        private static string Text(string name)
        {
            // GameObject.Find only finds active objects, so this needs the SettingsMenu and the
            // named value object to be active.
            return GameObject.Find("SettingsMenu/" + name).GetComponent<TextMeshProUGUI>().text;
        }

        private static Slider WholeSlider(GameObject menu, string name, int max)
        {
            var slider = NewObject(name, menu.transform).AddComponent<Slider>();
            slider.wholeNumbers = true;
            slider.maxValue = max;
            return slider;
        }

        private static LocalizedData Localized(params string[] texts)
        {
            // Each call creates a new LocalizedData in memory and fills one entry per text given.
            var data = ScriptableObject.CreateInstance<LocalizedData>();
            for (int i = 0; i < texts.Length; i++)
            {
                data.Localizations.Add(new Localization { Language = (LocalizationLanguage)i, Text = texts[i] });
            }

            return data;
        }
    }
}
