// Stand-in for Unity's physics, plain: box raycasts, a trigger pass over overlapping boxes, and
// the 2D bodies that the prototype scene links (no 2D simulation: the host delivers collisions).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Bounds WorldBounds()
        {
            // Colliders other than boxes count as a single point at their transform here, unlike
            // Unity, where every collider shape has real bounds.
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }
    }

    // A body only marks where raycast hits report their transform, as Unity's does.
    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get
            {
                var body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        static bool Live(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Tests each box in its own space, so rotated and scaled boxes are hit exactly.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (var c in Engine.colliders.ToArray())
            {
                // Only box colliders are hit here, unlike Unity, whose raycasts hit every collider
                // shape.
                var box = c as BoxCollider;
                if (box == null || !Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var t = c.transform;
                var scale = t.lossyScale;
                if (scale.x == 0 || scale.y == 0 || scale.z == 0) continue;
                var o = t.InverseTransformPoint(origin) - box.center;
                var d = t.InverseTransformPoint(origin + direction) - box.center - o;
                // Because near starts at 0, a ray that begins inside a box reports a hit at
                // distance 0, unlike Unity, whose raycasts do not detect a collider that contains
                // their origin.
                float near = 0, far = best;
                bool inside = true;
                for (int axis = 0; axis < 3 && inside; axis++)
                {
                    float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                    float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float half = (axis == 0 ? box.size.x : axis == 1 ? box.size.y : box.size.z) / 2;
                    if (Mathf.Abs(da) < 1e-9f)
                    {
                        inside = Mathf.Abs(oa) <= half;
                        continue;
                    }
                    float t1 = (-half - oa) / da, t2 = (half - oa) / da;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                    inside = near <= far;
                }
                if (!inside || near > best) continue;
                best = near;
                hit = true;
                hitInfo = new RaycastHit { point = origin + direction * near, distance = near, collider = c };
            }
            return hit;
        }

        // After the frame's Updates: Enter once, Stay while overlapping, Exit after, on both objects.
        internal static void TriggerPass()
        {
            var live = Engine.colliders.FindAll(Live);
            var bounds = live.ConvertAll(c => c.WorldBounds());
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Pairs come from axis-aligned world bounds, and neither collider needs a
                    // Rigidbody, unlike Unity, which sends trigger messages only when at least one
                    // of the two has one.
                    if ((live[i].isTrigger || live[j].isTrigger) && bounds[i].Intersects(bounds[j])) now.Add((live[i], live[j]));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                touching[pair] = true;
                Send(pair.Item1, pair.Item2, message);
            }
            foreach (var pair in new List<(Collider, Collider)>(touching.Keys))
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                if (!pair.Item1.destroyed && !pair.Item2.destroyed) Send(pair.Item1, pair.Item2, "OnTriggerExit");
            }
        }

        static void Send(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody { get { return gameObject.rigidbody2D; } }

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }
}
