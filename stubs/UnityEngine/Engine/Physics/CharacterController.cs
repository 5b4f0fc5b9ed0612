// Stand-in for Unity's CharacterController: an upright capsule; Move shifts the transform by the motion (no sliding
// against other colliders) and the character always counts as grounded.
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
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }

        internal override void GetCapsule(out Vector3 a, out Vector3 b, out float worldRadius)
            => CapsuleAlong(center, 1, height, radius, out a, out b, out worldRadius);
    }
}
