/*
 * Serializable holder for a single reputation value, set in the inspector.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [Serializable]
    public record VehicleDamageReputationData
    {
        [field:SerializeField]
        public int Reputation { get; private set; }
    }
}
