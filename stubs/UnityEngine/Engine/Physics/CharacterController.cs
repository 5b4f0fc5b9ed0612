// Stand-in for Unity's CharacterController: an upright capsule; Move shifts the transform by the motion, stopping short
// of the first non-trigger collider in its path (no sliding along it), and the character always counts as grounded.
namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float stepOffset { get; set; } = 0.3f;
        public float slopeLimit { get; set; } = 45f;
        public bool isGrounded => true;
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion * FreePart(motion);
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }

        // The part (0 to 1) of the motion the capsule makes before it would touch a non-trigger collider it is not
        // touching yet (not its own): in steps of under its radius, then halving the step that touches.
        private float FreePart(Vector3 motion)
        {
            GetCapsule(out Vector3 a, out Vector3 b, out float r);
            float length = motion.magnitude;
            if (length < 1e-6f) return 1f;
            int steps = (int)System.Math.Ceiling(length / Mathf.Max(r * 0.5f, 0.01f));
            float free = 1f;
            foreach (var c in Physics.Live(Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                bool Touches(float t) => c.SegmentDistance(a + motion * t, b + motion * t) <= r;
                if (c.transform.IsChildOf(transform) || Touches(0f)) continue;
                float lo = 0f, hi = -1f;
                for (int i = 1; i <= steps && hi < 0f; i++)
                {
                    float t = (float)i / steps;
                    if (Touches(t)) hi = t; else lo = t;
                }
                if (hi < 0f) continue;
                for (int i = 0; i < 20; i++)
                {
                    float m = (lo + hi) * 0.5f;
                    if (Touches(m)) hi = m; else lo = m;
                }
                free = Mathf.Min(free, lo);
            }
            return free;
        }

        internal override void GetCapsule(out Vector3 a, out Vector3 b, out float worldRadius)
            => CapsuleAlong(center, 1, height, radius, out a, out b, out worldRadius);
    }
}
