/*
 * Keeps the set of CharacterLoanWaiting entries that count against this manager's reputation, and
 * republishes their total whenever membership changes. Each successful add or remove recomputes
 * CurrentReputationAmount from scratch and then raises OnVehicleDamageReputationChanged. Repeated
 * adds of the same entry, and removes of an entry that is not held, return early without
 * recalculating and without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.Utils
{
    public class GlobalVehicleDamageReputationManager : ObjectReputationManager, IGlobalVehicleDamageReputationManager, IGameService
    {
        public event Action OnVehicleDamageReputationChanged;
        
        private readonly List<CharacterLoanWaiting> _reputationElements = new();

        public void AddVehicleDamageReputation(CharacterLoanWaiting vehicleDamageReputation)
        {
            if (_reputationElements.Contains(vehicleDamageReputation))
                return;

            _reputationElements.Add(vehicleDamageReputation);
            CalculateReputationAmount();
            OnVehicleDamageReputationChanged?.Invoke();
        }

        public void RemoveVehicleDamageReputation(CharacterLoanWaiting vehicleDamageReputation)
        {
            if (!_reputationElements.Contains(vehicleDamageReputation))
                return;

            _reputationElements.Remove(vehicleDamageReputation);
            CalculateReputationAmount();
            OnVehicleDamageReputationChanged?.Invoke();
        }

        /// <summary>
        /// Sums ReputationSubtract over every held entry at the moment of the call. A change to one
        /// entry's value is therefore not reflected until the next add or remove. For example,
        /// entries worth 3 and 4 give 7.
        /// </summary>
        private void CalculateReputationAmount()
        {
            CurrentReputationAmount = _reputationElements.Sum(x => x.ReputationSubtract);
        }
    }
}
