/*
 * Game service where each ObjectReputationManager sets or removes its reputation amount. It
 * reports current and maximum amounts and levels and the current level's completion percentage,
 * and it has settable callbacks for amount and max-level updates.
 */
using System;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    public interface IReputationManager : IGameService
    {
        public Action OnReputationAmountUpdated { get; set; }
        public Action OnReputationMaxLevelUpdated { get; set; }
        void SetReputation(ObjectReputationManager objectReputationManager, int amount);
        int GetCurrentReputationAmount();
        int GetMaxReputationAmount();
        int GetMaxReputationLevel();
        int GetCurrentReputationLevel();
        void RemoveReputation(ObjectReputationManager objectReputationManager);
        float GetCurrentLevelCompletePercentage();
    }
}
