// Plain stand-in for the engine (UnityEngine): colliders with world bounds, trigger enter/exit, raycasts, Rigidbody and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // World bounds of a local box, turned by the transform's rotation.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(transform.TransformPoint(center), ext * 2f);
        }
        internal float MaxScale
        {
            get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal bool Usable => enabled && !m_Destroyed && gameObject.m_Live && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { float r = radius * MaxScale; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                size[direction] = Math.Max(height, radius * 2f);
                return WorldBox(center, size);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in here, whereas Unity's RaycastHit also carries the hit
        /// point, normal and distance, which this stub has no members for.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MiniMap" };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() => Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);

        // Spheres by centre and radius, the rest by their world bounds.
        static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
        {
            bool sa = a is SphereCollider, sb = b is SphereCollider;
            if (sa && sb) return (ba.center - bb.center).sqrMagnitude <= (ba.extents.x + bb.extents.x) * (ba.extents.x + bb.extents.x);
            if (sa) return (bb.ClosestPoint(ba.center) - ba.center).sqrMagnitude <= ba.extents.x * ba.extents.x;
            if (sb) return (ba.ClosestPoint(bb.center) - bb.center).sqrMagnitude <= bb.extents.x * bb.extents.x;
            // Two non-sphere colliders pass on the axis-aligned world-bounds test the caller
            // already made, so boxes and capsules, turned or not, count as overlapping here where
            // Unity would test their true shapes.
            return true;
        }

        // Sends OnTriggerEnter / OnTriggerExit to both objects (and their rigidbodies' objects) when a pair with a trigger starts or stops overlapping.
        internal static void UpdateTriggers()
        {
            Collider[] all = Colliders();
            Bounds[] bounds = Array.ConvertAll(all, c => c.bounds);
            // Sweep along x: sorted by left edge, a pair can only touch while the next left edge is within the right edge.
            int[] order = new int[all.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (i, j) => bounds[i].min.x.CompareTo(bounds[j].min.x));
            var now = new HashSet<(Collider, Collider)>();
            for (int x = 0; x < order.Length; x++)
            {
                int i = order[x];
                float right = bounds[i].max.x;
                for (int y = x + 1; y < order.Length && bounds[order[y]].min.x <= right; y++)
                {
                    int j = order[y];
                    Collider a = all[i], b = all[j];
                    // Unity sends trigger messages only when at least one of the two objects has a
                    // Rigidbody, but this stub sends them for any pair in which one collider is a
                    // trigger.
                    if ((!a.isTrigger && !b.isTrigger) || !bounds[i].Intersects(bounds[j]) || a.gameObject == b.gameObject || !Overlap(a, bounds[i], b, bounds[j])) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach (var p in now) if (!s_Touching.Contains(p)) Send(p.Item1, p.Item2, "OnTriggerEnter");
            foreach (var p in s_Touching)
                if (!now.Contains(p) && p.Item1.Usable && p.Item2.Usable) Send(p.Item1, p.Item2, "OnTriggerExit");
            s_Touching = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }
        static void SendTo(Collider self, Collider other, string message)
        {
            Messages.SendToObject(self.gameObject, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Messages.SendToObject(rb.gameObject, message, other);
        }

        internal static void Reset() => s_Touching.Clear();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest collider (boxes by their world bounds, spheres exactly) on a layer in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float t = c is SphereCollider ? HitSphere(origin, d, b.center, b.extents.x) : HitBox(origin, d, b);
                if (t >= 0f && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static float HitSphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r;
            if (q > 0f && b > 0f) return -1f;
            float disc = b * b - q;
            // An origin inside the sphere gives distance 0, and HitBox likewise gives 0 from
            // inside a box, so this stub reports a hit on a collider that contains the ray's
            // start, which Unity's Raycast does not.
            return disc < 0f ? -1f : Math.Max(0f, -b - (float)Math.Sqrt(disc));
        }

        static float HitBox(Vector3 o, Vector3 d, Bounds box)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }
    }
}
