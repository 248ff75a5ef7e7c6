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
        public void TabButtonsOpenTheirPageAndHighlightTheirTab()
        {
            Object.Instantiate(Scene.NewTabsPrefab("Shop", "Upgrades"), GameObject.Find("HUD").transform);
            Run(0.1f);
            Assert.True(GameObject.Find("HUD/Tabs(Clone)/Page0") != null);
            Assert.Null(GameObject.Find("HUD/Tabs(Clone)/Page1"));

            Scene.Act("click HUD/Tabs(Clone)/Tab1");

            Assert.Null(GameObject.Find("HUD/Tabs(Clone)/Page0"));
            Assert.Equal("Upgrades", GameObject.Find("HUD/Tabs(Clone)/Page1/Text").GetComponent<TextMeshProUGUI>().text);
            Assert.True(GameObject.Find("Tab1/Highlighted") != null && GameObject.Find("Tab0/Plain") != null);
            Assert.Null(GameObject.Find("Tab1/Plain") ?? GameObject.Find("Tab0/Highlighted"));
        }

        [Fact]
        public void LoadingScreenAddsDotsToItsLocalizedText()
        {
            Scene.LanguageSlider.value = 2;
            LoadingScreenAnimation screen = Object.Instantiate(Scene.NewLoadingScreenPrefab(), GameObject.Find("HUD").transform);
            TextMeshProUGUI text = screen.GetComponentInChildren<TextMeshProUGUI>();

            Assert.Equal("Cargando", text.text);
            Run(0.8f);
            Assert.Equal("Cargando...", text.text);
            Run(0.1f);
            Assert.Equal("Cargando", text.text);
        }
    }
}
