/*
 * Enables an upgrade's reputation with an integer amount, or disables it.
 */
namespace _Project.Scripts.Runtime.ReputationSystem
{
    public interface IUpgradeReputation
    {
        void Enable(int reputationAmount);
        void Disable();
    }
}
