// Stand-in for the Unity engine's (4.x) physics, plainly: box colliders, rigid bodies moved by
// their forces, gravity and velocity, push-out from static colliders and OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>
        /// Only the position flags act, and only on velocity; rotation is not simulated, so
        /// FreezeRotation changes nothing, unlike Unity.
        /// </summary>
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 f)
        {
            force += f;
        }

        /// <summary>
        /// A force away from the point, falling off to nothing at the radius; from the body's own
        /// position it pushes straight up.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance >= explosionRadius)
            {
                return;
            }
            Vector3 dir = distance < 1e-4f ? Vector3.up : away / distance;
            force += dir * (explosionForce * (1 - distance / explosionRadius));
        }

        internal bool IsDynamic
        {
            get { return !isKinematic && !destroyed && gameObject.IsLive; }
        }
    }

    /// <summary>
    /// A box around the object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            // The box stays axis-aligned and does not turn with the object's rotation, unlike the
            // bounds of Unity's box collider.
            get { return new Bounds(transform.position, size); }
        }

        internal bool IsLive
        {
            get { return enabled && !destroyed && gameObject.IsLive; }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Touch = 0.02f;
        const float Friction = 0.6f;
        internal static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> LiveColliders()
        {
            var found = new List<Collider>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                Collider c = go.collider;
                if (c != null && c.IsLive)
                {
                    found.Add(c);
                }
            }
            return found;
        }

        internal static void Simulate(float dt)
        {
            List<Collider> colliders = LiveColliders();
            foreach (GameObject go in Host.objects.ToArray())
            {
                Rigidbody body = go.rigidbody;
                if (body == null || !body.IsDynamic)
                {
                    if (body != null)
                    {
                        body.force = Vector3.zero;
                    }
                    continue;
                }
                Vector3 v = body.velocity + gravity * dt;
                v += body.force / body.mass * dt;
                body.force = Vector3.zero;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                go.transform.position += v * dt;
                Collider own = go.collider;
                if (own != null && own.IsLive)
                {
                    foreach (Collider other in colliders)
                    {
                        Rigidbody otherBody = other.gameObject.rigidbody;
                        // Only colliders without a body or with a kinematic one push a body out,
                        // so two dynamic bodies pass through each other, where Unity keeps them
                        // apart.
                        if (other != own && (otherBody == null || otherBody.isKinematic))
                        {
                            PushOut(own, other, ref v);
                        }
                    }
                }
                body.velocity = v;
            }

            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair counts when either side has any Rigidbody, kinematic ones included,
                    // and even within the touch margin without overlapping, whereas Unity sends no
                    // collision message unless at least one side is a non-kinematic body.
                    if ((a.rigidbody != null || b.rigidbody != null) && Overlap(a.bounds, b.bounds, Touch))
                    {
                        var pair = new KeyValuePair<Collider, Collider>(a, b);
                        now.Add(pair);
                        if (!contacts.Contains(pair))
                        {
                            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                            b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x + margin && bmin.x < amax.x + margin &&
                amin.y < bmax.y + margin && bmin.y < amax.y + margin &&
                amin.z < bmax.z + margin && bmin.z < amax.z + margin;
        }

        // Moves the body out along the axis of least overlap and takes away its speed into the other.
        static void PushOut(Collider own, Collider other, ref Vector3 v)
        {
            Bounds a = own.bounds, b = other.bounds;
            if (!Overlap(a, b, 0))
            {
                return;
            }
            float[] push =
            {
                b.max.x - a.min.x, b.min.x - a.max.x,
                b.max.y - a.min.y, b.min.y - a.max.y,
                b.max.z - a.min.z, b.min.z - a.max.z
            };
            int best = 0;
            for (int i = 1; i < 6; i++)
            {
                if (Math.Abs(push[i]) < Math.Abs(push[best]))
                {
                    best = i;
                }
            }
            Vector3 move = Vector3.zero;
            if (best < 2)
            {
                move.x = push[best];
                if (v.x * move.x < 0) v.x = 0;
            }
            else if (best < 4)
            {
                move.y = push[best];
                if (v.y * move.y < 0) v.y = 0;
                if (move.y > 0)
                {
                    // Friction with what it rests on slows its sliding.
                    Vector3 slide = new Vector3(v.x, 0, v.z);
                    float speed = slide.magnitude;
                    float loss = Math.Min(speed, Friction * -gravity.y * Time.deltaTime);
                    v -= speed > 0 ? slide / speed * loss : Vector3.zero;
                }
            }
            else
            {
                move.z = push[best];
                if (v.z * move.z < 0) v.z = 0;
            }
            own.transform.position += move;
        }

        /// <summary>
        /// True when the ray hits a collider within the distance; a collider holding the origin is
        /// not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin))
                {
                    continue;
                }
                float near = 0, far = distance;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    return true;
                }
            }
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return LiveColliders().FindAll(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
        }
    }
}
