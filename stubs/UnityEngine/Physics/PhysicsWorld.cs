// Stand-in for the Unity engine: the physics step run after each fixed step: bodies move (wheels drive them), then trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the colliders and bodies of the scene. Each fixed step it moves the non-kinematic bodies by their
    /// velocity (a body with WheelColliders is driven by them first), then sends OnTriggerEnter/Stay/Exit for
    /// the pairs whose bounds overlap, where one collider is a trigger and at least one side has a Rigidbody.
    /// A collider that is destroyed, disabled or deactivated while touching a trigger leaves without an Exit.
    /// </summary>
    internal static class PhysicsWorld
    {
        private const float TyreGrip = 9.81f;

        private static readonly List<Collider> Colliders = new List<Collider>();
        private static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        private static Dictionary<(int, int), (Collider, Collider)> _touching = new Dictionary<(int, int), (Collider, Collider)>();

        static PhysicsWorld()
        {
            EngineLoop.FixedStepDone += Step;
            EngineLoop.SceneReset += Reset;
        }

        public static void Register(Collider collider)
        {
            Colliders.Add(collider);
        }

        public static void Register(Rigidbody body)
        {
            Bodies.Add(body);
        }

        public static IEnumerable<Collider> Queryable(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide ||
                (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
            foreach (Collider collider in Colliders.ToArray())
            {
                if (collider.IsLive && collider.IsSolid && (layerMask & (1 << collider.gameObject.layer)) != 0 &&
                    (hitTriggers || !collider.isTrigger))
                {
                    yield return collider;
                }
            }
        }

        private static void Step()
        {
            Colliders.RemoveAll(c => c.IsDestroyed);
            Bodies.RemoveAll(b => b.IsDestroyed);
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Bodies.ToArray())
            {
                if (body && !body.isKinematic && body.gameObject.activeInHierarchy)
                {
                    Move(body, dt);
                }
            }

            UpdateTriggers();
        }

        private static void Move(Rigidbody body, float dt)
        {
            body.velocity += body.PendingVelocityChange;
            body.PendingVelocityChange = Vector3.zero;

            var wheels = new List<WheelCollider>();
            foreach (WheelCollider wheel in body.GetComponentsInChildren<WheelCollider>())
            {
                if (wheel.IsLive && wheel.attachedRigidbody == body)
                {
                    wheels.Add(wheel);
                }
            }

            if (wheels.Count > 0)
            {
                Drive(body, wheels, dt);
            }

            if (body.Drag > 0f)
            {
                body.velocity *= 1f / (1f + body.Drag * dt);
            }

            body.transform.position += body.velocity * dt;
        }

        /// <summary>
        /// A bicycle model: motor torque over the wheel radius pushes along the body's forward, brake torque
        /// slows it to a stop (never past it), each at most 1 g as the tyres' grip allows; the front wheels'
        /// mean steer angle turns the body about its rear axle by speed * tan(angle) / wheelbase, and the
        /// wheels hold the velocity along the forward.
        /// </summary>
        private static void Drive(Rigidbody body, List<WheelCollider> wheels, float dt)
        {
            Transform t = body.transform;
            float mass = body.mass;
            float speed = Vector3.Dot(body.velocity, t.forward);
            float drive = 0f;
            float brake = 0f;
            float frontZ = float.MinValue;
            float rearZ = float.MaxValue;
            var localZ = new float[wheels.Count];
            for (int i = 0; i < wheels.Count; i++)
            {
                WheelCollider wheel = wheels[i];
                float radius = Mathf.Max(Mathf.Abs(wheel.radius), 0.01f);
                drive += wheel.motorTorque / radius;
                brake += Mathf.Abs(wheel.brakeTorque) / radius;
                localZ[i] = t.InverseTransformPoint(wheel.WorldCenter).z;
                frontZ = Mathf.Max(frontZ, localZ[i]);
                rearZ = Mathf.Min(rearZ, localZ[i]);
            }

            // Unity's WheelCollider simulates suspension and slip-based friction curves, but this
            // stub does not. Here the wheels' summed torque only changes speed along forward,
            // capped at an acceleration of TyreGrip either way.
            speed += Mathf.Clamp(drive / mass, -TyreGrip, TyreGrip) * dt;
            float slowdown = Mathf.Min(brake / mass, TyreGrip) * dt;
            speed = Mathf.Abs(speed) <= slowdown ? 0f : speed - Mathf.Sign(speed) * slowdown;

            float middle = (frontZ + rearZ) * 0.5f;
            float steer = 0f;
            int front = 0;
            var rearAxle = Vector3.zero;
            int rear = 0;
            for (int i = 0; i < wheels.Count; i++)
            {
                if (localZ[i] > middle)
                {
                    steer += wheels[i].steerAngle;
                    front++;
                }
                else
                {
                    rearAxle += wheels[i].WorldCenter;
                    rear++;
                }
            }

            float wheelbase = frontZ - rearZ;
            if (front > 0 && rear > 0 && wheelbase > 0.01f)
            {
                steer /= front;
                float turn = speed * Mathf.Tan(steer * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg * dt;
                if (Mathf.Abs(turn) > 0f)
                {
                    t.RotateAround(rearAxle / rear, t.up, turn);
                }
            }

            // The whole velocity is set along forward, so the body never slides sideways or keeps
            // vertical speed. A Unity body on WheelColliders can skid.
            body.velocity = t.forward * speed;
            foreach (WheelCollider wheel in wheels)
            {
                float radius = Mathf.Max(Mathf.Abs(wheel.radius), 0.01f);
                wheel.SpinAngle = Mathf.Repeat(wheel.SpinAngle + speed * dt / radius * Mathf.Rad2Deg, 360f);
            }
        }

        private static void UpdateTriggers()
        {
            var live = new List<Collider>();
            foreach (Collider collider in Colliders)
            {
                if (collider.IsLive && collider.IsSolid)
                {
                    live.Add(collider);
                }
            }

            var bounds = new Bounds[live.Count];
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                bounds[i] = live[i].bounds;
                bodies[i] = live[i].attachedRigidbody;
            }

            var touching = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger)
                {
                    continue;
                }

                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i || (live[j].isTrigger && j < i))
                    {
                        continue;
                    }

                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }

                    // Overlap is tested on axis-aligned bounds, so two colliders count as touching
                    // where only their boxes meet. Unity tests the colliders' true shapes.
                    if (bounds[i].Intersects(bounds[j]))
                    {
                        touching[Key(live[i], live[j])] = (live[i], live[j]);
                    }
                }
            }

            Dictionary<(int, int), (Collider, Collider)> previous = _touching;
            _touching = touching;
            foreach (var pair in touching)
            {
                Send(pair.Value, previous.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            }

            foreach (var pair in previous)
            {
                (Collider a, Collider b) = pair.Value;
                if (!touching.ContainsKey(pair.Key) && a.IsLive && b.IsLive)
                {
                    Send(pair.Value, "OnTriggerExit");
                }
            }
        }

        private static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        private static void Send((Collider, Collider) pair, string message)
        {
            (Collider a, Collider b) = pair;
            SendToSide(a, b, message);
            SendToSide(b, a, message);
        }

        private static void SendToSide(Collider self, Collider other, string message)
        {
            if (!self)
            {
                return;
            }

            GameObject owner = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            Deliver(owner, other, message);
            if (body != null && body.gameObject != owner)
            {
                Deliver(body.gameObject, other, message);
            }
        }

        /// <summary>To every woken script on the object, enabled or not, as Unity does for trigger messages.</summary>
        private static void Deliver(GameObject target, Collider other, string message)
        {
            if (!target)
            {
                return;
            }

            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (mb && mb.Awoken && MessageCache.Has(mb, message))
                {
                    MessageCache.Send(mb, message, other);
                }
            }
        }

        private static void Reset()
        {
            Colliders.Clear();
            Bodies.Clear();
            _touching = new Dictionary<(int, int), (Collider, Collider)>();
            Physics.queriesHitTriggers = true;
        }
    }
}
