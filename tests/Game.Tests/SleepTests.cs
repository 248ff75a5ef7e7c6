/*
 * Checks that the energy bar drains with play time and that sleeping on the bag for the chosen
 * hours moves the game clock on, refills the bar, fades back in and closes the view. A zero-hour
 * choice keeps the sleep button disabled and the clock still.
 */
using _Project.Scripts.Runtime.Sleep;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SleepTests : SceneTest
    {
        [Fact]
        public void EnergyFallsAndSixHoursOnTheSleepingBagMoveTheClockOnAndFillTheBar()
        {
            Run(0.1f);
            Assert.Equal(1f, Scene.EnergyFill.fillAmount);
            Run(31f);
            // After 31 s of play the bar has dropped from 1 to 0.95, compared to three decimal
            // places.
            Assert.Equal(0.95f, Scene.EnergyFill.fillAmount, 3);

            Scene.Act("interact World/SleepingBag");
            Assert.True(Scene.SleepingView.activeSelf);
            Scene.Act("slider SleepingUI/View/Hours 6");
            Scene.Act("click SleepingUI/View/Sleep");
            Run(2.5f);

            EnviroTime time = EnviroSky.instance.GameTime;
            // The clock starts at hour 8, as the second test shows, so six hours give 8 + 6 = 14
            // on day 1.
            Assert.Equal((1, 14), (time.Days, time.Hours));
            Assert.Equal(1f, Scene.EnergyFill.fillAmount);
            Assert.Equal(0f, Scene.FadeImage.color.a);
            Assert.False(Scene.SleepingView.activeSelf);
            Assert.False(Scene.Player.GetModule<ISleepHandler>().SleepActive);
        }

        [Fact]
        public void ZeroHoursLeaveTheSleepButtonDisabled()
        {
            Run(0.1f);
            Scene.Act("interact World/SleepingBag");
            Assert.False(Scene.SleepButton.interactable);
            Scene.Act("click SleepingUI/View/Sleep");

            Scene.Act("slider SleepingUI/View/Hours 6");
            Assert.True(Scene.SleepButton.interactable);
            Scene.Act("slider SleepingUI/View/Hours 0");
            Scene.Act("click SleepingUI/View/Sleep");
            Run(12f);
            // Twelve seconds after clicking with 0 hours the view is still open, the clock still
            // reads 8 and the bar is still full.
            Assert.True(Scene.SleepingView.activeSelf);
            Assert.Equal(8, EnviroSky.instance.GameTime.Hours);
            Assert.Equal(1f, Scene.EnergyFill.fillAmount);

            Scene.Act("slider SleepingUI/View/Hours 3");
            Scene.Act("click SleepingUI/View/Close");
            Assert.False(Scene.SleepingView.activeSelf);
            Scene.Act("interact World/SleepingBag");
            // Closing drops the slider's 3, so reopening shows 0 and the button disabled again.
            Assert.Equal(0f, Scene.SleepHours.value);
            Assert.False(Scene.SleepButton.interactable);
            Scene.Act("click SleepingUI/View/Sleep");
            Run(3f);
            Assert.Equal(8, EnviroSky.instance.GameTime.Hours);
            Assert.True(Scene.Player.GetModule<ISleepHandler>().SleepActive);
        }
    }
}
