/*
 * Mercenary board window that lists the enabled mercenary quests and lets the player accept one.
 * Show reloads the quests from QuestsHelper before opening. Selecting a list entry fills the
 * detail panel, and accepting passes the quest to GameScene.Instance and hides the window. Once
 * the window reaches Hidden after a Show, MercenaryBoardWindowClosed is raised once and the
 * visibility flag is cleared.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine.Stats;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameMercenaryWindow : BaseUIWindow
    {
        public delegate void MercenaryBoardWindowClosedDelegate(GameMercenaryWindow dlg);

        public event MercenaryBoardWindowClosedDelegate MercenaryBoardWindowClosed;

        private List<MercenaryQuestInfo> quests;

        public MercenaryQuestListPanel listPanel;
        public MercenaryQuestDetailsPanel detailsPanel;

        /// <summary>
        /// Set by Show and cleared when the closed event fires, so Hidden transitions that do not
        /// follow a Show raise nothing.
        /// </summary>
        private bool isWindowVisible = false;

        protected override void Awake()
        {
            base.Awake();
            if (Application.isPlaying)
            {
                InitGUI();
            }
        }

        /// <summary>
        /// The detail panel starts empty until a quest is selected.
        /// </summary>
        private void InitGUI()
        {
            listPanel.OnItemSelected += ListPanel_OnItemSelected;
            detailsPanel.ButtonAcceptClicked += DetailsPanel_ButtonAcceptClicked;
            detailsPanel.SetCurrentItem(null, 0);
        }

        /// <summary>
        /// The list is filled before base.Show so it is already populated when the window appears.
        /// </summary>
        public override void Show()
        {
            this.LoadItems();
            this.isWindowVisible = true;
            base.Show();
        }

        /// <summary>
        /// Selecting the first quest fills the detail panel through ListPanel_OnItemSelected.
        /// Failures are only logged.
        /// </summary>
        public void LoadItems()
        {
            try
            {
                quests = QuestsHelper.GetEnabledMercenaryQuests();
                listPanel.SetItems(quests);
                listPanel.SelectFirstItem();
            }
            catch (Exception exc)
            {
                LogHelper.LogException(exc);
            }
        }

        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            if (this.isWindowVisible && state == UIWindow.VisualState.Hidden)
            {
                if (MercenaryBoardWindowClosed != null)
                {
                    MercenaryBoardWindowClosed(this);
                }
                this.isWindowVisible = false;
            }
        }

        private void ListPanel_OnItemSelected(MercenaryQuestInfo item, int itemIdx)
        {
            try
            {
                detailsPanel.SetCurrentItem(item, itemIdx);
            }
            catch (Exception exc)
            {
                LogHelper.LogException(exc);
            }
        }


        /// <summary>
        /// The scene is told about the quest before the window hides, so a handler of the closed
        /// event sees the quest already accepted.
        /// </summary>
        private void DetailsPanel_ButtonAcceptClicked(MercenaryQuestInfo item, int itemIdx)
        {
            try
            {
                GameScene.Instance.MercenaryQuestAccepted(item);
                Hide();
            }
            catch (Exception exc)
            {
                GameScene.Instance.HandleException(exc);
            }
        }
    }
}
