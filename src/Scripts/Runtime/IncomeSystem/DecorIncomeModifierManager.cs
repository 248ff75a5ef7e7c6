/*
 * Collects decor income contributors and reports their combined income. The total is recomputed on
 * every read, so a change in any contributor's value shows up at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public class DecorIncomeModifierManager : MonoBehaviour
    {
        private List<DecorIncomeModifier> _activeModifiers = new();

        public float Income => _activeModifiers.Sum(x => x.Income);
        
        /// <summary>
        /// A second registration of the same modifier is ignored, so each modifier counts once.
        /// Unregistering a modifier that is not in the list does nothing.
        /// </summary>
        public void RegisterModifier(DecorIncomeModifier modifier)
        {
            if (_activeModifiers.Contains(modifier))
            {
                return;
            }
            
            _activeModifiers.Add(modifier);
        }
        
        public void UnregisterModifier(DecorIncomeModifier modifier)
        {
            if (!_activeModifiers.Contains(modifier))
            {
                return;
            }
            
            _activeModifiers.Remove(modifier);
        }
    }
}
