// Stand-in for the Unity engine: AudioSource, which plays by the clock for its clip's length and makes no sound.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_AudioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_MaxDistance = 500f;
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _playEnd;
        [NonSerialized] private float _oneShotEnd = float.NegativeInfinity;

        /// <summary>Raised by Play and PlayOneShot with the clip that starts; the host prints it.</summary>
        public static event Action<AudioSource, AudioClip> Started;

        public AudioClip clip
        {
            get => m_AudioClip;
            set => m_AudioClip = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = Mathf.Clamp(value, -3f, 3f);
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public float maxDistance
        {
            get => m_MaxDistance;
            set => m_MaxDistance = Mathf.Max(value, 0f);
        }

        /// <summary>True from Play until the clip's length has passed by Time.time (scaled by pitch), or until Stop; a loop plays on.</summary>
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }

                bool main = _playing && m_AudioClip != null && (m_Loop || Time.time < _playEnd);
                return main || Time.time < _oneShotEnd;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            _playing = true;
            _playEnd = Time.time + Duration(m_AudioClip);
            if (m_AudioClip != null)
            {
                Started?.Invoke(this, m_AudioClip);
            }
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }

            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            _oneShotEnd = Mathf.Max(_oneShotEnd, Time.time + Duration(clip));
            Started?.Invoke(this, clip);
        }

        private float Duration(AudioClip audioClip)
        {
            if (audioClip == null)
            {
                return 0f;
            }

            return Mathf.Abs(m_Pitch) > 1e-6f ? audioClip.length / Mathf.Abs(m_Pitch) : float.PositiveInfinity;
        }
    }
}
