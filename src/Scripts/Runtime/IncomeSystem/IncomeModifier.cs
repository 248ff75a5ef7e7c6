/*
 * Base for income bonuses that attach to an ObjectIncomeManager on the same object or a parent.
 * Subclasses supply the value and call the protected register and unregister helpers, as their
 * place and remove handlers do.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public abstract class IncomeModifier : MonoBehaviour
    {
        [field: SerializeField]
        public IncomeModifierCategory Category { get; protected set; }
        
        public abstract float CurrentIncomeModifierValue { get; }

        private ObjectIncomeManager _objectIncomeManager;
        
        protected void RegisterModifier()
        {
            // The manager is searched once, including inactive parents, and then cached. If none
            // is found, the call does nothing and the search is retried next time.
            if (_objectIncomeManager == null)
            {
                _objectIncomeManager = GetComponentInParent<ObjectIncomeManager>(includeInactive: true);
            }

            if (_objectIncomeManager)
            {
                _objectIncomeManager.RegisterModifier(this);
            }
        }
        
        protected void UnregisterModifier()
        {
            if (_objectIncomeManager  == null)
            {
                _objectIncomeManager = GetComponentInParent<ObjectIncomeManager>(includeInactive: true);
            }

            if (_objectIncomeManager)
            {
                _objectIncomeManager.UnregisterModifier(this);
            }
        }
    }
}
