/*
 * Quest that completes once the current reputation level is 2 or higher. EnterQuest shows the
 * quest message, subscribes to the reputation max-level update event and then checks at once. A
 * player who is already at level 2 therefore finishes immediately.
 */
using System;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class EighthQuest : Quest
    {
        private IReputationManager _reputationManager;

        public override void EnterQuest(Action onFinish)
        {
            _reputationManager = ServiceLocator.Get<IReputationManager>();
            
            QuestCompleted = onFinish;
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());

            _reputationManager.OnReputationMaxLevelUpdated += OnUpgradeReputation;
            
            OnUpgradeReputation();
        }

        public override void EnableSubtitles()
        {
            ServiceLocator.Get<GUi.Subtitles.ISubtitlesManager>().ShowSubtitle(_subtitles);
        }

        private void OnUpgradeReputation()
        {
            if (_reputationManager.GetCurrentReputationLevel() >=2)
            {
                // Unsubscribes before invoking completion, so a later reputation update cannot
                // report completion a second time.
                _reputationManager.OnReputationMaxLevelUpdated -= OnUpgradeReputation;
                QuestCompleted?.Invoke();
            }
        }

        public override void ExitQuest()
        {
            _uiSender.SetComplete();
        }
    }
}
