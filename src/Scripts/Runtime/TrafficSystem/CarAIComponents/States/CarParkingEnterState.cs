/*
 * Backs a car into a parking spot along the parking lot's spline by moving its transform directly
 * while the Rigidbody is kinematic. Setup must run first to supply the spline, the finish callback
 * and the sound helper. After a random start delay with brakes held, each update slides the car
 * backward and turns its rear toward a point just ahead on the spline. It calls the callback once
 * that point reaches the spline's end. Exit stops the engine and restores physics.
 */
using System;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarParkingEnterState : CarState
    {
        [SerializeField] private float rotationSpeed = 1f;
        
        private float _offset;
        private CarSoundsUtils _soundsUtils;
        private Spline _entryParkingSpline;
        
        private Action _onFinishPark;
        private Rigidbody _rigidbody;
        private float _stopDistance;
        
        private float _waitDelay;
        
        public void Setup(ParkingLot parkingLot, Action onFinish)
        {
            _entryParkingSpline = parkingLot.GetParkingSpline();
            _onFinishPark = onFinish;
            _soundsUtils = GetComponentInChildren<CarSoundsUtils>();
        }

        protected override void OnStateEnter()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _rigidbody.isKinematic = true;
            
            CarController.SetBraking(true);
            CarController.SetAcceleration(-0.6f);
            // The lookahead is 0.3 to 0.6 units and stays the same for the whole manoeuvre.
            _offset = UnityEngine.Random.Range(0.3f, 0.6f);
            _waitDelay = UnityEngine.Random.Range(0.5f, 1.5f);
            // With a 10-long spline and offset 0.4, the callback fires once the car's nearest
            // point reaches 9.6.
            _stopDistance = _entryParkingSpline.GetTotalDistance();
        }

        protected override void OnStateUpdate()
        {
            if (_waitDelay > 0)
            {
                _waitDelay -= Time.deltaTime;
                CarController.SetBraking(true);
                return;
            }
            
            CarController.SetBraking(false);
            float nearestPointDistance = _entryParkingSpline.GetNearestPointToPosition(transform.position);
            
            float lookaheadDistance = nearestPointDistance + _offset;
            Vector3 pathPoint = _entryParkingSpline.GetPointAtDistance(lookaheadDistance);
            float maxSpeed = _entryParkingSpline.GetMaxSpeedAtDistance(nearestPointDistance);

            if (lookaheadDistance >= _stopDistance)
            {
                _onFinishPark?.Invoke();
                return;
            }

            float steeringAngle = CarAIUtils.CalculateSteeringAngle(transform.position, pathPoint, CarController);
            // Only the controller's wheel value eases here, toward a quarter of the computed angle
            // at three times the frame time; the transform is moved below.
            float steering = Mathf.Lerp(CarController.CurrentSteering, steeringAngle / 4, Time.deltaTime * 3);
            CarController.SetSteering(steering);

            // This vector points from the look-ahead point back to the car, so LookRotation turns
            // the rear toward the path while the car moves along its negative forward axis.
            Vector3 desiredDirection = (transform.position - pathPoint).normalized;
            transform.position -= transform.forward * (maxSpeed * Time.deltaTime);
            Quaternion targetRotation = Quaternion.LookRotation(desiredDirection);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
        }

        protected override void OnStateExit()
        {
            _soundsUtils.StopEngine();
            CarController.SetBraking(true);
            CarController.SetAcceleration(0);
            CarController.SetSteering(0f);
            _rigidbody.isKinematic = false;
        }
    }
}
