// Stand-in for Unity's Collider: a simple world-space shape (a capsule, a sphere when its ends meet, or an oriented box)
// that the stand-in Physics queries and steps; no meshes.
namespace UnityEngine
{
    public class Collider : Component
    {
        private static int nextId;
        internal readonly int physicsId = ++nextId;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public Bounds bounds
        {
            get
            {
                GetWorldAabb(out Vector3 min, out Vector3 max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // A plain Collider is a sphere of radius 0.5 at its transform.
        internal virtual bool IsBox => false;

        internal virtual void GetCapsule(out Vector3 a, out Vector3 b, out float radius)
        {
            a = b = transform.position;
            radius = 0.5f * MaxAbs(WorldScale());
        }

        internal virtual void GetBox(out Vector3 center, out Quaternion rotation, out Vector3 halfExtents)
        {
            center = transform.position;
            rotation = transform.rotation;
            halfExtents = Vector3.zero;
        }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        // Signed distance from a world point to the surface (negative inside).
        internal float Distance(Vector3 p)
        {
            if (IsBox)
            {
                GetBox(out Vector3 c, out Quaternion r, out Vector3 h);
                Vector3 q = Quaternion.Inverse(r) * (p - c);
                q = new Vector3(Mathf.Abs(q.x) - h.x, Mathf.Abs(q.y) - h.y, Mathf.Abs(q.z) - h.z);
                Vector3 outside = new Vector3(Mathf.Max(q.x, 0f), Mathf.Max(q.y, 0f), Mathf.Max(q.z, 0f));
                return outside.magnitude + Mathf.Min(Mathf.Max(q.x, Mathf.Max(q.y, q.z)), 0f);
            }
            GetCapsule(out Vector3 a, out Vector3 b, out float radius);
            return (p - ClosestOnSegment(a, b, p)).magnitude - radius;
        }

        // Smallest signed distance from the segment a-b to this shape: convex along the segment, so a ternary search finds it.
        internal float SegmentDistance(Vector3 a, Vector3 b)
        {
            if (a == b) return Distance(a);
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 40; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (Distance(Vector3.Lerp(a, b, m1)) < Distance(Vector3.Lerp(a, b, m2))) hi = m2; else lo = m1;
            }
            return Distance(Vector3.Lerp(a, b, (lo + hi) * 0.5f));
        }

        internal static bool Overlap(Collider x, Collider y)
        {
            if (!x.IsBox)
            {
                x.GetCapsule(out Vector3 a, out Vector3 b, out float r);
                return y.SegmentDistance(a, b) <= r;
            }
            if (!y.IsBox)
            {
                y.GetCapsule(out Vector3 a, out Vector3 b, out float r);
                return x.SegmentDistance(a, b) <= r;
            }
            return BoxesOverlap(x, y);
        }

        // Separating-axis test of two oriented boxes.
        private static bool BoxesOverlap(Collider x, Collider y)
        {
            x.GetBox(out Vector3 c1, out Quaternion r1, out Vector3 h1);
            y.GetBox(out Vector3 c2, out Quaternion r2, out Vector3 h2);
            Vector3[] ax = { r1 * Vector3.right, r1 * Vector3.up, r1 * Vector3.forward };
            Vector3[] bx = { r2 * Vector3.right, r2 * Vector3.up, r2 * Vector3.forward };
            float[] ha = { h1.x, h1.y, h1.z }, hb = { h2.x, h2.y, h2.z };
            var axes = new System.Collections.Generic.List<Vector3>(ax);
            axes.AddRange(bx);
            foreach (var a in ax)
                foreach (var b in bx)
                    axes.Add(Vector3.Cross(a, b));
            Vector3 d = c2 - c1;
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f) continue;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Mathf.Abs(Vector3.Dot(ax[i], axis)) * ha[i];
                    rb += Mathf.Abs(Vector3.Dot(bx[i], axis)) * hb[i];
                }
                if (Mathf.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }

        // Sphere tracing along the ray; like Unity, a ray starting inside the shape does not hit it.
        internal bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            float t = 0f;
            if (Distance(origin) <= 0f) return false;
            // Sphere tracing stops after 256 steps, so a ray passing close along a surface can
            // report no hit where Unity's exact test would find one.
            for (int i = 0; i < 256 && t <= maxDistance; i++)
            {
                Vector3 p = origin + direction * t;
                float d = Distance(p);
                if (d < 1e-4f)
                {
                    const float e = 1e-3f;
                    Vector3 n = new Vector3(
                        Distance(p + new Vector3(e, 0, 0)) - Distance(p - new Vector3(e, 0, 0)),
                        Distance(p + new Vector3(0, e, 0)) - Distance(p - new Vector3(0, e, 0)),
                        Distance(p + new Vector3(0, 0, e)) - Distance(p - new Vector3(0, 0, e)));
                    // The normal is estimated from distance differences, so near a box edge or
                    // corner it blends the neighbouring faces' normals, where Unity reports a
                    // single face's normal.
                    hit = new RaycastHit { point = p, normal = n.normalized, distance = t, collider = this };
                    return true;
                }
                t += d;
            }
            return false;
        }

        internal void GetWorldAabb(out Vector3 min, out Vector3 max)
        {
            if (IsBox)
            {
                GetBox(out Vector3 c, out Quaternion r, out Vector3 h);
                Vector3 x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
                Vector3 e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
                    Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                min = c - e;
                max = c + e;
                return;
            }
            GetCapsule(out Vector3 a, out Vector3 b, out float radius);
            Vector3 rr = new Vector3(radius, radius, radius);
            min = Vector3.Min(a, b) - rr;
            max = Vector3.Max(a, b) + rr;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
        }

        // The scale of the transform in the world (product of the local scales up the hierarchy).
        internal Vector3 WorldScale()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
            {
                Vector3 l = t.localScale;
                s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
            return s;
        }

        internal static float MaxAbs(Vector3 v) => Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z)));

        // A capsule along a local axis (0 = x, 1 = y, 2 = z) around a local center, in world space.
        internal void CapsuleAlong(Vector3 center, int direction, float height, float radius, out Vector3 a, out Vector3 b, out float worldRadius)
        {
            Vector3 s = WorldScale();
            float axisScale = direction == 0 ? Mathf.Abs(s.x) : direction == 2 ? Mathf.Abs(s.z) : Mathf.Abs(s.y);
            float sideScale = direction == 0 ? Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))
                : direction == 2 ? Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) : Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            worldRadius = radius * sideScale;
            float half = Mathf.Max(height * axisScale * 0.5f - worldRadius, 0f);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            Vector3 c = transform.TransformPoint(center);
            Vector3 w = transform.rotation * axis * half;
            a = c - w;
            b = c + w;
        }
    }
}
