/*
 * Switches bloom on a post-processing volume profile between the serialized night values and zero,
 * following the sky manager's night and day events. Awake subscribes to both events and applies
 * the current phase at once. OnDestroy unsubscribes while the manager still exists.
 */
using RenvaVo;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace _Project.Scripts.Runtime.Common
{
    public class NightTimeBloom : MonoBehaviour
    {
        [SerializeField] private VolumeProfile _volume;
        [SerializeField] private float _bloomThreshold;
        [SerializeField] private float _bloomIntensity;

        private Bloom _bloom;

        private void Awake()
        {
            EnviroSkyMgr.instance.OnNightTime += OnEnableBloom;
            EnviroSkyMgr.instance.OnDayTime += OnDisableBloom;

            if (EnviroSkyMgr.instance.IsNight())
            {
                OnEnableBloom();
            }
            else
            {
                OnDisableBloom();
            }
        }

        void OnEnableBloom()
        {
            // TryGet fills _bloom only when the profile has a Bloom override; without one, both
            // handlers do nothing.
            if (_volume.TryGet(out _bloom))
            {
                _bloom.intensity.value = _bloomIntensity;
                _bloom.threshold.value = _bloomThreshold;
            }
        }

        void OnDisableBloom()
        {
            if (_volume.TryGet(out _bloom))
            {
                _bloom.intensity.value = 0f;
                _bloom.threshold.value = 0f;
            }
        }

        private void OnDestroy()
        {
            // The manager instance can already be null at teardown, and this check skips
            // unsubscribing in that case.
            if (EnviroSkyMgr.instance == null) return;

            EnviroSkyMgr.instance.OnNightTime -= OnEnableBloom;
            EnviroSkyMgr.instance.OnDayTime -= OnDisableBloom;
        }
    }
}
