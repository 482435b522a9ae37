// Stand-in for the Unity engine, not the engine: box colliders as axis-aligned bounds, ray and line
// casts, rigidbodies that move where they are put, and the trigger and contact messages of a physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode { Continuous }
    public enum RigidbodyInterpolation { Interpolate }
    public enum ForceMode { Acceleration }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world box around the transform's scale, turned by its rotation.</summary>
        public Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 s = transform.localScale;
                return new Bounds(transform.position, Abs(r * new Vector3(s.x, 0, 0)) + Abs(r * new Vector3(0, s.y, 0)) + Abs(r * new Vector3(0, 0, s.z)));
            }
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Gravity is never applied here, and useGravity starts false, whereas Unity's starts true.
        /// </summary>
        public bool useGravity, freezeRotation;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        internal Vector3 angularAcceleration;
        internal readonly HashSet<Collider> triggers = new HashSet<Collider>();

        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// Moves the body at once; Unity moves a body given MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 target) => position = target;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularAcceleration += transform.rotation * torque;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled, solid collider that the ray enters; one holding its origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            // Triggers are skipped here, while Unity's queries hit triggers by default.
            foreach (var c in Host.All<Collider>().Where(c => c.enabled && !c.isTrigger))
            {
                if (Enters(c.bounds, ray, out float distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit = new RaycastHit { collider = c, point = ray.GetPoint(distance) };
                }
            }
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) =>
            Raycast(new Ray(start, end - start), out hit, (end - start).magnitude);

        static bool Enters(Bounds b, Ray ray, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                inside &= o >= lo && o <= hi;
                if (d == 0)
                {
                    if (o < lo || o > hi) far = -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }

        /// <summary>
        /// Spins rigidbodies by their torque, then sends OnTriggerEnter/OnTriggerExit when a rigidbody's
        /// collider starts or stops overlapping a trigger, and OnCollisionStay while it overlaps a solid one,
        /// its contact normal pointing from the other collider toward the rigidbody.
        /// </summary>
        internal static void Step()
        {
            var colliders = Host.All<Collider>().ToList();
            foreach (var rb in Host.All<Rigidbody>().ToList())
            {
                // Angular velocity is updated but never turns the transform here; Unity's bodies
                // rotate by it and damp it by their angular drag.
                Vector3 spin = rb.angularVelocity + rb.angularAcceleration * Time.fixedDeltaTime;
                rb.angularVelocity = spin.magnitude > rb.maxAngularVelocity ? spin.normalized * rb.maxAngularVelocity : spin;
                rb.angularAcceleration = Vector3.zero;

                var own = rb.GetComponent<Collider>();
                if (own == null) continue;
                foreach (var other in colliders.Where(c => c.gameObject != rb.gameObject))
                {
                    Vector3 normal = Vector3.zero;
                    bool touching = own.enabled && other.enabled && Overlap(own.bounds, other.bounds, out normal);
                    if (other.isTrigger && touching != rb.triggers.Contains(other))
                    {
                        string message = touching ? "OnTriggerEnter" : "OnTriggerExit";
                        if (touching) rb.triggers.Add(other); else rb.triggers.Remove(other);
                        Host.Send(other.gameObject, message, own);
                        Host.Send(rb.gameObject, message, other);
                    }
                    else if (!other.isTrigger && touching)
                    {
                        // Bodies are not pushed apart here, and only the rigidbody's object gets
                        // OnCollisionStay, with no OnCollisionEnter or OnCollisionExit. Unity
                        // sends these messages to both sides.
                        Host.Send(rb.gameObject, "OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { normal = normal } } });
                    }
                }
            }
        }

        static bool Overlap(Bounds a, Bounds b, out Vector3 normal)
        {
            normal = Vector3.zero;
            float least = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float depth = Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]);
                if (depth <= 0) return false;
                if (depth < least)
                {
                    least = depth;
                    float side = Math.Sign(a.center[i] - b.center[i]);
                    normal = new Vector3(i == 0 ? side : 0, i == 1 ? side : 0, i == 2 ? side : 0);
                }
            }
            return true;
        }
    }
}
