/*
 * Central sound player registered as a game service. Short effects go through one shared
 * AudioSource, so a new effect cuts off the one before it. Voice lines each get their own spawned
 * AudioInstance that destroys itself after a fixed time. A _canTalk flag, cleared for a while by
 * the ResetTalking coroutine, keeps threatening and world-limit lines from stacking; the
 * introduction also clears it for 13 seconds and then starts the first quest. Reputation max-level
 * updates play a sound through a subscription made in Awake and removed in OnDestroy.
 */
using System;
using System.Collections;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.QuestSystem;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Audio
{
    public class AudioManager : MonoBehaviour, IAudioManager, Template.Scripts.LocatorServices.IGameService
    {
        public Action OnEnablePaySound { get; set; }
        [SerializeField] private SoundData _pickUpSound;
        [SerializeField] private SoundData _paySound;
        [SerializeField] private SoundData _batSound;
        [SerializeField] private SoundData _hitSound;
        [SerializeField] private SoundData _reputationUpdateSound;
        [SerializeField] private SoundData _threateningSound;
        [SerializeField] private SoundData _limitSound;
        [SerializeField] private SoundData _introductionSound;
        [SerializeField] private SoundData _taskCompletedSound;
        [SerializeField] private AudioInstance _audioInstance;
        [SerializeField] private AudioSource _source;

        /// <summary>
        /// False while a voice line's lockout runs; only the threatening and world-limit lines
        /// check it, and the introduction and task-completed sounds ignore it.
        /// </summary>
        private bool _canTalk = true;

        private void Awake()
        {
            ServiceLocator.Get<IReputationManager>().OnReputationMaxLevelUpdated += OnPlayReputationIncrease;
        }

        public void PlayPickUpSound()
        {
            PlaySoundData(_pickUpSound);
        }


        public void PlayPaySound()
        {
            // Listeners are told before the sound starts; with none subscribed the invoke is
            // skipped.
            OnEnablePaySound?.Invoke();
            PlaySoundData(_paySound);
        }

        public void PlayBatSound()
        {
            PlaySoundData(_batSound);
        }


        public void PlayHitSound()
        {
            PlaySoundData(_hitSound);
        }

        public void PlayVandalsThreatening()
        {
            if (!_canTalk)
                return;

            Instantiate(_audioInstance).Create(_threateningSound, 3f);
            StartCoroutine(ResetTalking(3f));
        }

        public void PlayWorldLimitSound()
        {
            if (!_canTalk)
                return;

            Instantiate(_audioInstance).Create(_limitSound, 3f);
            StartCoroutine(ResetTalking(3f));
        }

        public void PlayIntroductionSound()
        {
            // The instance is destroyed after 10 seconds while the quest waits 13, so the first
            // quest starts 3 seconds after that; the quest manager itself is initialized at once.
            Instantiate(_audioInstance).Create(_introductionSound, 10f);
            var questManager = ServiceLocator.Get<IQuestsManager>();
            questManager.InitializeQuestManager();
            StartCoroutine(ResetTalking(13f, () => questManager.StartFirstQuest()));
        }

        public void PlayTaskCompletedSound()
        {
            Instantiate(_audioInstance).Create(_taskCompletedSound, 3f);
        }

        private IEnumerator ResetTalking(float duration, Action onFinish = null)
        {
            _canTalk = false;
            yield return new WaitForSeconds(duration);
            _canTalk = true;
            onFinish?.Invoke();
        }

        private void OnPlayReputationIncrease()
        {
            Instantiate(_audioInstance).Create(_reputationUpdateSound, 3f);
        }

        private void PlaySoundData(SoundData sound)
        {
            // Reusing the single source replaces whatever clip it was playing.
            _source.clip = sound.Clip;
            _source.pitch = sound.Pitch;
            _source.volume = sound.Volume;
            _source.Play();
        }

        private void OnDestroy()
        {
            ServiceLocator.Get<IReputationManager>().OnReputationMaxLevelUpdated -= OnPlayReputationIncrease;
        }
    }
}
