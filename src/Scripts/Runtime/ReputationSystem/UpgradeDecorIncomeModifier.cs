/*
 * Decor income modifier whose income is set from outside. Enable stores the amount and registers
 * with the DecorIncomeModifierManager that GetComponentInParent finds; Disable sets the income to
 * zero and unregisters.
 */
using _Project.Scripts.Runtime.IncomeSystem;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    public class UpgradeDecorIncomeModifier : DecorIncomeModifier, IUpgradeIncome
    {
        private float _income;
        private DecorIncomeModifierManager _decorIncomeModifierManager;

        public override float Income => _income;

        public void Enable(float incomeAmount)
        {
            _income = incomeAmount;
            
            // The manager is looked up once and cached. While none is found the field stays null,
            // so every call searches again, and the income is still stored even though nothing is
            // registered.
            if(_decorIncomeModifierManager == null)
                _decorIncomeModifierManager = GetComponentInParent<DecorIncomeModifierManager>();

            if (_decorIncomeModifierManager != null)
            {
                _decorIncomeModifierManager.RegisterModifier(this);
            }
        }

        public void Disable()
        {
            _income = 0;
            
            if(_decorIncomeModifierManager == null)
                _decorIncomeModifierManager = GetComponentInParent<DecorIncomeModifierManager>();
            
            if (_decorIncomeModifierManager != null)
            {
                _decorIncomeModifierManager.UnregisterModifier(this);
            }
        }
    }
}
