/*
 * Quest that completes once the currency amount reaches 10000. EnterQuest subscribes to currency
 * updates, shows the message and checks at once, so an existing balance of 10000 or more completes
 * immediately. ExitQuest removes the subscription.
 */
using System;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class NinthQuest : Quest
    {
        private ICurrencyManager _currencyManager;

        private const int MoneyCondition = 10000;

        public override void EnterQuest(Action onFinish)
        {
            _currencyManager = ServiceLocator.Get<ICurrencyManager>();
            _currencyManager.CurrencyAmountUpdated += OnUpdateCurrencyAmount;
            
            QuestCompleted = onFinish;
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());
            
            OnUpdateCurrencyAmount();
        }

        public override void EnableSubtitles()
        {
            ServiceLocator.Get<GUi.Subtitles.ISubtitlesManager>().ShowSubtitle(_subtitles);
        }

        private void OnUpdateCurrencyAmount()
        {
            // The threshold is inclusive, so a balance of exactly 10000 counts. Completion can
            // fire on every update until ExitQuest unsubscribes.
            if (MoneyCondition <= _currencyManager.GetCurrencyAmount())
            {
                QuestCompleted?.Invoke();
            }
        }

        public override void ExitQuest()
        {
            _currencyManager.CurrencyAmountUpdated -= OnUpdateCurrencyAmount;
            _uiSender.SetComplete();
        }
    }
}
