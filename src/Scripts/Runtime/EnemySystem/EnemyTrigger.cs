/*
 * Handles hits on an enemy. ReceiveDamage forwards to the callback given to Initialize at most
 * once, because the callback is cleared after use. The hit sounds play only on this instance's
 * first hit.
 */
using System;
using RenvaVo;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EnemyTrigger : MonoBehaviour
    {
        [SerializeField] private EnemySounds _sounds;
        private Action _onHit;
        private bool _wasHit;

        public void Initialize(Action onHit)
        {
            _onHit = onHit;
        }

        public void ReceiveDamage()
        {
            _onHit?.Invoke();
            _onHit = null;
            if (!_wasHit)
            {
                _sounds.Hit();
                ServiceLocator.Get<IAudioManager>().PlayHitSound();
                ServiceLocator.Get<IAudioManager>().PlayVandalsThreatening();
                _wasHit = true;
            }
        }
    }
}
