/*
 * Gives a placed buildable a fixed reputation, taken from the income database entry for its item
 * definition, and clears it when the buildable is removed.
 */
using UnityEngine;
using _Project.Scripts.Runtime.Building.Buildables;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [RequireComponent(typeof(Buildable))]
    public class FixedAmountReputationManager : ObjectReputationManager, IBuildablePlace, IBuildableRemove
    {
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        private bool _reputationAmountInitialized;
        private int _fixedReputationAmount;
        
        public int FixedReputationAmount
        {
            get {
                // Resolved once on first read; a missing database entry leaves the amount at 0,
                // and that result is cached too, so it is never looked up again.
                if (_reputationAmountInitialized)
                    return _fixedReputationAmount;

                if (TryGetComponent(out Buildable buildable) &&
                    _reputationIncomeDatabase.TryGetItemReputationIncomeData(buildable.Definition, out var incomeData))
                {
                    _fixedReputationAmount = incomeData.Reputation;
                }

                _reputationAmountInitialized = true;
                return _fixedReputationAmount;
            }
        }
        
        
        public void OnPlace()
        {
            // Example: a database Reputation of 5 sets the current amount to 5, which the base
            // setter reports to the reputation manager.
            CurrentReputationAmount = FixedReputationAmount;
        }

        public void OnRemove()
        {
            CurrentReputationAmount = 0;
        }
    }
}
