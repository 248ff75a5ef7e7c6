/*
 * Relays the sky manager's day and night transitions to UnityEvents set in the inspector. On Awake
 * it also fires the event that matches the current phase, so listeners start in the right state.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.World
{
    public class NightApparitionEvent : MonoBehaviour
    {
        [SerializeField] private UnityEvent _onNightCycle;
        [SerializeField] private UnityEvent _onDayCycle;

        private void Awake()
        {
            EnviroSkyMgr.instance.OnNightTime += OnNightTime;
            EnviroSkyMgr.instance.OnDayTime += OnDayTime;

            if (EnviroSkyMgr.instance.IsNight())
            {
                _onNightCycle?.Invoke();
                return;
            }
            _onDayCycle?.Invoke();
        }

        private void OnDestroy()
        {
            // The manager may already be gone during teardown, and then unsubscribing is skipped.
            if (EnviroSkyMgr.instance == null) return;

            EnviroSkyMgr.instance.OnNightTime -= OnNightTime;
            EnviroSkyMgr.instance.OnDayTime -= OnDayTime;
        }

        private void OnNightTime()
        {
            _onNightCycle?.Invoke();
        }

        private void OnDayTime()
        {
            _onDayCycle?.Invoke();
        }
    }
}
