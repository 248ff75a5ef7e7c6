/*
 * Honks while a car is blocked: after Enable, a coroutine checks the forward sensor, beeps through
 * CarSoundsUtils when an obstacle is detected, and repeats every _honkDelay seconds until Disable
 * stops it.
 */
using System.Collections;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils
{
    public class VehicleHonkManager : MonoBehaviour
    {
        [SerializeField] private CarSensor _sensor;

        [SerializeField] private float _honkDelay = 2f;

        private CarSoundsUtils _carSounds;

        private Coroutine _checkRoutine;

        public void Enable(CarSoundsUtils utils)
        {
            // This must come before StartCoroutine, which runs the first check immediately, up to
            // its first yield, and would otherwise beep through an unset reference.
            _carSounds = utils;
            _checkRoutine = StartCoroutine(CheckForwardVehicle());
        }

        private IEnumerator CheckForwardVehicle()
        {
            while (true)
            {
                if (_sensor.IsObstacleDetected)
                {
                    _carSounds.Beep();
                }

                yield return new WaitForSeconds(_honkDelay);
            }
        }

        public void Disable()
        {
            if (_checkRoutine != null)
            {
                StopCoroutine(_checkRoutine);
            }
        }
    }
}
