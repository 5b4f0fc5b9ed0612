// Stand-in for Unity's Canvas (UnityEngine namespace): nothing is laid out or drawn; it keeps the values set on it.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; }

        public static void ForceUpdateCanvases() { }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay
    }
}
