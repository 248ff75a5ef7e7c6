// Stand-in for the Unity engine: AudioSource, which tells Started what it plays and makes no sound.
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

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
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
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }

            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            Started?.Invoke(this, clip);
        }
    }
}
