// Stand-in for Unity's physics, plain: Rigidbody integrated each fixed step (forces, impulses,
// gravity, drag), no collision response; SphereCollider and BoxCollider in their transform's
// space; after each fixed step OnTriggerEnter (first overlap) and OnTriggerStay (while
// overlapping) go to the scripts on both objects when one has a Rigidbody and one is a trigger;
// Physics.OverlapSphere and Physics.RaycastAll test the two shapes exactly.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        internal Vector3 pendingVelocityChange;
        internal Vector3 pendingAcceleration;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / mass;
                    break;
                default:
                    pendingVelocityChange += force;
                    break;
            }
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force, ForceMode.Force);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            AddForce(transform.rotation * force, mode);
        }

        // A force from the explosion's centre through the body, fading to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = transform.position - from;
            float distance = dir.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 0f ? dir / distance : Vector3.up;
            AddForce(direction * (explosionForce * falloff), mode);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                pendingVelocityChange = Vector3.zero;
                pendingAcceleration = Vector3.zero;
                return;
            }
            velocity += pendingVelocityChange + pendingAcceleration * dt;
            pendingVelocityChange = Vector3.zero;
            pendingAcceleration = Vector3.zero;
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual bool Raycast(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - r * r;
            distance = 0f;
            if (c <= 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(disc);
            return distance >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            }
        }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Quaternion rot = transform.rotation;
            Vector3 local = Quaternion.Inverse(rot) * (p - WorldCenter);
            Vector3 h = HalfExtents;
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return WorldCenter + rot * local;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - WorldCenter);
            Vector3 d = inv * ray.direction;
            Vector3 h = HalfExtents;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float ha = axis == 0 ? h.x : axis == 1 ? h.y : h.z;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < -ha || oa > ha)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-ha - oa) / da;
                float t2 = (ha - oa) / da;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMin < 0f)
            {
                return false;
            }
            distance = tMin;
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
        }

        internal static void Forget(List<GameObject> removed)
        {
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed || removed.Contains(p.Item1.gameObject) || removed.Contains(p.Item2.gameObject));
        }

        private static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled && !col.destroyed)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    Rigidbody rb = go.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.Integrate(dt);
                    }
                }
            }
            List<Collider> colliders = LiveColliders();
            var bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders)
            {
                bodies[c] = c.attachedRigidbody;
            }
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody ra = bodies[a];
                    Rigidbody rb = bodies[b];
                    if ((ra == null && rb == null) || (!a.isTrigger && !b.isTrigger) || (ra != null && ReferenceEquals(ra, rb)))
                    {
                        continue;
                    }
                    if (Overlap(a, b))
                    {
                        now.Add((a, b));
                        events.Add((a, b, !touching.Contains((a, b))));
                    }
                }
            }
            // Pairs that stopped overlapping are dropped without a message, unlike Unity, which
            // sends OnTriggerExit for them.
            touching = now;
            foreach ((Collider a, Collider b, bool enter) in events)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
                Deliver(a, b, bodies[a], message);
                Deliver(b, a, bodies[b], message);
            }
        }

        private static void Deliver(Collider self, Collider other, Rigidbody body, string message)
        {
            if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy)
            {
                return;
            }
            SendTo(self.gameObject, other, message);
            if (body != null && body.gameObject != self.gameObject)
            {
                SendTo(body.gameObject, other, message);
            }
        }

        private static void SendTo(GameObject go, Collider other, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    EngineHost.SendMessage(mb, message, other);
                }
            }
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa)
            {
                if (b is SphereCollider sb)
                {
                    float r = sa.WorldRadius + sb.WorldRadius;
                    return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r;
                }
                if (b is BoxCollider bb)
                {
                    return SphereBox(sa.WorldCenter, sa.WorldRadius, bb);
                }
            }
            else if (a is BoxCollider ba)
            {
                if (b is SphereCollider sb)
                {
                    return SphereBox(sb.WorldCenter, sb.WorldRadius, ba);
                }
                if (b is BoxCollider bb)
                {
                    return BoxBox(ba, bb);
                }
            }
            return false;
        }

        private static bool SphereBox(Vector3 center, float radius, BoxCollider box)
        {
            return (box.ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }

        // Separating-axis test of two oriented boxes.
        private static bool BoxBox(BoxCollider a, BoxCollider b)
        {
            Quaternion qa = a.transform.rotation;
            Quaternion qb = b.transform.rotation;
            Vector3[] axesA = { qa * Vector3.right, qa * Vector3.up, qa * Vector3.forward };
            Vector3[] axesB = { qb * Vector3.right, qb * Vector3.up, qb * Vector3.forward };
            Vector3 ha = a.HalfExtents;
            Vector3 hb = b.HalfExtents;
            Vector3 d = b.WorldCenter - a.WorldCenter;
            var axes = new List<Vector3>(axesA);
            axes.AddRange(axesB);
            foreach (Vector3 x in axesA)
            {
                foreach (Vector3 y in axesB)
                {
                    Vector3 c = Vector3.Cross(x, y);
                    if (c.sqrMagnitude > 1e-8f)
                    {
                        axes.Add(c.normalized);
                    }
                }
            }
            foreach (Vector3 axis in axes)
            {
                float ra = ha.x * Mathf.Abs(Vector3.Dot(axesA[0], axis)) + ha.y * Mathf.Abs(Vector3.Dot(axesA[1], axis)) + ha.z * Mathf.Abs(Vector3.Dot(axesA[2], axis));
                float rb = hb.x * Mathf.Abs(Vector3.Dot(axesB[0], axis)) + hb.y * Mathf.Abs(Vector3.Dot(axesB[1], axis)) + hb.z * Mathf.Abs(Vector3.Dot(axesB[2], axis));
                if (Mathf.Abs(Vector3.Dot(d, axis)) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                bool hit = c is SphereCollider s
                    ? (s.WorldCenter - position).sqrMagnitude <= (s.WorldRadius + radius) * (s.WorldRadius + radius)
                    : c is BoxCollider b && SphereBox(position, radius, b);
                if (hit)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var result = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if (c.Raycast(ray, out float distance) && distance <= maxDistance)
                {
                    // The normal is always the reversed ray direction in this stub, unlike Unity,
                    // which reports the surface normal at the hit point.
                    result.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance), normal = -ray.direction });
                }
            }
            return result.ToArray();
        }
    }
}
