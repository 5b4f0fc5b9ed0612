// Stand-in for Unity's Canvas (UnityEngine namespace): nothing is laid out or drawn; it keeps its scale factor.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }

        public static void ForceUpdateCanvases() { }
    }
}
