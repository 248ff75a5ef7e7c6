/*
 * Runs the serialized quests one at a time by index. StartFirstQuest enables the collider and
 * starts quest zero unless a save was loaded. Each quest receives ShowNextQuest as its finish
 * callback, which exits it, plays the completion sound and starts the next one until the list runs
 * out. Only the current index is saved, and loading it schedules that quest.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem
{
    public class QuestsManager : MonoBehaviour, IQuestsManager, IGameService, ISaveableComponent
    {
        [SerializeField] 
        private List<Quest> _quests = new();

        [SerializeField]
        private AudioSource _playable;

        [SerializeField] 
        private Collider _pcCollider;

        private int _currentQuest;

        private bool _loaded;

        /// <summary>
        /// Keeps the collider off until StartFirstQuest enables it.
        /// </summary>
        public void InitializeQuestManager() => _pcCollider.enabled = false;

        public void StartFirstQuest()
        {
            _pcCollider.enabled = true;

            // A loaded chain has resumed its saved quest already, or is finished.
            if (_loaded)
                return;

            StartQuest();
        }

        private void ShowNextQuest()
        {
            _quests[_currentQuest].ExitQuest();
            ServiceLocator.Get<IAudioManager>().PlayTaskCompletedSound();
            // An index equal to the count marks the chain finished and is saved that way, so a
            // later load with it starts nothing.
            _currentQuest++;

            if (_currentQuest >= _quests.Count)
                return;

            StartQuest();
        }

        private void StartQuest()
        {
            // A missing clip skips both the audio and the subtitles, but the quest is still
            // entered.
            if (_quests[_currentQuest].Subtitle)
            {
                _playable.clip = _quests[_currentQuest].Subtitle;
                _playable.Play();
                
                _quests[_currentQuest].EnableSubtitles();
            }

            Play();
        }

        private void Play()
        {
            _quests[_currentQuest].EnterQuest(ShowNextQuest);
        }

        #region Save Load
        
        public void LoadMembers(object[] members)
        {
            _currentQuest = (int)members[0];
            _loaded = true;

            if (_currentQuest >= _quests.Count)
                return;

            // Play is invoked by name after 1.5 seconds and, unlike StartQuest, does not play the
            // subtitle clip.
            Invoke("Play", 1.5f);
        }

        public object[] SaveMembers() => new object[] { _currentQuest };

        #endregion
    }
}
