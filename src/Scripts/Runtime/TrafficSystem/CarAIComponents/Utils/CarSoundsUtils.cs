/*
 * Plays a car's sounds through one shared AudioSource, so each call replaces the current clip with
 * a random pick from the matching list. The alarm also makes the source audible three times
 * farther away and tells every lighting manager to blink. Starting the engine chains into the
 * looping engine clip once the start clip ends. Beeps go to a separately instantiated
 * AudioInstance, so they leave the shared source playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Audio;
using Plugins.EditorAttributes;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils
{
    public class CarSoundsUtils : MonoBehaviour
    {
        [SerializeField] private List<CarLightningsManager> _lightnings = new List<CarLightningsManager>();

        [SerializeField] private List<AudioClip> _alarmClip = new List<AudioClip>();

        [SerializeField] private List<AudioClip> _openDoors = new List<AudioClip>();
        [SerializeField] private List<AudioClip> _closeDoors = new List<AudioClip>();

        [SerializeField] private List<AudioClip> _engineStart = new List<AudioClip>();
        [SerializeField] private List<AudioClip> _engineStop = new List<AudioClip>();

        [SerializeField] private List<SoundData> _carBeepSound = new List<SoundData>();

        [SerializeField] private AudioInstance _audioInstance;
        [SerializeField] private AudioClip _engineLoop;
        [SerializeField] private AudioSource _source;

        private bool _isAlarmOn;

        [Button]
        public void ToggleAlarm(bool play)
        {
            if (play)
            {
                // The flag keeps repeated calls from compounding the scale: a maxDistance of 50
                // becomes 150 once, stays 150 on a second call, and returns to 50 on stop.
                if (!_isAlarmOn)
                {
                    _source.maxDistance *= 3;
                }
                _isAlarmOn = true;
                _lightnings.ForEach(x => x.Blink(true, 0.5f));
                // Random.Range with int bounds excludes the upper bound, so any index can be
                // drawn; each clip list needs at least one entry, since an empty list yields index
                // 0 and indexing it throws.
                _source.clip = _alarmClip[Random.Range(0, _alarmClip.Count)];
                _source.loop = true;
                _source.Play();
                return;
            }

            if (_isAlarmOn)
            {
                _source.maxDistance /= 3;
            }
            _isAlarmOn = false;
            _lightnings.ForEach(x => x.Blink(false, 0.5f));
            _source.loop = false;
            _source.Stop();
        }

        public void OpenVehicleDoor()
        {
            _source.clip = _openDoors[Random.Range(0, _openDoors.Count)];
            _source.loop = false;
            _source.Play();
        }

        public void Beep()
        {
            var instance = Instantiate(_audioInstance);
            instance.Create(_carBeepSound[Random.Range(0, _carBeepSound.Count)], 2);
        }

        public void CloseVehicleDoor()
        {
            _source.clip = _closeDoors[Random.Range(0, _closeDoors.Count)];
            _source.loop = false;
            _source.Play();
        }

        public void StartEngine()
        {
            _source.clip = _engineStart[Random.Range(0, _engineStart.Count)];
            _source.loop = false;
            _source.Play();

            // Captures the start clip's length now, so the loop begins right after that clip
            // finishes.
            StartCoroutine(EnableEngineLoop(_source.clip.length));
        }

        public void StopEngine()
        {
            _source.clip = _engineStop[Random.Range(0, _engineStop.Count)];
            _source.loop = false;
            _source.Play();
        }

        public void LoopEngine()
        {
            _source.clip = _engineLoop;
            _source.loop = true;
            _source.Play();
        }

        private IEnumerator EnableEngineLoop(float delay)
        {
            yield return new WaitForSeconds(delay);
            _source.clip = _engineLoop;
            _source.loop = true;
            _source.Play();
        }
    }
}
