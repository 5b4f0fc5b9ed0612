/*
 * Pause menu window. Each button stores its choice in DialogResult and hides the window. The
 * choice is reported through GamePauseWindowClosed only once the hide transition reaches Hidden.
 * Button visibility is refreshed on every Show, and SetBaseLocation only changes the exit button's
 * label.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GamePauseWindow : BaseUIWindow
    {
        public enum GamePausedDialogResults { None, ExitGame, AbandonQuest, Settings, RestartQuest }
        public delegate void GamePauseWindowClosedDelegate(GamePauseWindow dlg, GamePausedDialogResults result);
        public event GamePauseWindowClosedDelegate GamePauseWindowClosed;

        /// <summary>
        /// Set by each button handler just before Hide, and read when the hidden transition
        /// completes.
        /// </summary>
        public GamePausedDialogResults DialogResult;
        public Button btnExitGame;
        public Button btnAbandonQuest;
        public Button btnRestartQuest;
        public Button btnSettings;
        public Button btnResume;
        public Text txtButtonExitGame;

        public override void Show()
        {
            // InitGUI runs after base.Show so the visible buttons reflect the quest state at the
            // moment the menu opens.
            base.Show();
            InitGUI();
        }

        public void SetBaseLocation(bool isBaseLocation)
        {
            try
            {
                // At a base location the exit button reads "gameSaveExit", otherwise
                // "gameExitGame".
                SetText(txtButtonExitGame,
                    isBaseLocation
                        ? XRes.GetString("gameSaveExit")
                        : XRes.GetString("gameExitGame"));
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        private void InitGUI()
        {
            try
            {
                // Exactly one of the two is shown: abandon during a side quest, restart otherwise.
                SetActive(btnAbandonQuest, XQContext.IsPlayingSideQuest());
                SetActive(btnRestartQuest, !XQContext.IsPlayingSideQuest());
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        //------------------------
        //      EVENTS
        //------------------------
        public void ButtonExitGameClicked()
        {
            DialogResult = GamePausedDialogResults.ExitGame;
            Hide();
        }

        public void ButtonAbandonQuestClicked()
        {
            DialogResult = GamePausedDialogResults.AbandonQuest;
            Hide();
        }

        public void ButtonSettingsClicked()
        {
            DialogResult = GamePausedDialogResults.Settings;
            Hide();
        }

        /// <summary>
        /// Closing reports None, which lets the listener tell a plain resume apart from the other
        /// choices.
        /// </summary>
        public void ButtonCloseClicked()
        {
            DialogResult = GamePausedDialogResults.None;
            Hide();
        }

        public void ButtonRestartQuestClicked()
        {
            DialogResult = GamePausedDialogResults.RestartQuest;
            Hide();
        }

        /// <summary>
        /// Only the Hidden state raises the event, so listeners hear about the choice after the
        /// hide animation ends, not at the click.
        /// </summary>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            if (state == UIWindow.VisualState.Hidden && GamePauseWindowClosed != null)
            {
                GamePauseWindowClosed(this, DialogResult);
            }
        }
    }
}
