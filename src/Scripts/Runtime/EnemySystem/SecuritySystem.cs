/*
 * Turns built fences and active cameras into a security percentage, then picks the enemy
 * appearance regularity for that level from the configured bars.
 */
using System;
using System.Linq;
using _Project.Scripts.Runtime.Camera;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class SecuritySystem : MonoBehaviour, ISecuritySystem
    {
        [SerializeField] private SecurityData _data;
        [SerializeField] private EnemiesPathSearching _pathSearching;
        public Action OnChangeSecurityPercentage { get; set; }

        public float GetEnemyApparitionRate()
        {
            // Starts from the first bar, then keeps the last bar in list order whose MinPercentage
            // is at or below the security value; MaxPercentage is not read. Bars starting at 0, 30
            // and 60 with security 45 give the 30 bar.
            var barPercentage = _data.Bars.First().Regularity;
            var securityPercentage = GetSecurityPercentage();
            foreach(var data in _data.Bars)
            {
                if (data.MinPercentage <= securityPercentage)
                {
                    barPercentage = data.Regularity;
                }
            }

            return barPercentage;
        }

        public float GetSecurityPercentage()
        {
            var availableFencesNumber = _pathSearching.GetTotalAvailableFences();
            float builtFencesNumber = _pathSearching.GetBuiltFences();
            // Fences add at most 50 points: 3 of 6 built gives 3 / 6 / 2 * 100 = 25. Each active
            // camera then adds PercentagePerCamera.
            var pathPercentage = builtFencesNumber / availableFencesNumber / 2 * 100f;
            var camPercentage = ServiceLocator.Get<ICameraManager>().ActiveCameras * _data.PercentagePerCamera;
            return pathPercentage + camPercentage;
        }
    }
}
