/*
 * One-shot trigger zone: Enable stores a callback and activates the GameObject. The first
 * character or guard that enters fires that callback, and the zone then turns itself off. Disable
 * drops the callback, and the _isDisabled flag makes repeated disables do nothing.
 */
using System;
using RenvaVo;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Employee.GuardsSystem;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EnemyTemporaryTrigger:MonoBehaviour
    {
        private Action _onPlayerRecognition;
        private bool _isDisabled;

        public void Enable(Action onPlayerRecognition)
        {
            _onPlayerRecognition = onPlayerRecognition;
            gameObject.SetActive(true);
            _isDisabled = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            {   
                // Because of ||, a character match skips the guard lookup, so character is null
                // only when a guard matched.
                if(other.TryGetComponent(out ICharacter character) || other.TryGetComponent(out Guard guard))
                {
                  
                    // Only characters, not guards, set off the threatening voice line.
                    if (character != null)
                    {
                        ServiceLocator.Get<IAudioManager>().PlayVandalsThreatening();
                    }
                    
                    _onPlayerRecognition?.Invoke();
                    Disable();
                }
            }
        }

        public void Disable()
        {
            // Once disabled, later calls do nothing until Enable is called again.
            if (_isDisabled)
            {
                return;
            }
            
            _onPlayerRecognition = null;
            gameObject.SetActive(false);
            _isDisabled = true;
        }
    }
}
