/*
 * Drives a Rigidbody vehicle through its child VehicleWheel components. The current inputs are
 * stored by SetSteering, SetAcceleration, SetBraking and SetMaxSpeed, and applied on every physics
 * step registered with UpdateManager. Each step first measures the forward speed, then pushes the
 * steer angle, motor torque and brake torque to every wheel. Each wheel decides for itself which
 * of these values it accepts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.VehicleController
{
    [RequireComponent(typeof(Rigidbody))]
    public sealed class VehicleController : MonoBehaviour
    {
        [SerializeField] private float motorForce = 1000f;
        [SerializeField] private float brakeForce = 2000f;
        [SerializeField] private float maxSteerAngle = 60f;
        [SerializeField] private float defaultMaxSpeed = 5f;

        public float MaxSteeringAngle => maxSteerAngle;
        public float CurrentSteering { get; private set; }
        public float MaxSpeed { get; private set; }
        public float CurrentSpeed { get; private set; }

        private float _acceleration;
        private bool _braking;
        private List<VehicleWheel> _wheels;

        private Rigidbody _rigidbody;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _wheels = new List<VehicleWheel>(GetComponentsInChildren<VehicleWheel>());
            MaxSpeed = defaultMaxSpeed;
        }

        /// <summary>
        /// The fixed-update callback is registered while the component is enabled, and removed both
        /// on disable and on destroy.
        /// </summary>
        private void OnEnable() => UpdateManager.AddFixedUpdate(OnFixedUpdate);
        private void OnDisable() => UpdateManager.RemoveFixedUpdate(OnFixedUpdate);
        private void OnDestroy() => UpdateManager.RemoveFixedUpdate(OnFixedUpdate);

        private void OnFixedUpdate()
        {
            // The speed is measured first, because ApplyBraking compares it against MaxSpeed in
            // the same step.
            CalculateCurrentSpeed();
            ApplySteer();
            ApplyAcceleration();
            ApplyBraking();
        }

        public void SetSteering(float steering)
        {
            CurrentSteering = Mathf.Clamp(steering, -1, 1);
        }

        public void SetAcceleration(float acceleration)
        {
            _acceleration = Mathf.Clamp(acceleration, -1, 1);
        }

        public void SetBraking(bool braking)
        {
            _braking = braking;
        }

        public void SetMaxSpeed(float maxSpeed)
        {
            // MaxSpeed is kept non-negative. At 0, any motion at all triggers the brakes.
            MaxSpeed = Mathf.Clamp(maxSpeed, 0, float.MaxValue);
        }

        private void CalculateCurrentSpeed()
        {
            // This is the velocity along the vehicle's own forward axis: positive when moving
            // forward, negative when reversing.
            CurrentSpeed = transform.InverseTransformDirection(_rigidbody.velocity).z;
        }

        private void ApplySteer()
        {
            // Steering in -1..1 scales the maximum angle. For example, 0.5 × 60 gives a 30 degree
            // angle on every steering wheel.
            float steerAngle = maxSteerAngle * CurrentSteering;
            _wheels.ForEach(x => x.SetSteeringAngle(steerAngle));
        }

        private void ApplyAcceleration()
        {
            // Acceleration in -1..1 scales motorForce. A value of -1 gives -1000, which drives the
            // wheels backwards.
            float force = motorForce * _acceleration;
            _wheels.ForEach(x => x.SetMotorTorque(force));
        }

        private void ApplyBraking()
        {
            // Brakes when asked to, when acceleration is exactly zero, or when the absolute speed
            // exceeds MaxSpeed. For example, with MaxSpeed 5 and a speed of 6, the full brakeForce
            // is applied while the motor torque is still set.
            bool needBrake = _braking || _acceleration == 0 || Mathf.Abs(CurrentSpeed) > MaxSpeed;
            float brakeTorque = needBrake ? brakeForce : 0;
            _wheels.ForEach(x => x.SetBrakeTorque(brakeTorque));
        }
    }
}
