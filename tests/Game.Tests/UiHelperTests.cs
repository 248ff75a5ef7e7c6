/*
 * Checks that the loading screen shows its text in the selected language and then adds dots over
 * time.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using Host;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

namespace Game.Tests
{
    public class UiHelperTests : SceneTest
    {
        [Fact]
        public void LoadingScreenAddsDotsToItsLocalizedText()
        {
            // Language index 2 gives "Cargando".
            Scene.LanguageSlider.value = 2;
            LoadingScreenAnimation screen = Object.Instantiate(Scene.NewLoadingScreenPrefab(), GameObject.Find("HUD").transform);
            TextMeshProUGUI text = screen.GetComponentInChildren<TextMeshProUGUI>();

            Assert.Equal("Cargando", text.text);
            // The dots reach three by 0.8 s, and 0.1 s later they start again with none.
            Run(0.8f);
            Assert.Equal("Cargando...", text.text);
            Run(0.1f);
            Assert.Equal("Cargando", text.text);
        }
    }
}
