/*
 * Quest that polls the delivery manager every half second and completes when the player arrives at
 * the delivery place and then leaves it. Arrival sets _wasChecked and shows the quest message. A
 * later departure invokes completion, shows subtitles and plays a clip. Polling starts in
 * EnterQuest and stops in ExitQuest.
 */
using System;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Delivery;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class FourthQuest : Quest
    {
        private readonly float _checkTime = 0.5f;
        [SerializeField] private AudioInstance _instance;
        [SerializeField] private AudioClip _clip;
        private IDeliveryManager _deliveryManager;

        private float _currentTime;

        private bool _wasChecked;

        public override void EnterQuest(Action onFinish)
        {
            QuestCompleted = onFinish;
            _deliveryManager = ServiceLocator.Get<IDeliveryManager>();
            UpdateManager.AddUpdate(CheckCondition);
        }

        private void CheckCondition()
        {
            if (_currentTime <= 0)
            {
                // Stage one waits for arrival. _wasChecked is never reset, so once the player has
                // arrived the quest only watches for departure.
                if (!_wasChecked)
                {
                    if (_deliveryManager.IsArrivedAtPlace())
                    {
                        _wasChecked = true;
                        _uiSender
                            .Show()
                            .SetMessage(_questMessage.GetText());
                    }
                }
                else
                {
                    if (!_deliveryManager.IsArrivedAtPlace())
                    {
                        QuestCompleted?.Invoke();
                        ServiceLocator.Get<GUi.Subtitles.ISubtitlesManager>().ShowSubtitle(_subtitles);
                        Instantiate(_instance).Create(_clip,6);
                    }
                }
                // Restarts the countdown. Because _currentTime starts at 0, the first check
                // happens on the first update.
                _currentTime = _checkTime;
            }
            
            _currentTime -= Time.deltaTime;
        }

        public override void EnableSubtitles()
        {
        }

        public override void ExitQuest()
        {
            _uiSender.SetComplete();
            UpdateManager.RemoveUpdate(CheckCondition);
        }
    }
}
