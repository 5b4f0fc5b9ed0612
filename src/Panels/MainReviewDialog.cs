/*
 * Asks the player yes, no or later and reports when the dialog has closed. Show resets the answer
 * to Later, and each button stores its answer and hides the window. When WindowTransitionCompleted
 * reports the Hidden state, MainReviewDialogClosed is raised and listeners can read DialogResult.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class MainReviewDialog : BaseUIWindow
    {
        public MainReviewDialogResults DialogResult;

        public delegate void MainReviewDialogClosedDelegate();
        public event MainReviewDialogClosedDelegate MainReviewDialogClosed;

        public enum MainReviewDialogResults
        {
            Later = 0,
            No = 1,
            Yes = 2,
        }

        /// <summary>
        /// InitGUI runs on every Show, so a dialog closed without a button press reports Later
        /// rather than an earlier answer.
        /// </summary>
        public override void Show()
        {
            base.Show();
            InitGUI();
        }

        private void InitGUI()
        {
            try
            {
                DialogResult = MainReviewDialogResults.Later;
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        public void ButtonYesClicked()
        {
            DialogResult = MainReviewDialogResults.Yes;
            this.Hide();
        }

        public void ButtonNoClicked()
        {
            DialogResult = MainReviewDialogResults.No;
            this.Hide();
        }

        public void ButtonLaterClicked()
        {
            DialogResult = MainReviewDialogResults.Later;
            this.Hide();
        }

        /// <summary>
        /// Transitions to any state other than Hidden are ignored, so the event is raised only once
        /// the window is fully hidden.
        /// </summary>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            if (state != UIWindow.VisualState.Hidden)
                return;

            if (MainReviewDialogClosed != null)
            {
                MainReviewDialogClosed();
            }
        }
    }
}
