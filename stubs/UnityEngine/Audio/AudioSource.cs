// Stand-in for the Unity engine: AudioSource, which tells the host what it starts and makes no sound.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_AudioClip;
        [SerializeField] private float m_MaxDistance = 500f;

        /// <summary>Raised by Play and PlayOneShot with the clip that starts; the host prints it.</summary>
        public static event Action<AudioSource, AudioClip> Started;

        public AudioClip clip
        {
            get => m_AudioClip;
            set => m_AudioClip = value;
        }

        /// <summary>
        /// Volume, pitch and loop are dropped in this stub, as their empty setters show. Unity
        /// stores each value and has getters that read it back.
        /// </summary>
        public float volume
        {
            set { }
        }

        public float pitch
        {
            set { }
        }

        public bool loop
        {
            set { }
        }

        public float maxDistance
        {
            get => m_MaxDistance;
            set => m_MaxDistance = Mathf.Max(value, 0f);
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Play: the audio source on " + name + " is disabled");
                return;
            }

            if (m_AudioClip != null)
            {
                Started?.Invoke(this, m_AudioClip);
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot: no clip on " + name);
                return;
            }

            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Play: the audio source on " + name + " is disabled");
                return;
            }

            Started?.Invoke(this, clip);
        }
    }
}
