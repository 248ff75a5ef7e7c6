/*
 * Supplies a decor income value for a placed buildable and keeps it registered, while placed, with
 * the DecorIncomeModifierManager found on it or a parent. The value is read once from the
 * reputation income database by the buildable's definition and then cached. The manager sums all
 * registered decor values whenever it is asked.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    [RequireComponent(typeof(Buildable))]
    public class BuildingDecorIncomeModifier : DecorIncomeModifier, IBuildablePlace, IBuildableRemove
    {
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        private bool _incomeAmountInitialized;
        private float _incomeAmount;

        private DecorIncomeModifierManager _decorIncomeModifierManager;

        public override float Income
        {
            // Cached after the first read. A missing Buildable, definition or database entry
            // caches 0, and that lookup is never repeated.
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
            // The manager is found the first time it is needed and then reused. If no parent has
            // one, registration is skipped without error and the search runs again on the next
            // call.
            if (_decorIncomeModifierManager == null)
            {
                _decorIncomeModifierManager = GetComponentInParent<DecorIncomeModifierManager>();
            }

            if (_decorIncomeModifierManager != null)
            {
                _decorIncomeModifierManager.RegisterModifier(this);
            }
        }

        public void OnRemove()
        {
            if (_decorIncomeModifierManager == null)
            {
                _decorIncomeModifierManager = GetComponentInParent<DecorIncomeModifierManager>();
            }

            if (_decorIncomeModifierManager != null)
            {
                _decorIncomeModifierManager.UnregisterModifier(this);
            }
        }
    }
}
