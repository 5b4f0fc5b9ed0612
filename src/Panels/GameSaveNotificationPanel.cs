/*
 * Shows a localized progress-saved title that fades in and stays for five seconds. It then fades
 * out during a two-second wait and destroys itself. ShowAndDestroy sets the text and activates the
 * panel. The FadeOutTitle coroutine ends by destroying the enclosing Canvas, or only the panel
 * when there is none, so each instance can be shown only once.
 */
using Language = Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameSaveNotificationPanel : BaseUI
    {
        public Text txtTitle;

        private void InitUI()
        {
            txtTitle.text = Language.XRes.GetString("gameProgressSaved");
        }

        public void ShowAndDestroy()
        {
            InitUI();
            LoadUI();
        }

        private void LoadUI()
        {
            try
            {
                this.gameObject.SetActive(true);
                FadeInTitle();
            }
            catch (System.Exception ex) { LogHelper.LogException(ex); }
        }

        private void FadeInTitle()
        {
            txtTitle.gameObject.SetActive(true);
            FadeIn(txtTitle);

            // Stopping earlier coroutines restarts the five-second timer if the panel is shown
            // again before the previous run finishes.
            StopAllCoroutines();
            StartPausableCoroutine(FadeOutTitle());
        }

        IEnumerator FadeOutTitle()
        {
            yield return new WaitForSeconds(5.0f);
            FadeOut(txtTitle);

            yield return new WaitForSeconds(2.0f);
            txtTitle.gameObject.SetActive(false);

            this.gameObject.SetActive(false);

            Canvas parentCanvas = this.gameObject.GetComponentInParent<Canvas>();
            if (parentCanvas != null) Destroy(parentCanvas.gameObject);
            else Destroy(this.gameObject);
        }
    }
}
