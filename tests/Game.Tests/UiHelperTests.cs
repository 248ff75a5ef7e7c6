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
        public void CounterStepsTheAmountThatPriceAndWeightFollow()
        {
            Transform hud = GameObject.Find("HUD").transform;
            Counter counter = Object.Instantiate(Scene.NewCounterPrefab(), hud);
            PriceText price = GameScene.NewPriceText(hud);
            TextColorHighlight weight = Object.Instantiate(Scene.NewHighlightTextPrefab("Weight 40/100", Color.red), hud);
            TextMeshProUGUI priceText = GameObject.Find("HUD/Price").GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI weightText = weight.GetComponent<TextMeshProUGUI>();
            Color plain = weightText.color;
            counter.SetUp(3, 1, () =>
            {
                price.Set(2000 * counter.Current, 2000 * counter.Current <= 5000);
                weight.SetHighlighted(counter.Current > 2);
            });
            Button minus = GameObject.Find("HUD/Counter(Clone)/Minus").GetComponent<Button>();
            Button plus = GameObject.Find("HUD/Counter(Clone)/Plus").GetComponent<Button>();
            Assert.False(minus.interactable);

            plus.Click();
            Assert.Equal("$4000", priceText.text);
            Assert.Equal(Color.green, priceText.color);
            plus.Click();

            Assert.Equal("3", GameObject.Find("HUD/Counter(Clone)/Text").GetComponent<TextMeshProUGUI>().text);
            Assert.False(plus.interactable);
            Assert.Equal("$6000", priceText.text);
            Assert.Equal(Color.red, priceText.color);
            Assert.Equal(Color.red, weightText.color);
            minus.Click();
            Assert.Equal(plain, weightText.color);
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
