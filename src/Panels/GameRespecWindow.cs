/*
 * Lets the player choose a respec of stats, skills or both, paid in arcanes, and reports the
 * choice once the window has finished hiding. Show resets Result to None, refreshes the
 * gold/arcanes panel and the cost labels, then opens Win. Each respec button checks the player's
 * arcanes and, if there are enough, sets Result and hides the window. WindowTransitionCompleted
 * raises WindowClosed when the hide transition ends, so listeners see the chosen option, or None
 * if the window was closed without a choice. When arcanes fall short, a confirm dialog offers the
 * in-app purchase dialog, and a completed purchase refreshes the displayed amounts.
 */
using Language = Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameRespecWindow : BaseUI
    {
        public delegate void WindowClosedDelegate(GameRespecWindow dlg, XQConsts.GameRespecResults result);
        public event WindowClosedDelegate WindowClosed;

        /// <summary>
        /// Stays None until a respec button passes CheckRequirements; WindowClosed listeners read
        /// it.
        /// </summary>
        public XQConsts.GameRespecResults Result;
        public BaseUIWindow Win;

        /// <summary>
        /// Set by Show and cleared after WindowClosed fires, so each Show leads to at most one
        /// WindowClosed.
        /// </summary>
        private bool isWindowVisible;

        private PlayerGoldArcanesPanel playerGoldArcanesPanel;
        public Text txtCostStats;
        public Text txtCostSkills;
        public Text txtCostStatsAndSkills;

        public bool IsOpen { get { return Win != null && Win.IsOpen; } }

        private void Awake()
        {
            playerGoldArcanesPanel = GetComponentInChildren<PlayerGoldArcanesPanel>();
            if (playerGoldArcanesPanel != null)
            {
                // Lets the panel's own purchase prompt open the same IAP dialog that the
                // not-enough-arcanes path uses.
                playerGoldArcanesPanel.OpenIAPDialog += PlayerGoldArcanesPanel_OpenIAPDialog;
            }
        }

        public void Show()
        {
            try
            {
                Result = XQConsts.GameRespecResults.None;
                isWindowVisible = true;
                playerGoldArcanesPanel = GetComponentInChildren<PlayerGoldArcanesPanel>();
                if (playerGoldArcanesPanel != null)
                {
                    playerGoldArcanesPanel.UpdateCurrentGold();
                }

                LoadRespecCosts();

                this.gameObject.SetActive(true);// For consistency
                Win.Show();
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error opening dialog: " + ex.ToString());
                // If opening fails, callers still get a close notification, with Result None.
                if (WindowClosed != null) WindowClosed(this, Result);
            }
        }

        private void LoadRespecCosts()
        {
            int costStats = 0, costSkills = 0, costStatsAndSkills = 0;
            LevelHelper.GetRespectCosts(out costStats, out costSkills, out costStatsAndSkills);

            string xres_free = Language.XRes.GetString("gameFree");

            // Zero or negative costs show the localized free text instead of a number.
            SetText(txtCostStats, costStats <= 0 ? xres_free : costStats.ToString());
            SetText(txtCostSkills, costSkills <= 0 ? xres_free : costSkills.ToString());
            SetText(txtCostStatsAndSkills, costStatsAndSkills <= 0 ? xres_free : costStatsAndSkills.ToString());
        }

        public void Hide()
        {
            Win.Hide();
        }

        /// <summary>
        /// Hooked to Win's transition callback. Only a Hidden state that follows a Show raises
        /// WindowClosed; a Hidden state with no prior Show is ignored.
        /// </summary>
        public void WindowTransitionCompleted(UnityEngine.UI.UIWindow win, UnityEngine.UI.UIWindow.VisualState state)
        {
            if (isWindowVisible && state == UIWindow.VisualState.Hidden && WindowClosed != null)
            {
                WindowClosed(this, Result);
                isWindowVisible = false;
            }
        }

        public void ButtonCloseClicked()
        {
            // Hides without setting Result, so WindowClosed reports None.
            Hide();
        }

        public void RespecStatsClicked()
        {
            // Result is set only after the arcane check passes; otherwise the window stays open
            // and the confirm dialog appears.
            if (CheckRequirements(XQConsts.GameRespecResults.Stats))
            {
                Result = XQConsts.GameRespecResults.Stats;
                Hide();
            }
        }

        public void RespecSkillsClicked()
        {
            if (CheckRequirements(XQConsts.GameRespecResults.Skills))
            {
                Result = XQConsts.GameRespecResults.Skills;
                Hide();
            }
        }

        public void RespecStatsAndSkillsClicked()
        {
            if (CheckRequirements(XQConsts.GameRespecResults.StatsAndSkills))
            {
                Result = XQConsts.GameRespecResults.StatsAndSkills;
                Hide();
            }
        }

        /// <summary>
        /// Returns true when the player's arcanes cover the cost of the requested option, using
        /// costs fetched again from LevelHelper at click time. For example, with 40 arcanes and a
        /// skills cost of 50 the skills option fails and the purchase prompt is shown.
        /// </summary>
        private bool CheckRequirements(XQConsts.GameRespecResults result)
        {
            try
            {
                int costStats = 0, costSkills = 0, costStatsAndSkills = 0;
                LevelHelper.GetRespectCosts(out costStats, out costSkills, out costStatsAndSkills);

                // && binds tighter than ||, so each line tests one option and only the line
                // matching the requested option can be true.
                if (result == XQConsts.GameRespecResults.Stats && XQContext.Slot.PlayerArcanes < costStats ||
                    result == XQConsts.GameRespecResults.Skills && XQContext.Slot.PlayerArcanes < costSkills ||
                    result == XQConsts.GameRespecResults.StatsAndSkills && XQContext.Slot.PlayerArcanes < costStatsAndSkills)
                {
                    string msg = Language.XRes.GetString("gamenoarcanes");
                    ConfirmDialog dlg = GameScene.Instance.CreateConfirmDialog(Language.XRes.GetString("stdDialogTitle"), msg, BaseUIScene.ConfirmDialogSizes.Medium, true);
                    dlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
                    dlg.Show();
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any error is logged and counts as a failed check, so no respec is selected.
                LogHelper.LogDebug("Error: " + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Confirming opens the IAP dialog. The finally block destroys the confirm dialog whether
        /// or not the user confirmed and whether or not an error occurred.
        /// </summary>
        protected void ConfirmIapDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result)
                {
                    PlayerGoldArcanesPanel_OpenIAPDialog(false);
                }
            }
            catch (Exception ex)
            {
                GameScene.Instance.HandleException(ex);
            }
            finally
            {
                GameScene.Instance.DestroyConfirmDialog();
            }
        }

        private void PlayerGoldArcanesPanel_OpenIAPDialog(bool isGold)
        {
            try
            {
                // Bind to event to update the amount after a transaction is completed
                GameScene.Instance.OpenIAPDialog(MarketplaceDlg_OnMarketplaceItemPurchased);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Called after an IAP purchase completes; shows the completion message and refreshes the
        /// amounts on the gold/arcanes panel.
        /// </summary>
        protected void MarketplaceDlg_OnMarketplaceItemPurchased()
        {
            try
            {
                GameScene.Instance.ShowIAPTransactionCompletedMessage();
                if (playerGoldArcanesPanel != null) playerGoldArcanesPanel.UpdateCurrentGold(true, true);
            }
            catch (Exception ex) { GameScene.Instance.HandleException(ex); }
        }
    }
}
