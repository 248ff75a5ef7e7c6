/*
 * Tracks two conditions for a car's lights, whether the car is in its idle state and whether the
 * sky manager reports day, and rechecks them in ToggleLightning whenever either changes. Day and
 * night come from EnviroSkyMgr events, and the idle flag comes from OnStateChanged of the
 * BaseStateMachine on this object or a parent. Awake needs both to exist.
 */
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils
{
    public class CarLightningsManager : MonoBehaviour
    {
        private static readonly int EmissionColor = Shader.PropertyToID("_EmissionColor");
        private Color _finalColor;
        private const float EmissionValue = 10f;

        /// <summary>
        /// Stays false until the first state change reports CarIdleState.
        /// </summary>
        private bool _isInParking;
        private bool _isDay;

        private Coroutine _blinkRoutine;

        private void Awake()
        {
            EnviroSkyMgr.instance.OnNightTime += SetNightTime;
            EnviroSkyMgr.instance.OnDayTime += SetDayTime;

            _isDay = !EnviroSkyMgr.instance.IsNight();

            GetComponentInParent<BaseStateMachine>().OnStateChanged += OnStateChanged;

            ToggleLightning();
        }

        private void OnStateChanged(System.Type t)
        {
            _isInParking = t == typeof(CarIdleState);
            ToggleLightning();
        }

        private void SetDayTime()
        {
            _isDay = true;
            ToggleLightning();
        }

        private void SetNightTime()
        {
            _isDay = false;
            ToggleLightning();
        }

        private void ToggleLightning()
        {
            if (!_isInParking && !_isDay)
            {
                
            }
        }

        public void Blink(bool value, float delay)
        {
            
        }

        private void OnDestroy()
        {
            // Unsubscribing is skipped when the sky manager no longer exists.
            if (EnviroSkyMgr.instance == null)
            {
                return;
            }

            EnviroSkyMgr.instance.OnNightTime -= SetNightTime;
            EnviroSkyMgr.instance.OnDayTime -= SetDayTime;
        }
    }
}
