/*
 * Game service with one parameterless play method per sound cue.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.Audio
{
    public interface IAudioManager : IGameService
    {
        /// <summary>
        /// This is a plain settable property, so assigning it with = drops any handlers that were
        /// added earlier.
        /// </summary>
        System.Action OnEnablePaySound { get; set; }
        void PlayPickUpSound();
        void PlayPaySound();
        void PlayBatSound();
        void PlayHitSound();
        void PlayVandalsThreatening();
        void PlayWorldLimitSound();
        void PlayIntroductionSound();
        void PlayTaskCompletedSound();
    }
}
