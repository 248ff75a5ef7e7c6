/*
 * Keeps an AI car roaming the road network with no destination, following its current spline and
 * taking a random exit at each intersection it approaches. Each update steers toward a point
 * ahead, applies the spline's speed limit and adjustment, switches splines near intersections and
 * brakes for sensed obstacles. The steering step computes _currentSplineDistance, and the speed
 * and intersection steps reuse it in the same frame.
 */
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using _Project.Scripts.Utils;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarPatrolState : CarState
    {
        [SerializeField] private float lookaheadSteeringDistance = 10f;
        [SerializeField] private float lookaheadSpeedAdjustDistance = 20f;
        [SerializeField] private CarSensor carSensor;

        private readonly PIDController _speedPidController = new PIDController(1f, 0f, 0f);

        private float _currentSplineDistance;

        protected override void OnStateEnter()
        {
            // Looks up the spline closest to a point 3 units in front of the car, not at the car
            // itself.
            CurrentSpline = TrafficManager.GetClosestSpline(transform.position + transform.forward * 3f);
            carSensor.Enable();
        }

        protected override void OnStateUpdate()
        {
            AdjustMaxSpeed();
            AdjustSteering();
            AdjustSpeed();

            CheckForIntersection();
            CheckForObstacles();
            
            AdjustSensorDirection();
        }

        private void AdjustMaxSpeed()
        {
            // This runs before AdjustSteering, so it reads the previous frame's distance, or 0
            // just after a spline switch.
            CarController.SetMaxSpeed(CurrentSpline.GetMaxSpeedAtDistance(_currentSplineDistance));
        }
        
        private void AdjustSensorDirection()
        {
            carSensor.transform.localEulerAngles =
                new Vector3(0f, CarController.MaxSteeringAngle * CarController.CurrentSteering, 0f);
        }

        private void AdjustSteering()
        {
            _currentSplineDistance = CurrentSpline.GetNearestPointToPosition(transform.position);
            // At distance 12 with the default lookahead of 10, the steering target is the point 22
            // along the spline.
            Vector3 pathPoint = CurrentSpline.GetPointAtDistance(_currentSplineDistance + lookaheadSteeringDistance);
            float steeringAngle = CarAIUtils.CalculateSteeringAngle(transform.position, pathPoint, CarController);
            CarController.SetSteering(steeringAngle);
        }

        private void AdjustSpeed()
        {
            float speedAdjustment = CarAIUtils.CalculateSpeedAdjustment(
                _currentSplineDistance,
                CurrentSpline,
                lookaheadSpeedAdjustDistance, 
                CarController);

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
            // This runs after AdjustSpeed, so its SetBraking call follows the one AdjustSpeed made
            // this frame.
            if (carSensor.IsObstacleDetected)
            {
                CarController.SetBraking(true);
                return;
            }

            CarController.SetBraking(false);
        }

        private void CheckForIntersection()
        {
            // A 40-long spline at distance 31 leaves 9, which is within the default 10, so an exit
            // is chosen.
            if (CurrentSpline.GetTotalDistance() - _currentSplineDistance <= 
                lookaheadSteeringDistance)
            {
                var intersection = TrafficManager.GetEntryIntersectionForSpline(CurrentSpline);
                if (intersection != null)
                {
                    var exitSpline = intersection.GetRandomExit(CurrentSpline);
                    // A null exit leaves the car on its current spline, and the check repeats on
                    // later frames while the car is in range.
                    if (exitSpline != null)
                    {
                        CurrentSpline = exitSpline;
                        _currentSplineDistance = 0;
                    }
                }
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
                if (CurrentSpline != null)
                {
                    // Uses the stored distance without recomputing it.
                    Vector3 pathPoint = CurrentSpline.GetPointAtDistance(_currentSplineDistance + lookaheadSteeringDistance);
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawSphere(pathPoint, 0.5f);
                }
            }
        }
    }
}
