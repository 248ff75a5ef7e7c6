/*
 * Calls each play method of the audio manager taken from the service locator and checks, from the
 * host's record of started sounds, which ones played, that the pay sound raises its event once,
 * and how many AudioInstance objects exist afterwards.
 */
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : SceneTest
    {
        [Fact]
        public void AudioManagerPlaysWhatItsCallersAskFor()
        {
            // 13.5 s lets the startup sounds pass before the record is cleared.
            Run(13.5f);
            Scene.SoundsStarted.Clear();
            IAudioManager audio = ServiceLocator.Get<IAudioManager>();
            int payHeard = 0;
            audio.OnEnablePaySound += () => payHeard++;

            audio.PlayPickUpSound();
            audio.PlayPaySound();
            audio.PlayBatSound();
            audio.PlayHitSound();
            audio.PlayTaskCompletedSound();
            audio.PlayVandalsThreatening();
            audio.PlayWorldLimitSound();
            Run(1f);

            // The world limit sound asked for in this burst is not recorded; asked for again 2.5 s
            // later it is, and by then a single AudioInstance is left.
            Assert.Equal(new[] { "pick_up", "pay", "bat", "hit", "task_completed", "vandals_threatening" }, Scene.SoundsStarted);
            Assert.Equal(1, payHeard);
            Assert.Equal("hit", GameObject.Find("AudioManager").GetComponent<AudioSource>().clip.name);
            Assert.Equal(2, Object.FindObjectsOfType<AudioInstance>().Length);

            Run(2.5f);
            audio.PlayWorldLimitSound();
            Run(0.1f);

            Assert.Equal("world_limit", Scene.SoundsStarted[Scene.SoundsStarted.Count - 1]);
            Assert.Single(Object.FindObjectsOfType<AudioInstance>());
        }
    }
}
