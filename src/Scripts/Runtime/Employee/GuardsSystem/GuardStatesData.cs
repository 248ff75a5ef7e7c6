/*
 * Serializable data shared by the guard states: the enemy being chased and the recognition
 * trigger, both set by Guard at runtime.
 */
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.Employee.States;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem
{
    [Serializable]
    public class GuardStatesData : WorkerStatesData
    {
        public BasicEnemy Enemy;
        public GuardRecognitionTrigger Trigger;
    }
}
