/*
 * Moves an object straight toward a target transform by translating it directly, without physics,
 * and spins its wheels on each frame that it moves. _Start marks it active and accelerating toward
 * maxSpeed. After _Stop ends acceleration, the speed holds until the object is within
 * decelerationDistance and then drops toward zero. Update deactivates the object once it is inside
 * stoppingDistance.
 */
using System.Collections.Generic;
using UnityEngine;
using Plugins.EditorAttributes;

namespace _Project.Scripts.Runtime.Common
{
    public class TransformCarController : MonoBehaviour
    {
        [SerializeField] private List<Transform> wheels;
        [SerializeField] private float maxSpeed = 10f;
        [SerializeField] private float acceleration = 2f;
        [SerializeField] private float deceleration = 5f;
        [SerializeField] private float rotateSpeed = 100f;
        [SerializeField] private Transform target;
        [SerializeField] private float stoppingDistance = 1f;
        [SerializeField] private float decelerationDistance = 5f;

        [SerializeField] private bool _startInStart = true;
        
        private float _currentSpeed;
        private bool _isActive;
        private bool _isAccelerating;


        void Start()
        {
            if (_startInStart)
            {
                _Start();
            }
        }

        /// <summary>
        /// The [Button] attribute makes this callable from the inspector; _startInStart also calls
        /// it from Start.
        /// </summary>
        [Button]
        public void _Start()
        {
            _isActive = true;
            _isAccelerating = true;
        }

        [Button]
        public void _Stop()
        {
            _isAccelerating = false;
        }
        
        private void Update()
        {
            if (!_isActive) return;

            float distanceToTarget = Vector3.Distance(transform.position, target.position);

            if (distanceToTarget <= stoppingDistance)
            {
                _isActive = false;
                return;
            }

            // Example: with acceleration 2 and maxSpeed 10, full speed is reached after 5 seconds.
            // With deceleration 5, a speed of 10 falls to 0 in 2 seconds once the object is within
            // decelerationDistance.
            if (_isAccelerating)
            {
                _currentSpeed = Mathf.Min(_currentSpeed + acceleration * Time.deltaTime, maxSpeed);
            }
            else if (distanceToTarget <= decelerationDistance)
            {
                _currentSpeed = Mathf.Max(_currentSpeed - deceleration * Time.deltaTime, 0);
            }

            // The direction is recomputed every frame, so a moving target is followed. Only the
            // speed sets the length of each step.
            Vector3 direction = (target.position - transform.position).normalized;
            transform.Translate(direction * (_currentSpeed * Time.deltaTime), Space.World);

            RotateWheels();
        }
        
        private void RotateWheels()
        {
            foreach (Transform wheel in wheels)
            {
                wheel.Rotate(Vector3.right * (rotateSpeed * Time.deltaTime));
            }
        }
    }
}
