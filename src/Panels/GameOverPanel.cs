/*
 * Shows the game-over window with a title, a message and recovery buttons chosen from the quest
 * state in XQContext. Each button click is passed on to its matching event, but only while the
 * window is open. Revive is gated on arcanes: when the slot holds fewer than the revive cost, a
 * confirm dialog offers the purchase window instead of raising ReviveHeroClicked. Purchase
 * requests from the child gold/arcanes panel and from that confirm dialog both go through
 * PlayerGoldArcanesPanel_OpenIAPDialog. A completed purchase refreshes the gold and arcanes
 * display with animation. ShowGameOver has to run first, because every click handler checks
 * IsOpen.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameOverPanel : BaseUI
    {
        // Events
        public event Action ReviveHeroClicked;
        public event Action ReloadLastSaveClicked;
        public event Action RestartQuestClicked;
        public event Action AbandonQuestClicked;
        public event Action ExitGameClicked;

        public BaseUIWindow Win;
        public Text txtTitle;
        public Text txtSubtitle;
        public Text txtReviveArcanesCost;
        public Button btnReviveHero;
        public Button btnReloadLastSave;
        public Button btnRestartQuest;
        public Button btnAbandonQuest;
        public Button btnExitGame;

        private PlayerGoldArcanesPanel playerGoldArcanesPanel;

        /// <summary>
        /// False when no window is assigned, so the click handlers and the purchase path do nothing
        /// instead of throwing.
        /// </summary>
        public bool IsOpen
        {
            get { return Win != null && Win.IsOpen; }
        }

        private void Awake()
        {
            // The purchase-request handler is subscribed here once; ShowGameOver looks the child
            // panel up again but does not subscribe a second time.
            playerGoldArcanesPanel = GetComponentInChildren<PlayerGoldArcanesPanel>();
            if (playerGoldArcanesPanel != null)
            {
                playerGoldArcanesPanel.OpenIAPDialog += PlayerGoldArcanesPanel_OpenIAPDialog;
            }
        }

        public void ShowGameOver(string gameOverMessage, bool allowReviveHero)
        {
            // Refreshes the balance without animation each time the window opens, so the shown
            // arcanes match the revive check made on click.
            playerGoldArcanesPanel = GetComponentInChildren<PlayerGoldArcanesPanel>();
            if (playerGoldArcanesPanel != null)
            {
                playerGoldArcanesPanel.UpdateCurrentGold(false, false);
            }

            SetTextAndActive(txtTitle, XRes.GetString("gameOverTitle"));

            // A null or empty message falls back to the localized default text.
            if (string.IsNullOrEmpty(gameOverMessage)) gameOverMessage = XRes.GetString("gameOverDefault");
            SetTextAndActive(txtSubtitle, gameOverMessage);

            // Shown with thousands grouping in the current culture, e.g. a cost of 1500 appears as
            // "1,500" in English cultures.
            SetText(txtReviveArcanesCost, XQContext.GetReviveArcanesCost().ToString("#,##0"));

            // Side quests offer abandon but not restart, and hide revive for fight quests.
            // Otherwise revive needs the caller's permission and no tutorial, restart is hidden in
            // the tutorial, and abandon is hidden.
            if (XQContext.IsPlayingSideQuest())
            {
                bool isFightTask = XQContext.IsPlayingFightQuest();
                SetActive(btnReviveHero, !isFightTask);
                SetActive(btnReloadLastSave, true);
                SetActive(btnRestartQuest, false);
                SetActive(btnAbandonQuest, true);
            }
            else
            {
                SetActive(btnReviveHero, allowReviveHero && !XQContext.IsTutorial);
                SetActive(btnReloadLastSave, true);
                SetActive(btnRestartQuest, !XQContext.IsTutorial);
                SetActive(btnAbandonQuest, false);
            }

            // Cannot revive if difficulty is hard
            if (XQContext.Slot != null && XQContext.Slot.GameDifficulty == 2)
            {
                // This check runs after both branches, so it overrides whichever revive visibility
                // they chose. A null Slot skips it.
                SetActive(btnReviveHero, false);
            }

            // Activates the GameObject before showing the window. Hide only hides Win and leaves
            // the GameObject active.
            gameObject.SetActive(true);
            Win.Show();
        }

        //------------------------
        //      EVENTS
        //------------------------
        public void ButtonReloadLastSaveClicked()
        {
            // Each button handler raises its event only when there is a subscriber and the window
            // is open. Clicks at any other time are ignored.
            if (ReloadLastSaveClicked != null && IsOpen)
            {
                ReloadLastSaveClicked();
            }
        }

        public void ButtonRestartQuestClicked()
        {
            if (RestartQuestClicked != null && IsOpen)
            {
                RestartQuestClicked();
            }
        }

        public void ButtonAbandonQuestClicked()
        {
            if (AbandonQuestClicked != null && IsOpen)
            {
                AbandonQuestClicked();
            }
        }

        public void ButtonExitGameClicked()
        {
            if (ExitGameClicked != null && IsOpen)
            {
                ExitGameClicked();
            }
        }

        public void ButtonReviveHeroClicked()
        {
            try
            {
                if (ReviveHeroClicked != null && IsOpen)
                {
                    // Example: with 3 arcanes and a cost of 5 the confirm dialog opens, while with
                    // 5 or more ReviveHeroClicked fires. Any exception on this path is only
                    // logged.
                    if (XQContext.Slot.PlayerArcanes < XQContext.GetReviveArcanesCost())
                    {
                        // Display "Not enough arcanes, open the IAP window?
                        string gLangMsg = XRes.GetString("gamenoarcanes");

                        ConfirmDialog confirmIapDlg = GameScene.Instance.CreateConfirmDialog(
                            XRes.GetString("stdDialogTitle"), gLangMsg, BaseUIScene.ConfirmDialogSizes.Medium, true);

                        // Subscribed before Show so the player's answer reaches
                        // ConfirmIapDlg_ConfirmDialogClosed.
                        confirmIapDlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
                        confirmIapDlg.Show();
                    }
                    else
                    {
                        ReviveHeroClicked();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void Hide()
        {
            Win.Hide();
        }

        /// <summary>
        /// A confirm opens the marketplace. The finally block destroys the confirm dialog whether
        /// the player accepted, declined or an exception occurred.
        /// </summary>
        protected void ConfirmIapDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result)
                {
                    // open marketplace dialog
                    PlayerGoldArcanesPanel_OpenIAPDialog(false);
                }
            }
            catch (Exception ex)
            {
                GameScene.Instance.HandleException(ex, null, true);
            }
            finally
            {
                GameScene.Instance.DestroyConfirmDialog();
            }
        }

        /// <summary>
        /// Opens the marketplace only while the game-over window is open, and passes the purchase
        /// callback so a completed purchase refreshes this panel.
        /// </summary>
        private void PlayerGoldArcanesPanel_OpenIAPDialog(bool isGold)
        {
            try
            {
                if (IsOpen)
                {
                    GameScene.Instance.OpenIAPDialog(MarketplaceDlg_OnMarketplaceItemPurchased);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// After a purchase, shows the completion message and then animates both gold and arcanes,
        /// so the new balance is visible before the player tries to revive again.
        /// </summary>
        protected void MarketplaceDlg_OnMarketplaceItemPurchased()
        {
            try
            {
                GameScene.Instance.ShowIAPTransactionCompletedMessage();
                UpdateCurrentGold(true, true);
            }
            catch (Exception ex)
            {
                GameScene.Instance.HandleException(ex);
            }
        }

        /// <summary>
        /// Passes straight through to the child panel, and does nothing when none was found.
        /// </summary>
        public void UpdateCurrentGold(bool animateGold, bool animateArcanes)
        {
            if (playerGoldArcanesPanel != null)
            {
                playerGoldArcanesPanel.UpdateCurrentGold(animateGold, animateArcanes);
            }
        }
    }
}
