/*
 * Serializable upgrade table for one area: an area ID plus separate lists of level data for ground
 * upgrades and for road upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    [Serializable]
    public record ReputationIncomeUpgradeParkingAreaData
    {
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")]
        [field:UnityEngine.SerializeField]
        public int AreaID { get; private set; }
        
        /// <summary>
        /// Starts as an empty list rather than null, so an area with no configured levels can be
        /// read without a null check.
        /// </summary>
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public List<ReputationIncomeUpgradeLevelData> GroundLevelsData { get; private set; } = new ();
        
        [field:System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")] [field:UnityEngine.SerializeField]
        public List<ReputationIncomeUpgradeLevelData> RoadLevelsData { get; private set; } = new ();
    }
}
