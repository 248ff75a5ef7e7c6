/*
 * Plays one sound on its own spawned object and destroys that object after the delay, so sounds
 * overlap; the clip overload keeps the source's pitch and volume.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Audio
{
    public class AudioInstance : MonoBehaviour
    {
        [SerializeField] private AudioSource _source;

        public void Create(SoundData sound, float disableDelay)
        {
            _source.clip = sound.Clip;
            _source.pitch = sound.Pitch;
            _source.volume = sound.Volume;
            _source.Play();

            Destroy(gameObject, disableDelay);
        }

        public void Create(AudioClip clip, float disableDelay)
        {
            _source.clip = clip;
            _source.Play();

            Destroy(gameObject, disableDelay);
        }
    }
}
