/*
 * Drives the settings menu, where a toggle and three sliders mirror the values stored by
 * GameSettings. It applies them to QualitySettings, Screen and the localization service. Awake
 * registers the listeners, then loads the stored values into the controls, then applies each
 * stored value directly. Each handler truncates the slider value to an index, applies it and
 * stores it.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.LocalizationSystem;
using _Project.Scripts.Runtime.LocatorServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Menu
{
    public class SettingsUI : MonoBehaviour
    {
        [SerializeField] private Toggle _toggleSync;
        [SerializeField] private Slider _qualitySlider;
        [SerializeField] private Slider _resolutionSlider;
        [SerializeField] private Slider _localizationSlider;
        [SerializeField] private TextMeshProUGUI _resolutionText;
        [SerializeField] private TextMeshProUGUI _localizationText;
        [SerializeField] private TextMeshProUGUI _qualityText;
        /// <summary>
        /// Slider values index these lists directly, so each slider's range must stay inside its
        /// list's count, or the lookup throws.
        /// </summary>
        [SerializeField] private List<ResolutionData> _resolutionData = new List<ResolutionData>();
        [SerializeField] private List<LocalizationLanguageData> _languageData = new List<LocalizationLanguageData>();

        private void Awake()
        {
            _toggleSync.onValueChanged.AddListener(OnToggleSync);
            _qualitySlider.onValueChanged.AddListener(OnSlideQuality);
            _resolutionSlider.onValueChanged.AddListener(OnSlideResolution);
            _localizationSlider.onValueChanged.AddListener(OnSlideLocalization);

            // A stored vsync value of 1 means on, matching what OnToggleSync writes.
            _toggleSync.isOn = GameSettings.GetVSyncData() == 1;
            _qualitySlider.value = GameSettings.GetQualityData();
            _resolutionSlider.value = GameSettings.GetResolutionData();
            _localizationSlider.value = (int)GameSettings.GetCurrentLocalization();

            // Setting a control to the value it already holds fires no onValueChanged event. The
            // values are therefore applied explicitly here as well, even where the listeners above
            // already ran.
            InitializeSync(GameSettings.GetVSyncData());
            InitializeQuality(GameSettings.GetQualityData());
            InitializeResolution(GameSettings.GetResolutionData());
            InitializeLocalization((int)GameSettings.GetCurrentLocalization());
        }

        private void OnSlideLocalization(float value)
        {
            // The cast truncates, so a slider value of 2.7 selects index 2.
            var index = (int)value;
            GameSettings.SetCurrentLocalization(index);
            InitializeLocalization(index);
        }

        private void InitializeLocalization(int index)
        {
            _localizationText.text = _languageData[index].Language;
            ServiceLocator.Get<ILocalizationManager>().UpdateLanguage();
        }

        private void OnSlideResolution(float value)
        {
            var resIndex = (int)value;
            InitializeResolution(resIndex);
            GameSettings.SetResolutionData(resIndex);
        }

        private void InitializeResolution(int index)
        {
            var res = _resolutionData[index];
            _resolutionText.text = res.Width + "x" + res.Height;
            // Every resolution is applied in fullscreen-window mode.
            Screen.SetResolution(res.Width, res.Height, FullScreenMode.FullScreenWindow);
        }

        private void OnSlideQuality(float value)
        {
            var qualityIndex = (int)value;
            InitializeQuality(qualityIndex);
            GameSettings.SetQualityData(qualityIndex);
        }

        private void InitializeQuality(int index)
        {
            // Switching the quality level applies that level's own vSyncCount. The stored vsync
            // choice is reapplied afterwards so the toggle still holds.
            QualitySettings.SetQualityLevel(index);
            // The slider index doubles as the position in the quality level names.
            _qualityText.text = QualitySettings.names[index];
            InitializeSync(GameSettings.GetVSyncData());
        }

        private void OnToggleSync(bool sync)
        {
            // Stored as 1 or 0, so only on or off ever reaches vSyncCount through the toggle.
            var syncNumber = sync ? 1 : 0;
            InitializeSync(syncNumber);
            GameSettings.SetVSyncData(syncNumber);
        }

        private void InitializeSync(int syncCount)
        {
            // A value of 0 turns vsync off, and 1 waits for each vertical blank.
            QualitySettings.vSyncCount = syncCount;
        }

        /// <summary>
        /// Serializable so that Unity can fill these lists from the inspector.
        /// </summary>
        [System.Serializable]
        private class ResolutionData
        {
            public int Width;
            public int Height;
        }

        [System.Serializable]
        private class LocalizationLanguageData
        {
            public string Language;
        }
    }
}
