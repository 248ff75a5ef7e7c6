/*
 * Drives an AI car along the shortest chain of splines from a start point to a target point, then
 * stops it and reports arrival. Setup must run before entry, because it builds the path, picks the
 * first spline and finds the sound helper that OnStateEnter uses. Each update steers toward a
 * point ahead and follows the spline's speed limits. It moves on to the next path spline when an
 * intersection lets the car pass, and brakes for sensed obstacles. _currentSplineDistance carries
 * the car's position along the current spline between these steps.
 */
using System;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using _Project.Scripts.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarFollowPathState : CarState
    {
        /// <summary>
        /// This distance also sets how close to a spline's end the intersection check starts.
        /// </summary>
        [SerializeField] private float lookaheadSteeringDistance = 10f;
        [SerializeField] private float lookaheadSpeedAdjustDistance = 20f;
        [SerializeField] private CarSensor carSensor;
        private Action _onFinishPath;

        private readonly PIDController _steeringPidController = new PIDController(1f, 0f, 0f);
        private readonly PIDController _speedPidController = new PIDController(1f, 0f, 0f);

        private SplinePoint _targetPoint;
        private CarSoundsUtils _soundsUtils;
        /// <summary>
        /// Distance along the target spline at which the car counts as arrived.
        /// </summary>
        private float _stopDistance;
        
        private List<Spline> _path;
        private int _currentSplineIndex;
        
        private bool _reachedTarget;
        private float _currentSplineDistance;

        public void Setup(SplinePoint targetPoint, SplinePoint startPoint, Action onFinish)
        {
            _targetPoint = targetPoint;
            _onFinishPath = onFinish;
            
            _stopDistance = targetPoint.Spline.GetNearestPointToPosition(targetPoint.Position);
            _path = TrafficManager.GetShortestPathSplines(startPoint, _targetPoint);
            
            // First throws on an empty list, so the path needs at least one spline.
            CurrentSpline = _path.First();
            _soundsUtils = GetComponentInChildren<CarSoundsUtils>();
        }

        protected override void OnStateEnter()
        {
            _currentSplineIndex = 0;
            _reachedTarget = false;
            
            _soundsUtils.LoopEngine();
            carSensor.Enable();
        }

        protected override void OnStateUpdate()
        {
            // After arrival nothing runs, which also keeps _onFinishPath from firing again until
            // OnStateEnter clears the flag.
            if (_reachedTarget)
            {
                return;
            }
            
            // Order matters: several steps call SetBraking in turn, with the obstacle and arrival
            // checks coming last, and AdjustMaxSpeed reads the distance left by the previous
            // frame.
            AdjustMaxSpeed();
            AdjustSteering();
            AdjustSpeed();

            CheckForIntersection();
            CheckForObstacles();
            CheckReachedTheTarget();
            
            AdjustSensorDirection();
        }

        private void AdjustSensorDirection()
        {
            // The sensor's yaw follows the wheels: MaxSteeringAngle 30 with CurrentSteering 0.5
            // turns the sensor 15 degrees.
            carSensor.transform.localEulerAngles = new Vector3(0f, CarController.MaxSteeringAngle * CarController.CurrentSteering, 0f);
        }

        private void AdjustSteering()
        {
            _currentSplineDistance = CurrentSpline.GetNearestPointToPosition(transform.position);
            // At distance 12 with the default lookahead of 10, the car aims at the point 22 along
            // the spline.
            Vector3 pathPoint = CurrentSpline.GetPointAtDistance(_currentSplineDistance + lookaheadSteeringDistance);
            float steeringAngle = CarAIUtils.CalculateSteeringAngle(transform.position, pathPoint, CarController);
            CarController.SetSteering(steeringAngle);
        }

        private void AdjustMaxSpeed()
        {
            CarController.SetMaxSpeed(CurrentSpline.GetMaxSpeedAtDistance(_currentSplineDistance));
        }

        private void AdjustSpeed()
        {
            _currentSplineDistance = CurrentSpline.GetNearestPointToPosition(transform.position);
            float speedAdjustment = CarAIUtils.CalculateSpeedAdjustment(
                _currentSplineDistance,
                CurrentSpline,
                lookaheadSpeedAdjustDistance,
                CarController);

            // A positive adjustment accelerates through the PID controller with brakes released;
            // zero or less cuts throttle and brakes.
            if (speedAdjustment > 0)
            {
                float targetSpeed = _speedPidController.Update(speedAdjustment, Time.deltaTime);
                CarController.SetAcceleration(targetSpeed);
                CarController.SetBraking(false);
            }
            else
            {
                CarController.SetAcceleration(0f);
                CarController.SetBraking(true);
            }
        }

        private void CheckForObstacles()
        {
            if (carSensor.IsObstacleDetected)
            {
                CarController.SetBraking(true);
                return;
            }

            CarController.SetBraking(false);
        }
        
        private void CheckForIntersection()
        {
            // A 50-long spline at distance 41 leaves 9, which is within the default 10, so the
            // check runs.
            if (CurrentSpline.GetTotalDistance() - _currentSplineDistance <=
                lookaheadSteeringDistance)
            {
                var intersection = TrafficManager.GetEntryIntersectionForSpline(CurrentSpline);
                if (intersection != null)
                {
                    // On the last path spline there is no next spline, so the car keeps driving
                    // toward its target.
                    if (_currentSplineIndex >= _path.Count - 1)
                    {
                        return;
                    }
                    
                    if (intersection.TryPass())
                    {
                        _currentSplineIndex++;
                        // The next spline comes from _path, not from the intersection.
                        CurrentSpline = _path[_currentSplineIndex];
                        _currentSplineDistance = 0;
                    }
                    else
                    {
                        // When passage is refused the car is held, and TryPass is called again on
                        // later frames while the car stays within range.
                        CarController.SetSteering(0f);
                        CarController.SetAcceleration(0f);
                        CarController.SetBraking(true);
                    }
                }
            }
        }
        
        private void CheckReachedTheTarget()
        {
            // Reaching _stopDistance on any other spline does not count.
            if (CurrentSpline == _targetPoint.Spline && _currentSplineDistance >= _stopDistance)
            {
                _reachedTarget = true;
                CarController.SetSteering(0f);
                CarController.SetAcceleration(0f);
                CarController.SetBraking(true);
                _onFinishPath?.Invoke();
            }
        }


        protected override void OnStateExit()
        {
            carSensor.Disable();
        }
        
        private void OnDrawGizmos()
        {
            if (IsActive)
            {
                if (_path != null && _path.Count > 0)
                {
                    // This also overwrites _currentSplineDistance, the field the update steps
                    // share.
                    _currentSplineDistance = CurrentSpline.GetNearestPointToPosition(transform.position);
                    Vector3 pathPoint = CurrentSpline.GetPointAtDistance(_currentSplineDistance + lookaheadSteeringDistance);

                    Gizmos.color = Color.yellow;
                    Gizmos.DrawSphere(pathPoint, 0.5f);
                }
            }
        }
    }
}
