// Stand-in for Unity's Camera: nothing is drawn; it keeps its settings and projects world points to the screen with
// plain perspective maths. Camera.main is the first enabled camera tagged MainCamera, else any enabled camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.isActiveAndEnabled) continue;
                    if (cam.gameObject.CompareTag("MainCamera")) return cam;
                    if (any == null) any = cam;
                }
                return any;
            }
        }

        // Screen pixels (origin bottom-left); z is the depth in front of the camera in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - t.position);
            float width = Screen.width, height = Screen.height;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            float x = local.x / (z * tan * (width / height));
            float y = local.y / (z * tan);
            return new Vector3((x + 1f) * 0.5f * width, (y + 1f) * 0.5f * height, local.z);
        }
    }
}
