// Stand-in for the Unity engine: Rigidbody. A non-kinematic body moves by its velocity each fixed step, without gravity or collisions.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_IsKinematic;
        [NonSerialized] private Vector3 _velocity;
        [NonSerialized] private Vector3 _centerOfMass;
        [NonSerialized] internal Vector3 PendingVelocityChange;

        public Rigidbody()
        {
            PhysicsWorld.Register(this);
        }

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Mathf.Max(value, 1e-7f);
        }

        /// <summary>Linear damping: each fixed step the velocity is scaled by 1 / (1 + drag * step).</summary>
        internal float Drag => m_Drag;

        /// <summary>A kinematic body is moved only through its transform; turning it kinematic drops its velocity.</summary>
        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                if (value && !m_IsKinematic)
                {
                    _velocity = Vector3.zero;
                    PendingVelocityChange = Vector3.zero;
                }

                m_IsKinematic = value;
            }
        }

        /// <summary>In the body's local space.</summary>
        public Vector3 centerOfMass
        {
            set => _centerOfMass = value;
        }

        internal Vector3 WorldCenterOfMass => transform.TransformPoint(_centerOfMass);

        /// <summary>
        /// A push away from the blast centre, at the next fixed step, falling off linearly to nothing at the radius
        /// (a radius of 0 gives the full force at any distance).
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 offset = WorldCenterOfMass - explosionPosition;
            float distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }

            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 0f ? offset / distance : Vector3.up;
            PendingVelocityChange += direction * (explosionForce * falloff / m_Mass * Time.fixedDeltaTime);
        }
    }
}
