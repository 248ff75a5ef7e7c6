/*
 * Sets the sky clock ten minutes before 19:00, and later before 06:00, and checks that the night
 * lights switch on or off only once running carries the clock past that hour, not when the time is
 * set.
 */
using Xunit;

namespace Game.Tests
{
    public class DayNightTests : SceneTest
    {
        [Fact]
        public void NightAndDayEventsFollowTheSkyClock()
        {
            Run(0.1f);
            Assert.False(Scene.NightLights.activeSelf);

            EnviroSkyMgr.instance.SetTime(1, 1, 18, 50, 0);
            Run(5f);
            Assert.False(Scene.NightLights.activeSelf);
            Run(20f);
            Assert.Equal(19, EnviroSky.instance.GameTime.Hours);
            Assert.True(Scene.NightLights.activeSelf);

            EnviroSkyMgr.instance.SetTime(1, 2, 5, 50, 0);
            Assert.True(Scene.NightLights.activeSelf);
            Run(20f);
            Assert.Equal(6, EnviroSky.instance.GameTime.Hours);
            Assert.False(Scene.NightLights.activeSelf);
        }
    }
}
