using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.World
{
    public class NightApparitionEvent : MonoBehaviour
    {
        [SerializeField] private UnityEvent _onNightCycle;
        [SerializeField] private UnityEvent _onDayCycle;

        /// <summary>
        /// Subscribes first, then fires exactly one of the two events for the current state, so the
        /// object starts out matching the sky.
        /// </summary>
        private void Awake()
        {
            EnviroSkyMgr.instance.OnNightTime += () =>
            {
                _onNightCycle?.Invoke();
            };
            EnviroSkyMgr.instance.OnDayTime += () =>
            {
                _onDayCycle?.Invoke();
            };

            if (EnviroSkyMgr.instance.IsNight())
            {
                _onNightCycle?.Invoke();
                return;
            }
            _onDayCycle?.Invoke();
        }
    }
}
