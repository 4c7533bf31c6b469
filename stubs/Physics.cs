// Stand-in for Unity's physics (Unity is absent here): bodies under gravity over a flat ground at
// y = 0, wheels that push their body, and sphere colliders for overlap and ray queries. Collisions
// are not computed: the host delivers them as OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity, angularVelocity, centerOfMass;
        Vector3 acceleration, angularAcceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            acceleration += mode == ForceMode.Force ? force / mass : force;
        }

        // The body turns as a unit sphere of its mass.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularAcceleration += mode == ForceMode.Force ? torque / mass : torque;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
            AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force));
        }

        internal void Step(float dt)
        {
            foreach (WheelCollider w in GetComponentsInChildren<WheelCollider>())
                w.Push(this, dt);
            // No angular drag is applied here, while Unity's Rigidbody has a default angular drag
            // of 0.05.
            velocity += (acceleration + new Vector3(0, -9.81f, 0)) * dt;
            angularVelocity += angularAcceleration * dt;
            acceleration = angularAcceleration = Vector3.zero;
            transform.position += velocity * dt;
            transform.rotation = (Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation).normalized;
            Vector3 p = transform.position;
            if (p.y < 0)
            {
                p.y = 0;
                transform.position = p;
                velocity.y = Math.Max(velocity.y, 0);
            }
        }
    }

    public class WheelCollider : Component
    {
        public float radius = 0.4f;
        public float motorTorque, brakeTorque, rpm;

        /// <summary>
        /// The pose is the collider's own transform here; Unity's also applies suspension travel,
        /// steering and the wheel's spin.
        /// </summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }

        // On the ground, the motor pushes the body along the wheel and the brake slows it to a stop.
        internal void Push(Rigidbody body, float dt)
        {
            Vector3 along = transform.forward;
            along.y = 0;
            along.Normalize();
            float v = Vector3.Dot(body.velocity, along);
            rpm = v / (2 * (float)Math.PI * radius) * 60;
            if (transform.position.y > radius + 0.05f)
                return;
            float brake = Math.Min(brakeTorque / radius / body.mass * dt, Math.Abs(v));
            // Only velocity along the wheel changes: there is no sideways grip, unlike Unity's
            // WheelCollider with its sideways friction.
            body.velocity += along * (motorTorque / radius / body.mass * dt - Math.Sign(v) * brake);
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Host.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector3 p = Quaternion.Inverse(orientation) * (c.transform.position - center);
                Vector3 nearest = new Vector3(Mathf.Clamp(p.x, -halfExtents.x, halfExtents.x), Mathf.Clamp(p.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(p.z, -halfExtents.z, halfExtents.z));
                return Vector3.Distance(p, nearest) <= c.radius;
            }).ToArray();
        }

        // The nearest collider that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 m = c.transform.position - origin;
                float along = Vector3.Dot(m, d), miss = (m - d * along).sqrMagnitude, r2 = c.radius * c.radius;
                if (miss > r2 || along + Math.Sqrt(r2 - miss) < 0)
                    continue;
                // An origin inside the sphere counts as a hit at distance 0 here; Unity's Raycast
                // does not report colliders that the ray starts inside.
                float enter = Math.Max(0, along - (float)Math.Sqrt(r2 - miss));
                if (enter <= maxDistance)
                {
                    maxDistance = enter;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
