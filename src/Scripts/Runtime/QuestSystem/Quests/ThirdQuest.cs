/*
 * Quest that polls every half second until the delivery manager reports an active delivery. It
 * notifies the quest UI locker with id 3 on entry and on exit, and shows the quest message on
 * entry. On exit it plays two audio-and-subtitle steps: the first at once and the second 7 seconds
 * later through Invoke.
 */
using System;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Delivery;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class ThirdQuest : Quest
    {
        private readonly float _checkTime = 0.5f;
        [Header("SecondAudio")][SerializeField] private AudioInstance _audio;
        [SerializeField] private SoundData _sounds;
        [SerializeField] private SubtitlesUI _secondSubtitles;
        [Header("ThirdAudio")][SerializeField] private SoundData _secondSounds;
        [SerializeField] private SubtitlesUI _thirdSubtitles;
        private IDeliveryManager _deliveryManager;

        private float _currentTime;

        private bool _canExit;

        public override void EnterQuest(Action onFinish)
        {
            ServiceLocator.Get<IQuestUILocker>().OnStartQuest(3);
            QuestCompleted = onFinish;
            _deliveryManager = ServiceLocator.Get<IDeliveryManager>();
            UpdateManager.AddUpdate(CheckCondition);
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());
        }

        public override void EnableSubtitles()
        {
            ServiceLocator.Get<ISubtitlesManager>().ShowSubtitle(_subtitles);
        }


        private void CheckCondition()
        {
            if (_currentTime <= 0)
            {
                // Completion may fire on each check while the delivery stays active, until
                // ExitQuest removes the update.
                if (_deliveryManager.IsActiveDelivery())
                {
                    QuestCompleted?.Invoke();
                }
                
                _currentTime = _checkTime;
            }
            
            _currentTime -= Time.deltaTime;
        }

        public override void ExitQuest()
        {
            ServiceLocator.Get<IQuestUILocker>().OnFinishQuest(3);
            _uiSender.SetComplete();
            UpdateManager.RemoveUpdate(CheckCondition);
            // Audio instances are parented to this object. If the object is destroyed or its
            // GameObject is deactivated within the 7 seconds, NextAudio is not called.
            Instantiate(_audio, transform).Create(_sounds, 5);
            ServiceLocator.Get<ISubtitlesManager>().ShowSubtitle(_secondSubtitles);
            Invoke(nameof(NextAudio), 7);
            
            
        }

        /// <summary>
        /// Second step of the exit sequence; it runs only through the delayed Invoke in ExitQuest.
        /// </summary>
        void NextAudio()
        {
            Instantiate(_audio, transform).Create(_secondSounds, 6);
            ServiceLocator.Get<ISubtitlesManager>().ShowSubtitle(_thirdSubtitles);
        }
    }
}
