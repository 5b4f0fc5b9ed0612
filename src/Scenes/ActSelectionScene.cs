/*
 * Lets the player pick an act. It loads acts 1 to 4 and marks the current one, fills the list
 * panel, and shows the details panel for confirming or buying. When the game is completed through
 * act 4, the details panel is hidden and a completion panel is shown in its place. Confirming
 * starts the chosen act in XQContext and opens the game scene; every purchase button opens the
 * marketplace.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class ActSelectionScene : BaseUIScene
    {
        public ActListPanel listPanel;
        public ActDetailsPanel detailsPanel;
        public GameObject gameCompletedPanel;
        /// <summary>
        /// Holds the four acts in order; index 0 is act 1.
        /// </summary>
        List<GameActInfo> acts;
        /// <summary>
        /// The act marked current, or act 1 when none is marked.
        /// </summary>
        GameActInfo currentAct;

        protected override string SceneMusic
        {
            get { return "main-menu-1"; }
        }

        protected override float GetHighRatioScaler(string canvasName)
        {
            // Returns the same scaler for every canvas name.
            return 0.45f;
        }

        public override void Start()
        {
            base.Start();
            LoadActs();
            InitUI();
            XQHelper.CleanupMemory();
        }

        private IEnumerator StartAutoMode()
        {
            yield return new WaitForSeconds(4);
            gameObject.AddComponent<AutoModeMain>();
            DetailsPanel_ButtonConfirmClicked(currentAct);
        }

        private void LoadActs()
        {
            acts = new List<GameActInfo>();
            currentAct = null;
            // Act numbers start at 1, so i runs 0 to 3 and requests acts 1 to 4.
            for (int i = 0; i < 4; i++)
            {
                var act = QuestsHelper.GetActInfo(i + 1);
                // If several acts report IsCurrent, the last one checked wins.
                if (act.IsCurrent)
                {
                    currentAct = act;
                }
                acts.Add(act);
            }

            // Falls back to act 1 so the details panel always has an act to show.
            if (currentAct == null)
            {
                Utilities.LogHelper.LogDebug("WARNING! No current act was found, setting the first act as current.");
                currentAct = acts[0];
            }
        }

        private void InitUI()
        {
            SetActive(gameCompletedPanel, XQContext.IsGameCompletedAct4);
            listPanel.OnPurchaseItemClicked += ListPanel_OnPurchaseItemClicked;
            listPanel.LoadItems(acts);

            // The details panel's handlers are attached only when the panel is shown, that is,
            // when the game is not completed through act 4.
            if (!XQContext.IsGameCompletedAct4)
            {
                detailsPanel.ButtonConfirmClicked += DetailsPanel_ButtonConfirmClicked;
                detailsPanel.ButtonPurchaseClicked += DetailsPanel_ButtonPurchaseClicked;
                detailsPanel.SetCurrentItem(currentAct);
                SetActive(detailsPanel, true);
            }
            else
            {
                SetActive(detailsPanel, false);
            }
        }

        private void DetailsPanel_ButtonPurchaseClicked(GameActInfo act)
        {
            OpenMarketplace();
        }

        private void ListPanel_OnPurchaseItemClicked(GameActInfo act)
        {
            OpenMarketplace();
        }

        private void DetailsPanel_ButtonConfirmClicked(GameActInfo act)
        {
            try
            {
                // The act is begun before navigation. If either step throws, HandleException gets
                // the error and the scene stays open.
                XQContext.BeginNewAct(act);
                NavigateToGameScene(false);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void ButtonIAPClicked()
        {
            OpenMarketplace();
        }

        public void ButtonHeroManagementClicked()
        {
        }

        public void ButtonWatchFinalSceneClicked()
        {
            try
            {
                // Opened from here, the final scene can be cancelled; the act-complete screen
                // opens it with cancelling disabled.
                XQContext.TmpEnableCancelFinalScene = true;
                NavigateTo("FinalGameScene", true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void ButtonFacebookClick()
        {
            try
            {
                Application.OpenURL("https://www.facebook.com/examplegamepage");
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonTwitterClick()
        {
            try
            {
                Application.OpenURL("https://twitter.com/ExampleStudio");
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonWebClick()
        {
            try
            {
                Application.OpenURL("https://www.game-studio.example");
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonInstagramClick()
        {
            try
            {
                Application.OpenURL("https://www.instagram.com/examplestudio");
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogDebug("Error: " + ex);
            }
        }
    }
}
