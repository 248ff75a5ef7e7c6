/*
 * Quest driven by a trigger collider. EnterQuest enables the box collider, and the first collider
 * whose parent carries a VehicleElement shows the quest message, plays a clip with subtitles and
 * subscribes to the audio manager's pay-sound event. The collider is then disabled, so later
 * vehicles are ignored. The first pay-sound event completes the quest and unsubscribes.
 */
using System;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class SixthQuest : Quest
    {
        [SerializeField] private BoxCollider _boxCollider;
        [SerializeField] private AudioInstance _instance;
        [SerializeField] private AudioClip _clip;
        public override void EnterQuest(Action onFinish)
        {
            _boxCollider.enabled = true;
            QuestCompleted = onFinish;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Checks the parent, not the collider's own object, so the vehicle's collider must sit
            // on a child of the object holding the VehicleElement.
            if (other.transform.parent != null && other.transform.parent.TryGetComponent(out VehicleElement element))
            {
                _uiSender
                    .Show()
                    .SetMessage(_questMessage.GetText());
                Instantiate(_instance)
                    .Create(_clip,6);
                ServiceLocator.Get<GUi.Subtitles.ISubtitlesManager>()
                    .ShowSubtitle(_subtitles);
                IAudioManager audioManager = ServiceLocator.Get<IAudioManager>();
                audioManager.OnEnablePaySound += OnPay;
                _boxCollider.enabled = false;
            }
        }

        private void OnPay()
        {
            IAudioManager audioManager = ServiceLocator.Get<IAudioManager>();
            audioManager.OnEnablePaySound -= OnPay;
            QuestCompleted?.Invoke();
        }

        public override void EnableSubtitles()
        {
        }

        public override void ExitQuest()
        {
            _uiSender.SetComplete();
        }
    }
}
