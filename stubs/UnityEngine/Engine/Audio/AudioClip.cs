// Stand-in for Unity's AudioClip: a placeholder clip lasts 1 second unless another length is set; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
