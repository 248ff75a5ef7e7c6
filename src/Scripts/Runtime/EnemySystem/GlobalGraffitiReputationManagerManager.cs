/*
 * Keeps the set of active graffiti and publishes their summed reputation. Adding or removing an
 * entry recomputes CurrentReputationAmount from scratch and then raises OnReputationChanged. A
 * duplicate add, or a remove of an entry that is not there, is ignored and raises no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class GlobalGraffitiReputationManagerManager : ObjectReputationManager,IGlobalGraffitiReputationManager
    {
        public event Action OnReputationChanged;
        private readonly List<GraffitiReputation> _graffitiReputationList = new(); 
        
       
        public void AddGraffitiReputation(GraffitiReputation graffitiReputation)
        {
            if (_graffitiReputationList.Contains(graffitiReputation))
            {
                return;
            }
            
            _graffitiReputationList.Add(graffitiReputation);
            RecalculateReputation();
            OnReputationChanged?.Invoke();
        }

        public void RemoveGraffitiReputation(GraffitiReputation graffitiReputation)
        {
            if (!_graffitiReputationList.Contains(graffitiReputation))
            {
                return;
            }
            _graffitiReputationList.Remove(graffitiReputation);
            RecalculateReputation();
            OnReputationChanged?.Invoke();
        }

        private void RecalculateReputation()
        {
            // Sum over an empty list is 0, so removing the last graffiti resets the amount;
            // entries worth 5 and 3 give 8.
            CurrentReputationAmount = _graffitiReputationList.Sum(x => x.ReputationAmount);
        }
    }
}
