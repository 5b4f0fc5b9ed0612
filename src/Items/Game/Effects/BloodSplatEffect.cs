/*
 * Shows a blood splat that fades in, stays, fades out and then returns to the pool. Initialize
 * tints the material and tweens alpha from 0 to 0.4 over 0.2 seconds. DisplayBlood waits 5
 * seconds, starts a 0.5-second fade back to 0 and hands off to HideBlood. HideBlood releases the
 * object 0.6 seconds later, about 5.6 seconds after Initialize in total.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Game.Effects
{
    public class BloodSplatEffect : CoroutineBehavior
    {
        private const float SHOW_TIME = 0.2f;
        private const float DISPLAY_TIME = 5f;
        private const float HIDE_TIME = 0.5f;
        /// <summary>
        /// Peak alpha of the splat: the fade-in ends here and the fade-out starts here.
        /// </summary>
        private const float ALPHA_TARGET = 0.4f;

        private Material material;

        private void Awake()
        {
            CheckMaterials();
        }

        private void CheckMaterials()
        {
            if (material == null)
            {
                // Only the first child renderer's material is used.
                material = GetComponentInChildren<Renderer>().material;
            }
        }

        public void Initialize(Color c)
        {
            try
            {
                CheckMaterials();
 
                SetBloodColor(c);

                // fade in blood
                LeanTween.value(gameObject, UpdateAlpha, 0, ALPHA_TARGET, SHOW_TIME);

                StartPausableCoroutine(DisplayBlood());
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error blood splat: " + e);
            }
        }

        private void SetBloodColor(Color c)
        {
            if (material != null)
            {
                var tc = material.GetColor("_TintColor");
                tc.r = c.r;
                tc.g = c.g;
                tc.b = c.b;
                // Alpha is left untouched here because the tweens drive it through UpdateAlpha.
                material.SetColor("_TintColor", tc);
            }
        }

        private IEnumerator DisplayBlood()
        {
            yield return new WaitForSeconds(DISPLAY_TIME);
            LeanTween.value(gameObject, UpdateAlpha, ALPHA_TARGET, 0, HIDE_TIME);

            StartPausableCoroutine(HideBlood());
        }

        private IEnumerator HideBlood()
        {
            // Waits past the 0.5-second fade-out, so that tween has ended before the object is
            // released.
            yield return new WaitForSeconds(HIDE_TIME + 0.1f);

            this.DestroyFromPool();
        }

        private void UpdateAlpha(float value)
        {
            if (material != null)
            {
                var tc = material.GetColor("_TintColor");
                tc.a = value;
                material.SetColor("_TintColor", tc);
            }
        }
    }
}
