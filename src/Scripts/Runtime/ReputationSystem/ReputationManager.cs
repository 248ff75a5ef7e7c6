/*
 * Tracks total reputation as the sum of per-object contributions and maps it to a level through a
 * configured threshold table. Each ObjectReputationManager reports its amount with SetReputation
 * and withdraws it with RemoveReputation, and every change triggers a full recalculation. Events
 * fire when the amount changes and when a new highest level is reached. Only the highest amount
 * ever reached is saved, and the max level is rebuilt from it on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using RenvaVo.SaveSystem;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [RequireComponent(typeof(SaveableObject))]
    public sealed class ReputationManager : MonoBehaviour, IReputationManager, IGameService, ISaveableComponent
    {
        public Action OnReputationAmountUpdated { get; set; }
        public Action OnReputationMaxLevelUpdated { get; set; }

        [SerializeField] private List<ReputationLevel> _reputationLevels = new();
        /// <summary>
        /// Holds one entry per reporting object. Each value is that object's latest amount, not an
        /// increment.
        /// </summary>
        private Dictionary<ObjectReputationManager, int> _activeReputationObjects = new();
        
        private int _maxReputationLevel = 1;
        /// <summary>
        /// Highest total ever reached. It only grows during play and is the single value saved.
        /// </summary>
        private int _maxReputationAmount;
        
        private int _currentReputationLevel = 1;
        private int _currentReputation;

        public void SetReputation(ObjectReputationManager objectReputationManager, int amount)
        {
            // Overwrites any earlier amount for the same object, so repeated calls replace the
            // value rather than add to it.
            _activeReputationObjects[objectReputationManager] = amount;
            
            RecalculateReputationData();
        }

        public int GetCurrentReputationAmount() => _currentReputation;
        
        public int GetMaxReputationAmount() => _maxReputationAmount;

        public int GetMaxReputationLevel() => _maxReputationLevel;
        
        public int GetCurrentReputationLevel() => _currentReputationLevel;

        /// <summary>
        /// Returns how far reputation has moved from the current level's threshold toward the next
        /// level's threshold. Example: level 1 at 0 and level 2 at 100 with reputation 40 gives (40
        /// - 0) / 100 = 0.4. When the current level equals the last entry's index, it returns 1.
        /// </summary>
        public float GetCurrentLevelCompletePercentage()
        {
            var maxLevel = _reputationLevels.Last();

            if (maxLevel.LevelIndex == _currentReputationLevel)
            {
                return 1f;
            }

            var minCurrentAmount = GetReputationLevelByIndex(_currentReputationLevel)
                .NecessaryReputationAmount;

            var currentMaximumAmount = GetReputationLevelByIndex(_currentReputationLevel + 1)
                                           .NecessaryReputationAmount - minCurrentAmount;

            return (_currentReputation - minCurrentAmount) / (float)currentMaximumAmount;
        }

        private ReputationLevel GetReputationLevelByIndex(int index)
        {
            return _reputationLevels.FirstOrDefault(x => x.LevelIndex == index);
        }

        public void RemoveReputation(ObjectReputationManager objectReputationManager)
        {
            if (!_activeReputationObjects.ContainsKey(objectReputationManager))
            {
                return;
            }
            
            _activeReputationObjects.Remove(objectReputationManager);
            
            RecalculateReputationData();
        }

        private void RecalculateReputationData()
        {
            _currentReputation = _activeReputationObjects.Sum(x => x.Value);

            _currentReputationLevel = CalculateCurrentReputationLevel(_currentReputation);

            // The max level is checked only when a new highest total is set. Losing reputation
            // therefore lowers the current level but never the max level.
            if (_currentReputation > _maxReputationAmount)
            {
                _maxReputationAmount = _currentReputation;

                CheckMaxLevelReputationChange();
            }

            OnReputationAmountUpdated?.Invoke();
        }

        private void CheckMaxLevelReputationChange()
        {
            var maxAmountMappedByLevel =
                CalculateCurrentReputationLevel(_maxReputationAmount);
            
            if (maxAmountMappedByLevel > _maxReputationLevel)
            {
                _maxReputationLevel = maxAmountMappedByLevel;
                OnReputationMaxLevelUpdated?.Invoke();
            }
        }

        /// <summary>
        /// Picks the last level, in list order, whose threshold is at most the amount, so the table
        /// must be sorted by ascending threshold. Below every threshold it falls back to the first
        /// entry. Example: thresholds 0, 100 and 250 with an amount of 120 give the level at 100.
        /// </summary>
        private int CalculateCurrentReputationLevel(int amount)
        {
            var reputationLevel = _reputationLevels.LastOrDefault(x => x.NecessaryReputationAmount <= amount);
            reputationLevel ??= _reputationLevels.First();
            
            return reputationLevel.LevelIndex;
        }

        public void LoadMembers(object[] members)
        {
            _maxReputationAmount = (int)members[0];
            _maxReputationLevel = CalculateCurrentReputationLevel(_maxReputationAmount);
        }

        public object[] SaveMembers()
        {
            return new object[] { _maxReputationAmount };
        }
    }

    [Serializable]
    public class ReputationLevel
    {
        public int LevelIndex;
        public int NecessaryReputationAmount;
    }
}
