/*
 * Wraps a WheelCollider, forwarding steering, motor and brake values only when the matching flag
 * is set, and making a visual transform follow the collider's pose every frame.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.VehicleController
{
    public class VehicleWheel : MonoBehaviour
    {
        [field: SerializeField] public WheelCollider WheelCollider { get; private set; }
        [field: SerializeField] public Transform WheelTransform { get; private set; }

        [field: SerializeField] public bool IsSteering { get; private set; }
        [field: SerializeField] public bool IsPowering { get; private set; }
        [field: SerializeField] public bool IsBraking { get; private set; }

        
        /// <summary>
        /// When the flag is off, the value is ignored and the collider keeps whatever it had
        /// before. The same holds for the motor and brake setters below.
        /// </summary>
        public void SetSteeringAngle(float value)
        {
            if (!IsSteering) return;
            WheelCollider.steerAngle = value;
        }

        public void SetMotorTorque(float value)
        {
            if (!IsPowering) return;
            WheelCollider.motorTorque = value;
        }

        public void SetBrakeTorque(float value)
        {
            if (!IsBraking) return;
            WheelCollider.brakeTorque = value;
        }

        private void OnEnable() => UpdateManager.AddUpdate(OnUpdate);
        private void OnDisable() => UpdateManager.RemoveUpdate(OnUpdate);
        private void OnDestroy() => UpdateManager.RemoveUpdate(OnUpdate);

        /// <summary>
        /// This runs every frame through UpdateManager while the component is enabled. It copies
        /// the collider's computed world position and rotation onto the visible wheel mesh.
        /// </summary>
        public void OnUpdate()
        {
            WheelCollider.GetWorldPose(out Vector3 pos, out Quaternion rot);
            WheelTransform.position = pos;
            WheelTransform.rotation = rot;
        }
    }
}
