/*
 * Casts a fan of rays from the vehicle each physics step while it is enabled, and exposes whether
 * any of them hit something on the chosen layers. Enable and Disable switch the scan on and off.
 * Disable also clears the result so that readers do not see a stale hit.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.VehicleController
{
    public class CarSensor : MonoBehaviour
    {
        [SerializeField] private float obstacleAvoidanceDistance = 10f;
        [SerializeField] private int numberOfRays = 3;
        [SerializeField] private float totalAngle = 90f;

        [SerializeField] private LayerMask obstacleLayers;

        private bool _isActive = false;
        private bool _isObstacleDetected = false;

        public bool IsObstacleDetected => _isObstacleDetected;

        public void Enable()
        {
            _isActive = true;
        }

        public void Disable()
        {
            _isActive = false;
            _isObstacleDetected = false;
        }

        private void FixedUpdate()
        {
            if (!_isActive) return;

            CheckForObstacles();
        }

        private void CheckForObstacles()
        {
            // Reset before the scan, so that a clear step reports false even if the previous step
            // found an obstacle.
            _isObstacleDetected = false;

            float startAngle = -totalAngle / 2;
            // Spreads the rays evenly from -totalAngle/2 to +totalAngle/2 around the forward
            // direction. With 3 rays over 90 degrees, startAngle is -45 and the step is 45, giving
            // rays at -45, 0 and 45.
            float angleStep = totalAngle / (numberOfRays - 1);

            for (int i = 0; i < numberOfRays; i++)
            {
                float angle = startAngle + i * angleStep;
                Vector3 direction = Quaternion.Euler(0, angle, 0) * transform.forward;

                // Stops at the first ray that hits, so the flag is true as soon as any ray within
                // obstacleAvoidanceDistance touches an obstacle layer.
                _isObstacleDetected =
                    Physics.Raycast(transform.position, direction, obstacleAvoidanceDistance, obstacleLayers);
                if (_isObstacleDetected) break;
            }
        }
    }
}
