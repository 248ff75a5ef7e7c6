/*
 * Backs this object along a spline. Each frame it takes its nearest distance on the spline, aims
 * at the point half a unit further along, moves backward along its own forward axis and turns so
 * its forward faces away from that point. Motion stops once that lookahead distance reaches the
 * spline's total length.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime
{
    public class ReversiveParking : MonoBehaviour
    {
        public Spline Spline;

        public float MovementSpeed = 5f;
        public float RotationSpeed = 25f;

        private float _stopDistance;

        private void Awake()
        {
            _stopDistance = Spline.GetTotalDistance();
        }

        void Update()
        {
            float distanceAlongSpline = Spline.GetNearestPointToPosition(transform.position) + 0.5f;

            // With a total length of 20, movement halts once the nearest distance reaches 19.5.
            if (distanceAlongSpline >= _stopDistance)
            {
                return;
            }
            
            Vector3 targetPosition = Spline.GetPointAtDistance(distanceAlongSpline);

            // Calculate the direction towards the target position on the spline
            Vector3 directionToTarget = (transform.position - targetPosition).normalized;

            // Move forward smoothly
            transform.position -= transform.forward * (MovementSpeed * Time.deltaTime);

            // Rotate smoothly towards the target position on the spline
            transform.rotation = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(directionToTarget), Time.deltaTime * RotationSpeed);

        }

    }
}
