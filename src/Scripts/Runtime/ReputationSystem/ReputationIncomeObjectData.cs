/*
 * Serializable pair of an income value and a reputation value. The income managers read Income
 * from it when they resolve a buildable's base income, and its backing fields are edited in the
 * inspector.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [Serializable]
    public record ReputationIncomeObjectData
    {
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public float Income { get; private set; }
        
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public int Reputation { get; private set; }
    }
}
