// Stand-in for the Unity engine: PlayableDirector, which plays its asset by the clock, holds its bindings and moves nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        [SerializeField] private PlayableAsset m_PlayableAsset;
        [NonSerialized] private readonly Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _startTime;

        public PlayableAsset playableAsset
        {
            get => m_PlayableAsset;
            set => m_PlayableAsset = value;
        }

        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0d;

        /// <summary>Playing from Play until the asset's duration has passed by Time.time.</summary>
        public PlayState state => _playing && isActiveAndEnabled && Time.time - _startTime < duration ? PlayState.Playing : PlayState.Paused;

        public void Play()
        {
            if (m_PlayableAsset == null)
            {
                return;
            }

            _playing = true;
            _startTime = Time.time;
        }

        public void SetGenericBinding(Object key, Object value)
        {
            if (ReferenceEquals(key, null))
            {
                return;
            }

            _bindings[key] = value;
        }
    }
}
