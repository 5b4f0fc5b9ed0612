// Stand-in for PigeonCoopToolkit's trail renderers: they keep their trail data and emit flag; nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    [System.Serializable]
    public class PCTrailRendererData
    {
        public Gradient ColorOverLife = new Gradient();
    }

    public abstract class TrailRenderer_Base : MonoBehaviour
    {
        public PCTrailRendererData TrailData = new PCTrailRendererData();
        public bool Emit = true;
    }

    public class SmoothTrail : TrailRenderer_Base
    {
    }

    public class SmokeTrail : TrailRenderer_Base
    {
    }
}
