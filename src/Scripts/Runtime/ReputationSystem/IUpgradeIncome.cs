/*
 * Enables an upgrade's income with a float amount, or disables it; IUpgradeReputation takes an int
 * amount instead.
 */
namespace _Project.Scripts.Runtime.ReputationSystem
{
    public interface IUpgradeIncome
    {
        void Enable(float incomeAmount);
        void Disable();
    }
}
