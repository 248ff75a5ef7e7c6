/*
 * Serializable security settings. Each active camera adds PercentagePerCamera points, and bars map
 * security levels to an enemy appearance regularity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [System.Serializable]
    public class SecurityData 
    {
        public int PercentagePerCamera = 10;
        public List<SecurityBarPercentage> Bars = new List<SecurityBarPercentage>();
    }

    [System.Serializable]
    public class SecurityBarPercentage
    {
        public int MinPercentage;
        public int MaxPercentage;
        public float Regularity;
    }
}
