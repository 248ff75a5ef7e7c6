/*
 * Drains the character's energy on a fixed interval while the character is awake, using the energy
 * and sleep modules resolved when the behaviour is enabled.
 */
using RenvaVo;
using _Project.Scripts.Runtime.Sleep;
using RenvaVo.SydaRix.Code.Runtime.Character;
using UnityEngine;

namespace _Project.Scripts.Runtime.Vitals
{
    public class TimeBasedEnergySubtract : CharacterBehaviour
    {
        [SerializeField]
        private float _subtractAmount;
        [SerializeField]
        private float _timeSubtractDelay;
        
        private IEnergyManager _energyManager;
        private ISleepHandler _sleepHandler;
        
        private float _elapsedTime;
        
        protected override void OnBehaviourEnabled()
        {
            _energyManager = GetModule<IEnergyManager>();
            _sleepHandler = GetModule<ISleepHandler>();
        }

        /// <summary>
        /// Each _timeSubtractDelay seconds awake takes _subtractAmount from the energy; time asleep
        /// does not count.
        /// </summary>
        private void Update()
        {
            if (_sleepHandler.SleepActive)
                return;

            _elapsedTime += Time.deltaTime;
            if (_elapsedTime < _timeSubtractDelay)
                return;

            // Subtracting the delay instead of zeroing keeps the overshoot: with a delay of 2, an
            // elapsed time of 2.3 leaves 0.3 toward the next tick. At most one subtraction happens
            // per frame, so the remainder from a long frame is spent over the following frames.
            _elapsedTime -= _timeSubtractDelay;
            _energyManager.Energy -= _subtractAmount;
        }
    }
}
