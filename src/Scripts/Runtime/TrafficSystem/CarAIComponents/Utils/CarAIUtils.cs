/*
 * Turns a car's position and route into normalized control values for a VehicleController: a
 * steering value from the angle to a target point, and a speed correction from the spline
 * curvature ahead.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.Utils
{
    public static class CarAIUtils
    {
        public static float CalculateSteeringAngle(Vector3 currentPosition, Vector3 targetPosition, VehicleController.VehicleController carController)
        {
            Vector3 targetDirection = (targetPosition - currentPosition).normalized;
            float angle = Vector3.SignedAngle(carController.transform.forward, targetDirection, Vector3.up);
            // Signed angle around the up axis, positive when the target lies to the right, divided
            // by the maximum steer angle; 15° with a 30° maximum gives 0.5, and the result is not
            // clamped to ±1.
            return angle / carController.MaxSteeringAngle;
        }

        public static float CalculateSpeedAdjustment(float currentSplineDistance, Spline spline, float lookaheadSpeedAdjustDistance, VehicleController.VehicleController carController)
        {
            var curvature = spline.GetCurvatureAtDistance(currentSplineDistance + lookaheadSpeedAdjustDistance);

            // A curvature of 45 with MaxSpeed 20 gives a desired speed of 15; at a current speed
            // of 10 the result is (15 − 10) / 20 = 0.25, and it turns negative when the car is
            // faster than desired.
            var desiredSpeed = carController.MaxSpeed * (1 - curvature / 180);
            var currentSpeed = carController.CurrentSpeed;
            return (desiredSpeed - currentSpeed) / carController.MaxSpeed;
        }
    }
}
