/*
 * Plays enemy sound effects through one shared AudioSource, so each call replaces whatever clip
 * was playing. Hit and fence clips are picked at random from their lists and play once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class EnemySounds : MonoBehaviour
    {
        [SerializeField] private List<AudioClip> _hitClips = new List<AudioClip>();
        [SerializeField] private List<AudioClip> _brokeFenceClips = new List<AudioClip>();
        [SerializeField] private AudioClip _brokeWheel;
        [SerializeField] private AudioSource _source;

        public void Hit()
        {
            // With int arguments Random.Range excludes the upper bound, so any index from 0 to
            // Count - 1 can be picked.
            _source.clip = _hitClips[Random.Range(0,_hitClips.Count)];
            _source.loop = false;
            _source.Play();
        }

        public void BrokeFence()
        {
            _source.clip = _brokeFenceClips[Random.Range(0,_brokeFenceClips.Count)];
            _source.loop = false;
            _source.Play();
        }
      
        public void BrokeWheel()
        {
            _source.clip = _brokeWheel;
            // Looping keeps the wheel sound going until StopAnySound is called.
            _source.loop = true;
            _source.Play();
        }

        public void StopAnySound()
        {
            _source.Stop();
        }
    }
}
