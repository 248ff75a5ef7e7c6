/*
 * Hands control straight back on entry: OnStateEnter runs the callback stored by Setup and then
 * starts the engine, so Setup, which also finds the sound helper, must run first.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarParkingExitState : CarState
    {
        private Action _onFinishParkingExit;
        private CarSoundsUtils _soundsUtils;

        public void Setup(Action onFinish)
        {
            _onFinishParkingExit = onFinish;
            _soundsUtils = GetComponentInChildren<CarSoundsUtils>();
        }
        
        protected override void OnStateEnter()
        {
            _onFinishParkingExit?.Invoke();
            _soundsUtils.StartEngine();
        }
    }
}
