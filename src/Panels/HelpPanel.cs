/*
 * Steps through a sequence of help pages that exist as named children of this panel. Show stores
 * the codes and opens the window on the first page. Each HelpClicked hides the current page and
 * shows the next one. Running past the end, or not finding a page, hides the window and destroys
 * the panel shortly after.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Game.Controllers;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HelpPanel : BaseUI
    {
        public BaseUIWindow Win;

        private string[] helpCodes;
        private int helpIdx = 0;
        private GameObject currentPanel;

        public bool IsOpen { get { return Win != null && Win.IsOpen; } }

        void Awake()
        {

        }

        /// <summary>
        /// Example: codes {"a","b"} show child a; the first click shows b; the second click makes
        /// helpIdx 2, which equals Length, so the panel closes.
        /// </summary>
        public void Show(string[] helpCodes)
        {
            this.helpCodes = helpCodes;
            helpIdx = 0;

            this.gameObject.SetActive(true);
            Win.gameObject.SetActive(true);
            Win.Show();

            ShowCurrentHelp();
        }

        private void ShowCurrentHelp()
        {
            string helpCode = helpCodes[helpIdx];
            // A page is found by matching its object name to the help code.
            currentPanel = this.gameObject.FindByName(helpCode);

            if (currentPanel != null)
            {
                currentPanel.SetActive(true);
            }
            else
            {
                LogHelper.LogDebug("CANNOT FIND HELP PANEL: " + helpCode);
                Close();
            }
        }

        public void HelpClicked()
        {
            try
            {
                DeactivateCurrentPanel();

                helpIdx++;

                if (helpIdx < helpCodes.Length)
                {
                    ShowCurrentHelp();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a failing click leaves the panel as
                // it was.
                LogHelper.LogDebug("HELP ERROR: " + ex);
            }
        }

        private void DeactivateCurrentPanel()
        {
            if (currentPanel != null)
            {
                currentPanel.SetActive(false);
            }
        }

        private void Close()
        {
            try
            {
                Win.Hide();
                // The panel is destroyed 0.3 seconds of scaled game time after Hide, not at once.
                StartCoroutine(DestroyDelayed());
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("HELP ERROR: " + ex);
            }
        }

        private IEnumerator DestroyDelayed()
        {
            yield return new WaitForSeconds(0.3f);

            Destroy(this.gameObject);
        }
    }
}
