using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Engine.UI
{
    public static class FaderHelper
    {
        /// <summary>
        /// Creates a full screen black fader under the parent (at the root when none): after FadeIn it darkens the screen,
        /// raises FadeInCompleted, clears again, raises FadeOutCompleted and deactivates itself
        /// </summary>
        public static SceneFader GetSimpleFader(GameObject parent)
        {
            // The fader is a plain GameObject; it is parented here, or gets its own canvas below
            // when there is no parent.
            GameObject faderObj = new GameObject("SimpleFader");
            if (parent != null)
            {
                // Passing false keeps the new object's local values instead of preserving a world
                // position under the parent.
                faderObj.transform.SetParent(parent.transform, false);
            }
            else
            {
                // With no parent it needs its own overlay canvas; short.MaxValue is the highest
                // sorting order, so it draws above other canvases.
                Canvas canvas = faderObj.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvas.sortingOrder = short.MaxValue;
            }

            Image fadeImage = faderObj.AddComponent<Image>();
            // Starts transparent so nothing shows until a fade runs.
            fadeImage.color = Color.clear;
            RectTransform rect = fadeImage.rectTransform;
            // Stretch anchors with zero offsets make the image fill the whole parent rect.
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;

            SceneFader fader = faderObj.AddComponent<SceneFader>();
            fader.fadeObject = fadeImage;
            return fader;
        }
    }
}
