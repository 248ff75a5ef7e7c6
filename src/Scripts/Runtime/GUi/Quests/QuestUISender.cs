/*
 * Serializable helper that spawns a quest row through the located quest UI manager and forwards
 * text and completion to that row. Show returns this for chaining and must run first, because
 * before it the other calls reach a null instance.
 */
namespace _Project.Scripts.Runtime.GUi.Quests
{
    using _Project.Scripts.Runtime.LocatorServices;
    using System;
    using UnityEngine;

    [Serializable]
    public class QuestUISender
    {
        [SerializeField] private QuestUI prefab;

        private QuestUI _questUiInstance;
        private IQuestsManagerUI QuestsManager => ServiceLocator.Get<IQuestsManagerUI>();

        public QuestUISender Show()
        {
            _questUiInstance = QuestsManager.ShowQuest(prefab);
            return this;
        }

        public void SetMessage(string message)
        {
            _questUiInstance.SetText(message);
        }

        public void SetComplete()
        {
            _questUiInstance.SetComplete();
        }
    }
}
