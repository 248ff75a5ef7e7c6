// Stand-in for the Unity engine: WheelCollider. Its torques and steer angle drive the Rigidbody it belongs to; it is not a solid for queries or triggers.
using System;

namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;
        [NonSerialized] private float _motorTorque;
        [NonSerialized] private float _brakeTorque;
        [NonSerialized] private float _steerAngle;
        [NonSerialized] internal float SpinAngle;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        public float motorTorque
        {
            get => _motorTorque;
            set => _motorTorque = value;
        }

        public float brakeTorque
        {
            get => _brakeTorque;
            set => _brakeTorque = value;
        }

        /// <summary>Degrees about the wheel's up axis; positive turns right.</summary>
        public float steerAngle
        {
            get => _steerAngle;
            set => _steerAngle = value;
        }

        internal override bool IsSolid => false;

        internal Vector3 WorldCenter => transform.TransformPoint(m_Center);

        /// <summary>The wheel's place and its turn: steered about the up axis, rolled by the distance it has travelled.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = WorldCenter;
            quat = transform.rotation * Quaternion.Euler(0f, _steerAngle, 0f) * Quaternion.Euler(SpinAngle, 0f, 0f);
        }

        internal override Bounds ComputeBounds()
        {
            float r = Mathf.Abs(m_Radius) * MaxScale();
            return new Bounds(WorldCenter, Vector3.one * (2f * r));
        }
    }
}
