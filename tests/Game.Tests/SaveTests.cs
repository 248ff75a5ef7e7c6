using System.IO;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : SceneTest
    {
        [Fact]
        public void SavedBalanceComesBackOnTheNextStart()
        {
            Run(0.1f);
            ServiceLocator.Get<ICurrencyManager>().AddCurrency(1234);

            QuitAndStartAgain();
            Run(0.1f);

            Assert.Equal("$ 6234", Scene.MoneyText.text);
        }

        [Fact]
        public void UnreadableSaveStartsANewGame()
        {
            Directory.CreateDirectory(SaveFolder);
            File.WriteAllText(Path.Combine(SaveFolder, "save.json"), "{ not json");
            StartAgain();
            Run(0.1f);

            Assert.Equal("$ 5000", Scene.MoneyText.text);
        }
    }
}
