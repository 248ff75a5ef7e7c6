/*
 * Base for the car AI states: Awake finds the vehicle controller on the same object and the
 * scene's TrafficManager. SetupCarState supplies the CarAIData that the spline and marker-point
 * members read, so it must run before they are used. CurrentSpline is stored in that data rather
 * than in the state. Its getter falls back to the spline closest to the car when none is set.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils.StateMachine;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public abstract class CarState : BaseState
    {
        protected TrafficManager TrafficManager;
        protected VehicleController.VehicleController CarController;

        private CarAIData _carAIData;

        public Vector3 FrontPointPosition => _carAIData.FrontPoint.Position;
        public Vector3 BackPointPosition => _carAIData.BackPoint.Position;

        protected Spline CurrentSpline
        {
            get
            {
                if(_carAIData.CurrentSpline == null)
                {
                    _carAIData.CurrentSpline = TrafficManager.GetClosestSpline(transform.position);
                }
                
                return _carAIData.CurrentSpline;
            }
            set => _carAIData.CurrentSpline = value;
        }

        protected void Awake()
        {
            CarController = GetComponent<VehicleController.VehicleController>();
            TrafficManager = FindObjectOfType<TrafficManager>();
        }

        public void SetupCarState(CarAIData carAIData)
        {
            _carAIData = carAIData;
        }
    }
}
