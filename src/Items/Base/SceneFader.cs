/*
 * Plays a fade through a UI graphic, using LeanTween for the tweens. FadeIn takes the graphic from
 * clear to black and fires FadeInCompleted. It then takes the graphic back to clear, fires
 * FadeOutCompleted and deactivates the fader's own GameObject. fadeObject must be assigned before
 * FadeIn is called.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Base
{
    public class SceneFader : MonoBehaviour
    {
        public delegate void FadeCompletedDelegate();

        public FadeCompletedDelegate FadeInCompleted;
        public FadeCompletedDelegate FadeOutCompleted;

        private float fadeInDuration;
        private float fadeOutDuration;

        public UnityEngine.UI.Graphic fadeObject;

        /// <summary>
        /// speed is used as the fade-to-black duration in seconds, and waitTime as the fade-back
        /// duration. With the defaults the whole cycle takes about two seconds.
        /// </summary>
        public void FadeIn(float speed = 1f, float waitTime = 1f)
        {
            this.fadeInDuration = speed;
            this.fadeOutDuration = waitTime;

            this.fadeObject.color = Color.clear;
            var tween = LeanTween.color(fadeObject.rectTransform, Color.black, fadeInDuration);
            tween.setOnComplete(FadeCompleted1);
        }

        private void FadeOut()
        {
            var tween = LeanTween.color(fadeObject.rectTransform, Color.clear, fadeOutDuration);
            tween.setOnComplete(FadeCompleted2);
        }

        private void FadeCompleted1()
        {
            if (FadeInCompleted != null)
            {
                FadeInCompleted();
            }

            FadeOut();
        }

        private void FadeCompleted2()
        {
            if (FadeOutCompleted != null)
            {
                FadeOutCompleted();
            }

            // Deactivation ends the cycle, and it happens after both listeners have run.
            this.gameObject.SetActive(false);
        }
    }

}
