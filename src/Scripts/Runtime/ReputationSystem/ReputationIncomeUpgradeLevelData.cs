/*
 * Serializable entry that ties an upgrade ID to the income and reputation data for that upgrade
 * level. Its backing fields are exposed to the inspector, and its setters stay private to code.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [Serializable]
    public record ReputationIncomeUpgradeLevelData
    {
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public int UpgradeID { get; private set; }
        
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public ReputationIncomeObjectData Data { get; private set; }
    }
}
