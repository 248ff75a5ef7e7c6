/*
 * Object reputation that subclasses raise and lower, always kept within the serialized
 * MinObjectReputation and MaxObjectReputation bounds.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    public class RangedObjectReputationManager : ObjectReputationManager
    {
        [field: SerializeField] public int MinObjectReputation { get; private set; }
        [field: SerializeField] public int MaxObjectReputation { get; private set; }

        protected void AddReputation(int amount)
        {
            SetClampedReputation(CurrentReputationAmount + amount);
        }
        
        protected void SubtractReputation(int amount)
        {
            SetClampedReputation(CurrentReputationAmount - amount);
        }
        
        protected void SetClampedReputation(int amount)
        {
            // Example: bounds 0 and 10 with current 8, AddReputation(5) gives 13, stored as 10.
            CurrentReputationAmount = Mathf.Clamp(amount, MinObjectReputation, MaxObjectReputation);
        }
    }
}
