/*
 * Checks that the HUD money text follows each add and subtract; going below zero is allowed, so
 * 5250 minus 6000 shows $ -750.
 */
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using Xunit;

namespace Game.Tests
{
    public class CurrencyTests : SceneTest
    {
        [Fact]
        public void HudShowsTheBalanceAsItChanges()
        {
            Run(0.1f);
            Assert.Equal("$ 5000", Scene.MoneyText.text);

            ServiceLocator.Get<ICurrencyManager>().AddCurrency(250);
            Assert.Equal("$ 5250", Scene.MoneyText.text);

            ServiceLocator.Get<ICurrencyManager>().SubtractCurrency(6000);
            Assert.Equal("$ -750", Scene.MoneyText.text);
        }
    }
}
