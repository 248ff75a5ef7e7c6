/*
 * Character behaviour that fetches the character's energy manager and sleep handler modules each
 * time it is enabled and keeps them in fields.
 */
using _Project.Scripts.Runtime.Vitals;
using RenvaVo;

namespace _Project.Scripts.Runtime.Sleep
{
    public class SleepNecessityObserver : CharacterBehaviour
    {
        private IEnergyManager _energyManager;
        private ISleepHandler _sleepHandler;

        protected override void OnBehaviourEnabled()
        {
            _energyManager = GetModule<IEnergyManager>();
            _sleepHandler = GetModule<ISleepHandler>();
        }
    }
}
