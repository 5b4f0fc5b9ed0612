/*
 * Briefly shows a level-up banner with the new level number, fading it in and out. ShowLevelUp
 * makes all three graphics transparent, activates the panel and starts FadeInLevelUp.
 * FadeInLevelUp waits 0.3 s, tweens the graphics in over 0.2 s and hands over to FadeoutDelayed.
 * That coroutine waits DISPLAY_TIME, fades out over 0.25 s and deactivates the panel, about 4.55 s
 * after the call. Close cancels this at any point.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameLevelUpPanel : BaseUI
    {
        private const float DISPLAY_TIME = 4.0f;

        public Image bgImage;
        public Text txtLevelUp;
        public Text txtNewLevel;

        /// <summary>
        /// Alpha is zeroed before activation so the banner starts invisible and the tweens fade it
        /// in from nothing.
        /// </summary>
        public void ShowLevelUp(int level)
        {
            this.bgImage.color = new Color(this.bgImage.color.r, this.bgImage.color.g, this.bgImage.color.b, 0);
            this.txtLevelUp.color = new Color(this.txtLevelUp.color.r, this.txtLevelUp.color.g, this.txtLevelUp.color.b, 0);
            this.txtNewLevel.color = new Color(this.txtNewLevel.color.r, this.txtNewLevel.color.g, this.txtNewLevel.color.b, 0);
            this.gameObject.SetActive(true);

            string lvl = level.ToString();
            this.txtNewLevel.text = lvl;

            StartPausableCoroutine(FadeInLevelUp(lvl, DISPLAY_TIME));

        }

        [SuppressMessage("ReSharper", "Unity.NoNullPropagation")]
        private IEnumerator FadeInLevelUp(string text, float delayTime)
        {
            yield return new WaitForSeconds(0.3f);

            float fadeInTime = 0.2f;
            LeanTween.alpha(this.bgImage.rectTransform, 0.9f, fadeInTime);
            LeanTween.alpha(this.txtLevelUp.rectTransform, 1f, fadeInTime);
            LeanTween.alpha(this.txtNewLevel.rectTransform, 1f, fadeInTime);

            // Cancels coroutines running on this component, such as a fade-out still pending from
            // an earlier level-up, so it cannot hide this banner early.
            StopAllCoroutines();
            StartPausableCoroutine(this.FadeoutDelayed(delayTime));
        }

        private IEnumerator FadeoutDelayed(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            float fateOutTime = 0.25f;
            LeanTween.alpha(this.bgImage.rectTransform, 0, fateOutTime);
            LeanTween.alpha(this.txtLevelUp.rectTransform, 0, fateOutTime);
            LeanTween.alpha(this.txtNewLevel.rectTransform, 0, fateOutTime);
            yield return new WaitForSeconds(fateOutTime);

            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the banner at once. Alpha tweens already started are not stopped here.
        /// </summary>
        public void Close()
        {
            this.StopAllCoroutines();
            this.gameObject.SetActive(false);
        }

    }
}
