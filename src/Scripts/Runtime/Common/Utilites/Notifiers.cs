/*
 * Calls the callback given to Initialize whenever a collider with an ICharacter component enters
 * this trigger, unless Disable has been called. Enable lifts that block again.
 */
using System;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    public class Notifiers : MonoBehaviour
    {
        private Action _onInteract;
        /// <summary>
        /// True while notifications are suppressed.
        /// </summary>
        private bool _isReset;

        public void Initialize(Action onInteract)
        {    
            _onInteract = onInteract;
            Enable();
        }

        public void Enable()
        {
            _isReset = false;
        }

        public void Disable()
        {
            _isReset = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_isReset)
                return;

            if (other.TryGetComponent<ICharacter>(out var man))
            {
                _onInteract?.Invoke();
            }
        }
    }
}
