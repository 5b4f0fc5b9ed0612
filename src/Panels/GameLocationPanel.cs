/*
 * Shows a banner with a localized title and a location name, then fades it out after a delay. Both
 * public methods call ShowLocation, which differs only in the hold time: ENTER_DISPLAY_TIME or
 * ENTERING_DISPLAY_TIME. ShowLocation zeroes all four graphics' alpha, tweens them in over 0.4 s
 * and starts FadeoutDelayed. FadeoutDelayed fades them out over 0.8 s and then deactivates the
 * panel.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Engine.Language;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameLocationPanel : BaseUI
    {
        /// <summary>
        /// Hold times in seconds before the fade-out begins, so the panel is hidden 3.8 s or 2.8 s
        /// after the call.
        /// </summary>
        private const float ENTER_DISPLAY_TIME = 3.0f;
        private const float ENTERING_DISPLAY_TIME = 2.0f;

        public Image bgImage;
        public Image bgContent;
        public Text txtLocationTitle;
        public Text txtLocationName;

        public void ShowLocationOnEntering(string locationId, string locationName)
        {
            ShowLocation(locationId, locationName, ENTERING_DISPLAY_TIME);
        }

        public void ShowLocationOnEnter(string locationId, string locationName)
        {
            ShowLocation(locationId, locationName, ENTER_DISPLAY_TIME);
        }

        
        /// <summary>
        /// Backgrounds fade to 0.8 alpha and the texts to full opacity. The title comes from the
        /// "gameLocationEnter" resource string.
        /// </summary>
        private void ShowLocation(string locationId, string locationName, float delayTime)
        {
            this.bgImage.color = new Color(this.bgImage.color.r, this.bgImage.color.g, this.bgImage.color.b, 0);
            this.bgContent.color = new Color(this.bgContent.color.r, this.bgContent.color.g, this.bgContent.color.b, 0);
            this.txtLocationTitle.color = new Color(this.txtLocationTitle.color.r, this.txtLocationTitle.color.g, this.txtLocationTitle.color.b, 0);
            this.txtLocationName.color = new Color(this.txtLocationName.color.r, this.txtLocationName.color.g, this.txtLocationName.color.b, 0);
            
            float fadeInTime = 0.4f;
            LeanTween.alpha(this.bgImage.rectTransform, 0.8f, fadeInTime);
            LeanTween.alpha(this.bgContent.rectTransform, 0.8f, fadeInTime);
            LeanTween.alpha(this.txtLocationTitle.rectTransform, 1f, fadeInTime);
            LeanTween.alpha(this.txtLocationName.rectTransform, 1f, fadeInTime);

            this.txtLocationTitle.text = XRes.GetString("gameLocationEnter");
            this.txtLocationName.text = locationName;
            this.gameObject.SetActive(true);
            // Cancels the pending fade-out of a previous call, so a second location shown soon
            // after keeps its full hold time. This uses a plain coroutine, not
            // StartPausableCoroutine as the level-up panel does.
            this.StopAllCoroutines();
            StartCoroutine(this.FadeoutDelayed(delayTime));
        }

        [SuppressMessage("ReSharper", "Unity.NoNullPropagation")]
        private IEnumerator FadeoutDelayed(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            float fadeOutTime = 0.8f;
            LeanTween.alpha(this.bgImage.rectTransform, 0, fadeOutTime);
            LeanTween.alpha(this.bgContent.rectTransform, 0, fadeOutTime);
            LeanTween.alpha(this.txtLocationName.rectTransform, 0, fadeOutTime);
            LeanTween.alpha(this.txtLocationTitle.rectTransform, 0, fadeOutTime);
            yield return new WaitForSeconds(fadeOutTime);

            this.gameObject.SetActive(false);
        }
    }
}
