/*
 * A trigger volume that reports an enemy at the parking to the callback given to Initialize, then
 * turns itself off. Enable and Disable toggle the whole GameObject, and an inactive object
 * receives no trigger callbacks.
 */
using _Project.Scripts.Runtime.EnemySystem;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.GuardsSystem
{
    public class GuardRecognitionTrigger : MonoBehaviour
    {
        
        private Action<BasicEnemy> _onEnemyRecognition;

        public void Initialize(Action<BasicEnemy> onEnemyRecognition)
        {
            _onEnemyRecognition = onEnemyRecognition;
        }
        
        public void Enable()
        {
            gameObject.SetActive(true);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out BasicEnemy enemy))
            {
                if (enemy.IsAtParking)
                {
                    _onEnemyRecognition?.Invoke(enemy);
                    // Turning off after one report prevents repeat callbacks until patrol enables
                    // the trigger again.
                    Disable();
                }
            }
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
