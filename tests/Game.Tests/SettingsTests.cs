/*
 * Checks that the settings sliders take effect at once, changing the title text, the saved
 * language, the quality level and the screen width, and that choices made through the host's
 * slider and toggle actions come back after a quit and restart with the same save folder.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests : SceneTest
    {
        [Fact]
        public void LanguageQualityAndResolutionFollowTheControls()
        {
            Run(0.1f);
            Assert.Equal("Settings", Scene.SettingsTitle.text);

            Scene.LanguageSlider.value = 2;
            Scene.QualitySlider.value = 1;
            Scene.ResolutionSlider.value = 0;

            // No frame runs between the slider writes and these checks, so each slider must apply
            // its setting as soon as its value changes.
            Assert.Equal("Ajustes", Scene.SettingsTitle.text);
            Assert.Equal(2, PlayerPrefs.GetInt("LOCALIZATION", 0));
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(1280, Screen.width);
        }

        [Fact]
        public void ChosenSettingsAreKeptAcrossARestart()
        {
            Scene.Act("slider SettingsMenu/Language 2");
            Scene.Act("slider SettingsMenu/Quality 1");
            Scene.Act("slider SettingsMenu/Resolution 2");
            Scene.Act("toggle SettingsMenu/VSync");

            QuitAndStartAgain();
            Run(0.1f);

            Assert.Equal("Ajustes | Idioma: Español | Low | 1600x900 | vSync 1", Shown("settings"));
        }
    }
}
