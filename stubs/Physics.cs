// Stand-in for the Unity engine (physics): only the members that the scripts in src/ call. Plain: every
// collider is its world axis-aligned box (rotation ignored); no friction, no joints.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Centre { get { return Vector3.zero; } }
        internal virtual Vector3 Extents(Vector3 scale) { return Vector3.zero; }

        internal bool live { get { return enabled && Alive(this) && gameObject.live; } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world box, scaled by the world scale.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = Extents(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Vector3 c = transform.TransformPoint(Centre);
            min = c - half;
            max = c + half;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override Vector3 Centre { get { return center; } }

        internal override Vector3 Extents(Vector3 scale)
        {
            float r = radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
            return new Vector3(r, r, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;

        internal override Vector3 Centre { get { return center; } }
        internal override Vector3 Extents(Vector3 scale) { return Vector3.Scale(size, scale) / 2; }
    }

    /// <summary>Upright, along Y.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 center;

        internal override Vector3 Centre { get { return center; } }

        internal override Vector3 Extents(Vector3 scale)
        {
            float r = radius * Mathf.Max(scale.x, scale.z);
            return new Vector3(r, Mathf.Max(height / 2 * scale.y, r), r);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>What OnCollisionEnter receives: the other one.</summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        // Each physics step takes drag x the step's length off the velocity, angularDrag likewise
        // off the turning.
        public float drag;
        public float angularDrag = 0.05f;
        internal Vector3 force, torque, angularVelocity;

        // Forces act at the next physics step.
        public void AddForce(Vector3 force) { this.force += force; }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
        public void AddTorque(Vector3 torque) { this.torque += torque; }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

        /// <summary>Away from the point, falling to 0 at the radius; the centre of the push is taken
        /// upwardsModifier below the point, which lifts what it pushes.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            // A radius of 0 gives no push in this stub, because the falloff comes out as negative
            // infinity or NaN and fails the test below. Unity applies the full force when
            // explosionRadius is 0.
            float falloff = 1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius;
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            if (falloff > 0) AddForce(away.normalized * explosionForce * falloff);
        }

        internal void Move(float dt)
        {
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            // Torque is divided by the mass here, so the body turns as if its inertia were equal
            // on every axis. Unity divides torque by the body's inertia tensor.
            angularVelocity += torque / mass * dt;
            velocity *= Mathf.Max(0, 1 - drag * dt);
            angularVelocity *= Mathf.Max(0, 1 - angularDrag * dt);
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 1e-6f) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Skin = 0.01f;
        static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<T> Live<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.objects)
            {
                if (!go.live) continue;
                foreach (Component c in go.components)
                {
                    T t = c as T;
                    Collider col = c as Collider;
                    if (t != null && (col == null || col.enabled)) found.Add(t);
                }
            }
            return found;
        }

        /// <summary>The nearest collider along the ray; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            foreach (Collider c in Live<Collider>())
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-8f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    if (Mathf.Min(t1, t2) > near)
                    {
                        near = Mathf.Min(t1, t2);
                        axis = i;
                    }
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (axis < 0 || near > far) continue;
                hitInfo.distance = maxDistance = near;
                hitInfo.point = origin + dir * near;
                hitInfo.normal = Vector3.zero;
                hitInfo.normal[axis] = dir[axis] > 0 ? -1 : 1;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live<Collider>().FindAll(c =>
            {
                Vector3 min, max, closest = position;
                c.Bounds(out min, out max);
                for (int i = 0; i < 3; i++) closest[i] = Mathf.Clamp(position[i], min[i], max[i]);
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }

        /// <summary>How deep box a is in box b from b's nearer face along the axis where that is least,
        /// which axis, and on which side of b that face lies.</summary>
        static float Overlap(Collider a, Collider b, float skin, out int axis, out float side)
        {
            Vector3 minA, maxA, minB, maxB;
            a.Bounds(out minA, out maxA);
            b.Bounds(out minB, out maxB);
            float least = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = Mathf.Min(maxA[i] - minB[i], maxB[i] - minA[i]) + skin;
                if (o < least)
                {
                    least = o;
                    axis = i;
                }
            }
            side = minA[axis] + maxA[axis] < minB[axis] + maxB[axis] ? -1 : 1;
            return least;
        }

        /// <summary>One step of Time.fixedDeltaTime: move the bodies, push them out of static colliders,
        /// then tell both sides of each pair that begins to overlap.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody rb in Live<Rigidbody>()) rb.Move(Time.fixedDeltaTime);
            List<Collider> all = Live<Collider>();
            foreach (Collider a in all)
            {
                Rigidbody rb = a.attachedRigidbody;
                if (rb == null || a.isTrigger) continue;
                foreach (Collider b in all)
                {
                    // Only static colliders push a body out. Two bodies with rigidbodies pass
                    // through each other in this stub, though they still get OnCollisionEnter
                    // below, while Unity separates them.
                    if (b.isTrigger || b.attachedRigidbody != null) continue;
                    int axis;
                    float side, depth = Overlap(a, b, 0, out axis, out side);
                    if (depth <= 0) continue;
                    Vector3 push = Vector3.zero, v = rb.velocity;
                    push[axis] = side * depth;
                    rb.transform.position += push;
                    if (v[axis] * push[axis] < 0) v[axis] = 0;
                    rb.velocity = v;
                }
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    int axis;
                    float side;
                    if ((ra == null && rb == null) || ra == rb || a.gameObject == b.gameObject || Overlap(a, b, Skin, out axis, out side) <= 0) continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    if (contacts.Contains(pair)) continue;
                    Contact(a, b);
                    Contact(b, a);
                }
            }
            // A pair that stops overlapping is dropped silently. This stub sends no
            // OnCollisionStay, OnCollisionExit, OnTriggerStay or OnTriggerExit, all of which Unity
            // sends.
            contacts = now;
        }

        static void Contact(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (Component c in self.gameObject.components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || !Object.Alive(m) || !other.live) continue;
                if (trigger) Host.Send(m, "OnTriggerEnter", other, false);
                else Host.Send(m, "OnCollisionEnter", new Collision { collider = other }, false);
            }
        }

        internal static void Clear() { contacts.Clear(); }
    }
}
