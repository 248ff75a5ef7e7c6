/*
 * Serializable damage tables. DamageData picks one CarDamageData entry by comparing a random roll
 * against each entry's Percentage threshold.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [System.Serializable]
    public class DamageData
    {
        [SerializeField] private List<CarDamageData> _carDamage = new List<CarDamageData>();

        public CarDamageData GetRandomCarDamage()
        {
            // The integer Range excludes 100, so the roll is 0 to 99. The last entry in list order
            // whose Percentage is at or below the roll wins, falling back to the first. For
            // example, thresholds 0, 50 and 80 with a roll of 60 give the 50 entry. First() throws
            // on an empty list.
            var percentage = Random.Range(0, 100);
            var storedData = _carDamage.First();
            foreach (CarDamageData data in _carDamage)
            {
                if (data.Percentage <= percentage)
                {
                    storedData = data;
                }
            }

            return storedData;
        }
    }

    [System.Serializable]
    public class CarDamageData
    {
        public CarDamageType Type;
        public Scripts.Runtime.Common.Utilites.Materials.VehicleDoorColor DoorColor;
        public int Percentage;
        public int Cost;
    }
}
