/*
 * Checks the reputation panel and the kept maximum level in a running scene. One test places items
 * and then adds litter and graffiti, reading the level, amount, fill and penalty rows after each
 * step. The other feeds an UpgradeReputationManager, counts max-level events, and restarts to see
 * that the maximum is kept.
 */
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReputationTests : SceneTest
    {
        [Fact]
        public void PanelShowsLevelAmountAndWhatHurtsTheReputation()
        {
            Run(0.1f);
            Assert.Equal("1", Scene.ReputationLevelText.text);
            Assert.Equal("0", Scene.ReputationAmountText.text);
            Assert.False(Scene.GarbageRow.IsActive);
            Assert.False(Scene.GraffitiRow.IsActive);
            Assert.False(Scene.DamageRow.IsActive);

            // A bay and a bench raise reputation from 0 to 25, which is level 2 with a fill of
            // 5/30.
            Scene.Act("place ParkingLot ParkingArea/Ground/LotSocket");
            Scene.Act("place Bench ParkingArea/DecorZone");
            Assert.Equal("2", Scene.ReputationLevelText.text);
            Assert.Equal("25", Scene.ReputationAmountText.text);
            Assert.Equal(5f / 30f, Scene.ReputationFill.fillAmount, 3);
            Assert.Equal("2", Scene.NewLevelText.text);
            Assert.True(Scene.NewLevelAnimator.GetBool("Play"));

            Object.Instantiate(GameObject.Find("World/Litter/Trash1"), new Vector3(0f, 1f, 10f), Quaternion.identity);
            // Litter costs 6, so 25 − 6 = 19; the level stays 2 and the fill reads 0 rather than
            // going below it.
            Run(1.5f);
            Assert.Contains("trash -6", Scene.Shows("reputation"));
            Assert.Equal("19", Scene.ReputationAmountText.text);
            Assert.Equal("2", Scene.ReputationLevelText.text);
            Assert.Equal(0f, Scene.ReputationFill.fillAmount);

            // Graffiti costs 5 more, so 19 − 5 = 14.
            GameObject.Find("World/GraffitiSpots/Spot1").GetComponent<GraffitiData>().Draw();
            Assert.True(Scene.GraffitiRow.IsActive);
            Assert.Equal("14", Scene.ReputationAmountText.text);
            Assert.False(Scene.DamageRow.IsActive);
        }

        [Fact]
        public void MaxLevelOnlyRisesAndIsKeptForTheNextStart()
        {
            Run(0.1f);
            IReputationManager reputation = ServiceLocator.Get<IReputationManager>();
            int raised = 0;
            reputation.OnReputationMaxLevelUpdated += () => raised++;
            var source = new GameObject("Upgrade").AddComponent<UpgradeReputationManager>();

            // Each Enable replaces this source's amount instead of adding to it: 60 reaches level
            // 3, and a later 10 drops the current level to 1.
            source.Enable(60);
            Assert.Equal(1, raised);
            Assert.Equal("3", Scene.NewLevelText.text);

            // Neither 10 nor 55 exceeds the maximum, so no new event is raised.
            source.Enable(10);
            source.Enable(55);
            Assert.Equal(1, raised);
            Assert.Equal(3, reputation.GetMaxReputationLevel());
            Assert.Equal(3, reputation.GetCurrentReputationLevel());
            source.Enable(10);
            Assert.Equal(1, reputation.GetCurrentReputationLevel());
            // The level text shows the maximum, 3, while the current level is 1.
            Assert.Equal("3", Scene.ReputationLevelText.text);

            source.Enable(100);
            Assert.Equal(2, raised);
            Assert.Equal("4", Scene.NewLevelText.text);

            // After the restart the maximum level 4 is shown, while the amount starts from 0.
            QuitAndStartAgain();
            Run(0.1f);
            Assert.Equal("4", Scene.ReputationLevelText.text);
            Assert.Equal("0", Scene.ReputationAmountText.text);
        }
    }
}
