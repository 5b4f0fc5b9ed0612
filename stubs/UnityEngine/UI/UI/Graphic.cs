// Stand-in for Unity UI's Graphic, MaskableGraphic, Text and Image (and the CanvasRenderer a cross-fade drives):
// they keep the state set on them; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// An unset material reads as null in this stub; Unity's Graphic.material gives the default
        /// material instead.
        /// </summary>
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                var cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        // Fades the renderer's colour (not the Graphic's color) on the simulated clock, as Unity does.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var cr = canvasRenderer;
            var from = cr.GetColor();
            if (!useAlpha) targetColor.a = from.a;
            SimTween.StopAll(t => t.tag == (object)cr);
            new SimTween(this, duration, null, r => cr.SetColor(SimTween.Lerp(from, targetColor, r)))
            {
                tag = cr,
                ignoreTimeScale = ignoreTimeScale
            };
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var c = canvasRenderer.GetColor();
            c.a = alpha;
            CrossFadeColor(c, duration, ignoreTimeScale, true);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public Color GetColor() { return m_Color; }
        public void SetColor(Color color) { m_Color = color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
    }
}
