using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.GUi.Currency;
using TMPro;
using UnityEngine;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The game's scene, built as the editor would hold it: the managers, the HUD and their links.
    /// </summary>
    public sealed class GameScene
    {
        public TextMeshProUGUI MoneyText { get; private set; }

        public static GameScene Build()
        {
            var scene = new GameScene();
            EngineLoop.LoadScene(scene.Populate);
            return scene;
        }

        private void Populate()
        {
            GameScene scene = this;
            NewObject("UpdateManager").AddComponent<UpdateManager>();

            NewObject("CurrencyManager").AddComponent<CurrencyManager>();

            GameObject canvas = NewObject("HUD");
            GameObject money = NewObject("MoneyText", canvas.transform);
            scene.MoneyText = money.AddComponent<TextMeshProUGUI>();
            Set(money.AddComponent<CurrencyAmountViewer>(), "_textAmount", scene.MoneyText);
        }

        /// <summary>The HUD's lines as the screen shows them.</summary>
        public string Hud()
        {
            return MoneyText.text;
        }

        public static void Unload()
        {
            EngineLoop.Unload();
        }
    }
}
