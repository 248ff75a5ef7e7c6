/*
 * Reports a fixed income bonus for an attached buildable to the nearest ObjectIncomeManager on it
 * or above it. It registers when the buildable is placed and unregisters when it is removed. The
 * bonus comes from the shared reputation income database and is looked up by the buildable's
 * definition.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    /// <summary>
    /// Adds the income value of its buildable's definition as an income modifier on the parent
    /// ObjectIncomeManager.
    /// </summary>
    [RequireComponent(typeof(Buildable))]
    public class AttachmentIncomeManager : IncomeModifier, IBuildablePlace, IBuildableRemove
    {
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        private bool _incomeAmountInitialized;
        private float _incomeAmount;

        public override float CurrentIncomeModifierValue
        {
            // The first read settles the value for the object's lifetime. If the Buildable, its
            // definition or a database entry is missing, 0 is cached and later reads never retry
            // the lookup.
            get
            {
                if (_incomeAmountInitialized)
                {
                    return _incomeAmount;
                }

                var current = GetComponent<Buildable>();

                if (current != null
                    && current.Definition != null
                    && _reputationIncomeDatabase.TryGetItemReputationIncomeData(current.Definition, out var data))
                {
                    _incomeAmount = data.Income;
                }

                _incomeAmountInitialized = true;

                return _incomeAmount;
            }
        }

        public void OnPlace()
        {
            RegisterModifier();
        }

        public void OnRemove()
        {
            UnregisterModifier();
        }
    }
}
