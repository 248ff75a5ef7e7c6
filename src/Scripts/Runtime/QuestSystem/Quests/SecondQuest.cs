/*
 * Quest that polls every half second whether IsParkingAreaGroundPurchased(0, 1) returns true, and
 * completes when it does. It notifies the quest UI locker with id 2 on entry and on exit, so scene
 * events tied to that id fire. It also shows the quest message, and polling stops in ExitQuest.
 */
using System;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.QuestSystem.Quests
{
    public class SecondQuest : Quest
    {
        private readonly float _checkTime = 0.5f;

        private IParkingUpgradesManager _upgradesManager;

        private float _currentTime;

        public override void EnterQuest(Action onFinish)
        { 
            ServiceLocator.Get<IQuestUILocker>().OnStartQuest(2);
            QuestCompleted = onFinish;
            _uiSender
                .Show()
                .SetMessage(_questMessage.GetText());
            UpdateManager.AddUpdate(CheckCondition);
            _upgradesManager = ServiceLocator.Get<IParkingUpgradesManager>();
        }

        public override void EnableSubtitles()
        {
        }


        private void CheckCondition()
        {
            // _currentTime starts at 0, so the first update checks at once; after that the
            // countdown leaves about 0.5 s between checks.
            if (_currentTime <= 0)
            {
                if (_upgradesManager.IsParkingAreaGroundPurchased(0, 1))
                {
                    QuestCompleted?.Invoke();
                }
                
                _currentTime = _checkTime;
            }
            
            _currentTime -= Time.deltaTime;
        }

        public override void ExitQuest()
        {
            ServiceLocator.Get<IQuestUILocker>().OnFinishQuest(2); 
            _uiSender.SetComplete();
            UpdateManager.RemoveUpdate(CheckCondition);
        }
    }
}
