/*
 * Two-stage quest. First it waits for the player to finish a storage inspection while holding the
 * paint item; then, once the popup's callback runs, it polls every half second for an available
 * parking lot. The storage subscription is dropped only inside that callback, so storage closes
 * without paint are ignored and the quest keeps listening. Clips and subtitles play when the
 * second stage starts and again on success, and ExitQuest removes the polling.
 */
using System;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.GUi.Popups;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.Storage;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class FifthQuest : Quest
    {
        /// <summary>
        /// Seconds between parking lot checks; CheckCondition counts _currentTime down by
        /// Time.deltaTime.
        /// </summary>
        private readonly float _checkTime = 0.5f;
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public DataIdReference<ItemDefinition> Paint = new(0);

        [SerializeField] private PopupUISender popupUISender;
        [SerializeField] private AudioInstance _instance;
        [SerializeField] private AudioClip _clip;
        [SerializeField] private AudioClip _secondClip;
        [SerializeField] private SubtitlesUI _secondSubtitles;
        private float _currentTime;

        private bool _wasChecked;
        
        public override void EnterQuest(Action onFinish)
        {
            QuestCompleted = onFinish;
            var storageHandler = Player.LocalPlayer.GetModule<IStorageHandler>();
            storageHandler.OnInspectionEnded += OnDisabledStorage;
        }

        private void OnDisabledStorage()
        {
            // Without the paint item nothing happens and the handler stays subscribed for the next
            // inspection end.
            if (Player.LocalPlayer.Inventory.ContainsItem(Paint.Def))
            {
                // Everything inside runs only when the popup invokes its callback, not when the
                // storage closes.
                popupUISender.Show(() =>
                {
                    var storageHandler = Player.LocalPlayer.GetModule<IStorageHandler>();
                    storageHandler.OnInspectionEnded -= OnDisabledStorage;
                    UpdateManager.AddUpdate(CheckCondition);
                    _uiSender
                        .Show()
                        .SetMessage(_questMessage.GetText());
                    Instantiate(_instance)
                        .Create(_clip,3);
                    ServiceLocator.Get<ISubtitlesManager>()
                        .ShowSubtitle(_subtitles);
                });
            }
        }

        private void CheckCondition()
        {
            // _currentTime starts at 0, so the first call checks at once; after that checks come
            // about every 0.5 s, for example roughly every 30 frames at 60 fps.
            if (_currentTime <= 0)
            {
                if (ServiceLocator.Get<IParkingLotManager>().ExistsAvailableLot())
                {
                    Instantiate(_instance)
                        .Create(_secondClip,3);
                    ServiceLocator.Get<ISubtitlesManager>()
                        .ShowSubtitle(_secondSubtitles);
                    QuestCompleted?.Invoke();
                }
                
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
