/*
 * Serializable bundle of a damage table and two layer name strings.
 */
using System;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [Serializable]
    public class EnemyStatesData
    {
        public DamageData DamageData;

        public string FirstLayer;
        public string SecondLayer;
    }
}
