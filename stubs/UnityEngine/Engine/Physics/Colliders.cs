// Stand-ins for Unity's SphereCollider, CapsuleCollider and BoxCollider: their shapes in local space, placed by the transform.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void GetCapsule(out Vector3 a, out Vector3 b, out float worldRadius)
        {
            a = b = transform.TransformPoint(center);
            worldRadius = radius * MaxAbs(WorldScale());
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void GetCapsule(out Vector3 a, out Vector3 b, out float worldRadius)
            => CapsuleAlong(center, direction, height, radius, out a, out b, out worldRadius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool IsBox => true;

        internal override void GetBox(out Vector3 worldCenter, out Quaternion rotation, out Vector3 halfExtents)
        {
            Vector3 s = WorldScale();
            worldCenter = transform.TransformPoint(center);
            rotation = transform.rotation;
            halfExtents = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }
    }
}
