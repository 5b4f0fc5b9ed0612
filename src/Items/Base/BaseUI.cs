using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Monetization;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Items.Base
{
    /// <summary>
    /// Base of every panel and scene: helpers for texts and visibility, text fades, sfx and ads.
    /// </summary>
    public class BaseUI : CoroutineBehavior
    {
        /// <summary>
        /// Used by the FadeIn/FadeOut overloads that take no duration, in seconds.
        /// </summary>
        private const float DEFAULT_FADE_DURATION = 1f;
        /// <summary>
        /// Total length of one AnimateTexts pulse, in seconds.
        /// </summary>
        private const float ANIMATE_TEXT_DURATION = 0.6f;

        #region Set Active / Text

        protected void SetActive(GameObject obj, bool active) => UIHelper.SetActive(obj, active);

        protected void SetActive(Component obj, bool active) => UIHelper.SetActive(obj, active);

        protected void SetText(Text txt, string text) => UIHelper.SetText(txt, text);

        /// <summary>
        /// Sets the text and shows the text object only when there is something to read
        /// </summary>
        protected void SetTextAndActive(Text txt, string text)
        {
            // Empty or null text hides the object, so no blank label is left on screen.
            SetText(txt, text);
            SetActive(txt, !string.IsNullOrEmpty(text));
        }

        protected void AddButtonOnClickListener(Button button, UnityAction action)
        {
            // A null button is skipped silently, so optional buttons can be wired without checks.
            if (button != null)
            {
                button.onClick.AddListener(action);
            }
        }

        #endregion

        #region Fades

        protected void ClearAlpha(Graphic graphic)
        {
            graphic.canvasRenderer.SetAlpha(0f);
        }

        protected void FadeIn(Graphic graphic)
        {
            FadeIn(graphic, DEFAULT_FADE_DURATION);
        }

        protected void FadeIn(Graphic graphic, float duration)
        {
            // Alpha is forced to 0 first, so a fade-in always starts from transparent even if the
            // graphic is already visible.
            ClearAlpha(graphic);
            // ignoreTimeScale is false, so the fade runs on scaled time and halts while
            // Time.timeScale is 0.
            graphic.CrossFadeAlpha(1f, duration, false);
        }

        protected void FadeOut(Graphic graphic)
        {
            FadeOut(graphic, DEFAULT_FADE_DURATION);
        }

        protected void FadeOut(Graphic graphic, float duration)
        {
            // Unlike FadeIn, this starts from the current alpha without resetting it.
            graphic.CrossFadeAlpha(0f, duration, false);
        }

        /// <summary>
        /// Pulses the text's scale once, to draw the eye on a changed value
        /// </summary>
        protected IEnumerator AnimateTexts(Text txt)
        {
            if (txt == null)
            {
                yield break;
            }

            Transform textTransform = txt.transform;
            Vector3 scale = textTransform.localScale;
            float elapsed = 0f;

            while (elapsed < ANIMATE_TEXT_DURATION)
            {
                // Yielding first means the scale first changes on the next frame.
                yield return null;

                // Uses scaled time, so the pulse freezes while Time.timeScale is 0.
                elapsed += Time.deltaTime;
                // Sine over 0..π rises and falls once. At elapsed 0.3 s of 0.6 s, pulse is
                // sin(π/2) = 1 and the scale is 1.3 times the start.
                float pulse = Mathf.Sin(Mathf.Clamp01(elapsed / ANIMATE_TEXT_DURATION) * Mathf.PI);
                textTransform.localScale = scale * (1f + 0.3f * pulse);
            }

            // Restores the exact starting scale; the last frame's sine value is not guaranteed to
            // be exactly 0.
            textTransform.localScale = scale;
        }

        #endregion

        #region Sfx

        /// <summary>
        /// Plays the sfx through the scene this panel belongs to
        /// </summary>
        protected void PlaySfxFromParent(string sfxName)
        {
            // GetComponentInParent also checks this object, so a scene calling this plays through
            // itself. With no scene above it, nothing plays.
            BaseUIScene parentScene = GetComponentInParent<BaseUIScene>();
            if (parentScene != null)
            {
                parentScene.PlaySfx(sfxName);
            }
        }

        #endregion

        #region Ads

        /// <summary>
        /// Shows a rewarded video; the result always comes back through HandleRewardVideoResult (Failed when no ad is ready)
        /// </summary>
        protected void AdShowRewardedVideo(string placementId)
        {
            ShowAdPlacementContent ad = GetReadyAd(placementId);
            if (ad != null)
            {
                // Callers react by overriding HandleRewardVideoResult; the same method handles
                // both the shown and the failed paths.
                ad.Show(HandleRewardVideoResult);
            }
            else
            {
                // Runs synchronously when no ad is ready, so callers may get the result before
                // this method returns.
                HandleRewardVideoResult(ShowResult.Failed);
            }
        }

        /// <summary>
        /// Shows a non rewarded video, only on the given share of the calls (0..1) and when an ad is ready
        /// </summary>
        protected void AdShowNonRewarded(string placementId, float chance)
        {
            // The roll happens before asking for an ad, so readiness is only checked on the chosen
            // share of calls. A chance of 0 never shows, and 0.3 shows on roughly 30% of calls.
            if (UnityEngine.Random.value < chance)
            {
                ShowAdPlacementContent ad = GetReadyAd(placementId);
                if (ad != null)
                {
                    // The result is only logged; nothing depends on it.
                    ad.Show(result => LogHelper.LogDebug("Video " + placementId + " result: " + result));
                }
            }
        }

        private static ShowAdPlacementContent GetReadyAd(string placementId)
        {
            if (Monetization.IsReady(placementId))
            {
                // Content of any other type becomes null through "as", so callers treat it the
                // same as no ad being ready.
                return Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
            }
            return null;
        }

        protected virtual void HandleRewardVideoResult(ShowResult showResult)
        {
            LogHelper.LogDebug("Reward video result: " + showResult);
        }

        #endregion
    }
}
