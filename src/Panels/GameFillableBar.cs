/*
 * A fillable bar that shows a value against a maximum, as fill amount and "value/max" text. Awake
 * finds the Text component and the Images under children named Fill, Bg and Bg2. SetValue drives
 * the fill and text, and SetAlternateBg swaps which background is visible.
 */
using System;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameFillableBar : MonoBehaviour
    {
        private Text txtValue;
        public Image barBg;
        public Image barBg2;
        private Image barFill;

        /// <summary>
        /// A child named Fill must exist, since its Image is read without a null check. Bg and Bg2
        /// are optional and stay null when absent.
        /// </summary>
        private void Awake()
        {
            txtValue = GetComponentInChildren<Text>();
            barFill = gameObject.FindByName("Fill").GetComponentInChildren<Image>();
            GameObject barBgObj = gameObject.FindByName("Bg");
            barBg = barBgObj == null ? null : barBgObj.GetComponentInChildren<Image>();
            barBgObj = gameObject.FindByName("Bg2");
            barBg2 = barBgObj == null ? null : barBgObj.GetComponentInChildren<Image>();
        }

        /// <summary>
        /// Swaps only when both backgrounds were found; true shows Bg2 and hides Bg.
        /// </summary>
        public void SetAlternateBg(bool visible)
        {
            try
            {
                if (this.barBg2 != null && this.barBg != null)
                {
                    this.barBg2.gameObject.SetActive(visible);
                    this.barBg.gameObject.SetActive(!visible);
                }
            }
            catch (Exception exc)
            {
                LogHelper.LogDebug("Error: " + exc);
            }
        }

        /// <summary>
        /// A max of zero or less hides the whole bar. Otherwise it is shown again, e.g. value 30
        /// and max 120 give fill 0.25 and text "30/120". Errors are logged, not rethrown.
        /// </summary>
        public void SetValue(int value, int max)
        {
            try
            {
                if (max > 0)
                {
                    gameObject.SetActive(true);
                    float fill = max <= 0 ? 0 : (float) value / max;
                    if (txtValue != null)
                    {
                        txtValue.text = "" + value + "/" + max;
                    }
                    barFill.fillAmount = fill;
                }
                else gameObject.SetActive(false);
            }
            catch (Exception exc)
            {
                LogHelper.LogDebug("Error updating HP/MP bar: " + exc);
            }
        }
    }
}
