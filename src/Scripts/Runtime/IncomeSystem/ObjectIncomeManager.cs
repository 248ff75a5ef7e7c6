/*
 * Computes an object's income as a base amount from the reputation income database plus the values
 * of all registered IncomeModifier components. Modifiers register and unregister themselves.
 * Totals are rebuilt from each modifier's current value on every query, so only the base amount is
 * cached.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public class ObjectIncomeManager : MonoBehaviour
    {
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;
        
        private HashSet<IncomeModifier> _activeModifiers= new();
        
        private bool _incomeAmountInitialized;
        private float _incomeAmount;

        public float BaseIncomeAmount
        {
            // Cached after the first read. A missing Buildable, definition or database entry fixes
            // the base at 0.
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

        public float CurrentIncomeAmount => BaseIncomeAmount + _activeModifiers.Sum(x => x.CurrentIncomeModifierValue);
        
        /// <summary>
        /// None returns the full income including the base; any other category returns only the sum
        /// of its modifiers, without the base. Example: base 10, modifier A in category X worth 5
        /// and modifier B in category Y worth 3 give 18 for None and 5 for X. A category with no
        /// modifiers gives 0.
        /// </summary>
        public float GetIncomeAmountByCategory(IncomeModifierCategory category)
        {
            if (category == IncomeModifierCategory.None)
            {
                return CurrentIncomeAmount;
            }
            
            var activeModifiersByCategory = _activeModifiers.Where(x => x.Category == category);
            var modifiersByCategory = activeModifiersByCategory as IncomeModifier[] ?? activeModifiersByCategory.ToArray();
            
            if (modifiersByCategory.Any())
            {
                return modifiersByCategory.Sum(x => x.CurrentIncomeModifierValue);
            }

            return 0;
        }
        
        public void RegisterModifier(IncomeModifier modifier)
        {
            if (_activeModifiers.Contains(modifier))
            {
                return;
            }
            
            _activeModifiers.Add(modifier);
        }
        
        public void UnregisterModifier(IncomeModifier modifier)
        {
            if (!_activeModifiers.Contains(modifier))
            {
                return;
            }
            
            _activeModifiers.Remove(modifier);
        }
    }
}
