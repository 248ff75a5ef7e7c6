/*
 * Base for objects that contribute reputation; each change to CurrentReputationAmount is pushed to
 * the IReputationManager service found through the service locator.
 */
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    public abstract class ObjectReputationManager : MonoBehaviour
    {
        private int _currentReputationAmount;

        public int CurrentReputationAmount
        {
            get => _currentReputationAmount;
            protected set
            {
                // A change, including one down to 0, calls SetReputation; only setting 0 while
                // already 0 calls RemoveReputation, and any other unchanged value does nothing.
                if (_currentReputationAmount != value)
                {
                    _currentReputationAmount = value;
                    ServiceLocator.Get<IReputationManager>()
                        .SetReputation(this, _currentReputationAmount);
                }
                else if(value == 0)
                {
                    ServiceLocator.Get<IReputationManager>().RemoveReputation(this);
                }
            }
        }
    }
}
