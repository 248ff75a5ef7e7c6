/*
 * Lets an upgrade switch its reputation contribution on with a given amount and back off to zero.
 */
namespace _Project.Scripts.Runtime.ReputationSystem
{
    public class UpgradeReputationManager : ObjectReputationManager, IUpgradeReputation
    {
        public void Enable(int reputationAmount)
        {
            CurrentReputationAmount = reputationAmount;
        }

        public void Disable()
        {
            CurrentReputationAmount = 0;
        }
    }
}
