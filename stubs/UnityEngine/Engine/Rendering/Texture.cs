// Stand-ins for Unity's Texture and Sprite: named placeholders (missing art); no pixels.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }
}
