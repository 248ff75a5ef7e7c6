/*
 * Lets quests trigger UnityEvents set up in the scene when they start or finish, keyed by quest
 * id. Awake registers the component with the service locator, and quests fetch it through
 * IQuestUILocker and pass their id. Every entry whose Id matches fires its start or finish event.
 * Several entries may share an id, and an id with no entries fires nothing.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.QuestSystem.Quests;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.QuestSystem
{
    [System.Serializable]
    public class QuestUILockerEvent
    {   
        [field: SerializeField] public int Id { get; private set; }
        [field: SerializeField] public UnityEvent OnStartQuest { get; private set; }
        [field: SerializeField] public UnityEvent OnFinishQuest { get; private set; }
    }
    
    public class QuestUILocker : MonoBehaviour, IQuestUILocker, IGameService
    {
        [SerializeField] private List<QuestUILockerEvent> events;
        
        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        /// <summary>
        /// Explicit interface implementation, so this can only be called through an IQuestUILocker
        /// reference.
        /// </summary>
        void IQuestUILocker.OnStartQuest(int id)
        {
            foreach (var questUiLockerEvent in events.Where(questUiLockerEvent => questUiLockerEvent.Id == id))
            {
                questUiLockerEvent.OnStartQuest?.Invoke();
            }
        }

        void IQuestUILocker.OnFinishQuest(int id)
        {
            foreach (var questUiLockerEvent in events.Where(questUiLockerEvent => questUiLockerEvent.Id == id))
            {
                questUiLockerEvent.OnFinishQuest?.Invoke();
            }
        }
    }
}
