/*
 * One waypoint of a Spline. It gives its world position and a per-point speed limit, and finds the
 * Spline it belongs to in Awake.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem
{
    public class SplinePoint : MonoBehaviour
    {
        [SerializeField] private float _maxSpeed = 10;
        
        public Vector3 Position => transform.position;
        public Spline Spline { get; private set; }
        public float MaxSpeed => _maxSpeed;

        private void Awake()
        {
            Spline = GetComponentInParent<Spline>();
        }
    }
}
