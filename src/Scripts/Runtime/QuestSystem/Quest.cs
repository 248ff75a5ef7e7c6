/*
 * Abstract base for one quest step placed in the scene, holding a localized message, a UI sender,
 * a subtitles panel and an optional voice clip, while subclasses define how the step is entered,
 * shows subtitles and exits.
 */
using System;
using _Project.Scripts.Runtime.GUi.Quests;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.LocalizationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem
{
    public abstract class Quest : MonoBehaviour
    {
        [SerializeField]
        protected LocalizationPicker _questMessage;

        [SerializeField] 
        protected QuestUISender _uiSender;

        [SerializeField] 
        protected SubtitlesUI _subtitles;

        [SerializeField] 
        protected AudioClip _subtitle;

        public AudioClip Subtitle => _subtitle;
        
        protected Action QuestCompleted;
        
        /// <summary>
        /// The onFinish callback is how the step reports its completion back to whoever entered it.
        /// </summary>
        public abstract void EnterQuest(Action onFinish);
        
        public abstract void EnableSubtitles();
        
        public abstract void ExitQuest();
    }
}
