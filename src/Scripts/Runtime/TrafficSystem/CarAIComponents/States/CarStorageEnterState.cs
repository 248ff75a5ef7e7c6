/*
 * Backs a car into a storage spot along a spline given to Setup, moving its transform directly
 * while the Rigidbody is kinematic. Each update slides the car in reverse and turns its rear
 * toward a point just ahead on the spline. It calls the finish callback once that point reaches
 * the spline's end. Exit zeroes the controls and restores physics.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarStorageEnterState : CarState
    {
        [SerializeField] private float rotationSpeed = 1f;
        private float _offset;
        private Spline _entryParkingSpline;

        private Action _onFinishPark;
        private Rigidbody _rigidbody;
        private float _stopDistance;

        public void Setup(Spline spline, Action onFinish)
        {
            _entryParkingSpline = spline;
            _onFinishPark = onFinish;
        }

        protected override void OnStateEnter()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _rigidbody.isKinematic = true;
            
            CarController.SetBraking(true);
            CarController.SetAcceleration(-0.2f);
            // The lookahead is 0.2 to 0.4 units; with a 6-long spline and offset 0.3, the callback
            // fires once the nearest point reaches 5.7.
            _offset = UnityEngine.Random.Range(0.2f, 0.4f);
            _stopDistance = _entryParkingSpline.GetTotalDistance();
        }

        protected override void OnStateUpdate()
        {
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
            // Easing at one times the frame time means that at 60 frames per second, steering
            // closes about 1.7% of the gap to a quarter of the computed angle each frame.
            float steering = Mathf.Lerp(CarController.CurrentSteering, steeringAngle / 4, Time.deltaTime);
            CarController.SetSteering(steering);

            // This vector points from the look-ahead point back to the car, so the rear turns
            // toward the path as the car reverses.
            Vector3 desiredDirection = (transform.position - pathPoint).normalized;
            transform.position -= transform.forward * (maxSpeed * Time.deltaTime);
            Quaternion targetRotation = Quaternion.LookRotation(desiredDirection);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
        }

        protected override void OnStateExit()
        {
            CarController.SetBraking(true);
            CarController.SetAcceleration(0);
            CarController.SetSteering(0f);
            // _rigidbody is cached in OnStateEnter, so exit needs entry to have run.
            _rigidbody.isKinematic = false;
        }
    }
}
