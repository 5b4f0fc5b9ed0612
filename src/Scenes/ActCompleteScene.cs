/*
 * Shows the end-of-act summary and offers a one-time bonus for watching a rewarded video. InitUI
 * consumes the act result from XQContext, fills statistics from the most recently completed act in
 * the slot, then shows rewards through LoadRewards. The video flow runs from
 * ButtonRewardVideoClicked through AdShowRewardedVideo to the HandleRewardVideoResult override,
 * which adds the bonus to the slot, saves it and refreshes the labels. Continue, and back as well,
 * goes to the final scene when the game is finished, or otherwise to act selection.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class ActCompleteScene : BaseUIScene
    {
        /// <summary>
        /// Taken from XQContext when the screen opens. When it is null, the reward labels are not
        /// filled, no video bonus is granted, and continue goes to act selection.
        /// </summary>
        private XQConsts.TaskCompletedResult Result;
        public Text txtTitle;
        public Text txtPrimaryQuests;
        public Text txtSideQuests;
        public Text txtMercQuests;
        public Text txtFightQuests;
        public Text txtEnemiesKilled;
        public Text txtPlayTime;
        public Text txtRewardGold;
        public Text txtRewardArcanes;
        public Text txtRewardXP;
        public Transform RewardVideoPanel;
        public Text txtRewardVideo;
        public Button btnRewardVideo;
        /// <summary>
        /// Set after the bonus is granted. It blocks both a second video request and a second
        /// grant.
        /// </summary>
        private bool isRewardAssigned = false;
        
        protected override string SceneMusic
        {
            get { return "act-complete"; }
        }

        public override void Start()
        {
            base.Start();
            InitUI();
            XQHelper.CleanupMemory();
        }

        private IEnumerator StartAutoMode()
        {
            yield return new WaitForSeconds(4);
            gameObject.AddComponent<AutoModeMain>();
            ButtonContinueClick();
        }

        private void InitUI()
        {
            try
            {
                Result = XQContext.ActCompletedResult;
                // Clearing the context makes the result single-use, so a later visit to this scene
                // without a new result finds null.
                XQContext.ActCompletedResult = null;

                if (XQContext.Slot.CompletedActs.Count > 0)
                {
                    // The last entry in CompletedActs is treated as the act just finished. When
                    // the list is empty, the statistics labels are left as they are.
                    var completedAct = XQContext.Slot.CompletedActs[XQContext.Slot.CompletedActs.Count - 1];
                    var act = QuestsHelper.GetActInfo(completedAct.ActNumber);

                    SetText(txtTitle, XRes.GetString("actcompleteAct") + " " + completedAct.ActNumber + " " + XRes.GetString("actcompleteActComplete"));
                    SetText(txtPlayTime, XRes.GetString("actcompletePlayTime") + ": " + UIHelper.GetPlayTimeString(completedAct.TotalPlayTimeTicks));
                    // The "#,##0" format groups thousands, so 12345 shows as 12,345 with the
                    // current culture's separator.
                    SetText(txtEnemiesKilled, XRes.GetString("actcompleteEnemiesKilled") + ": " + completedAct.EnemiesKilled.ToString("#,##0"));
                    // Each line shows completed over total, for example "3/5" primary quests.
                    SetText(txtPrimaryQuests, XRes.GetString("actcompletePrimaryQuests") + ": " + act.CompletedPrimaryQuests + "/" + act.PrimaryQuestIds.Count);
                    SetText(txtSideQuests, XRes.GetString("actcompleteSideQuests") + ": " + act.CompletedSideQuests + "/" + act.SideQuestIds.Count);
                    SetText(txtMercQuests, XRes.GetString("actcompleteMercTasks") + ": " + act.CompletedMercenaryQuests + "/" + act.MercenaryQuestIds.Count);
                    SetText(txtFightQuests, XRes.GetString("actcompleteFightsWon") + ": " + act.CompletedFightQuests + "/" + act.FightQuestIds.Count);
                }
                LoadRewards();
                AnalyticsHelper.LogVideoRewardOffered("rewardedvideoactcomplete", true);
            }
            catch (Exception ex)
            {
                // An exception here skips every later step of InitUI, including the reward labels
                // and the analytics call.
                HandleException(ex);
            }
        }

        private void LoadRewards()
        {
            if (Result != null)
            {
                SetText(txtRewardGold, Result.ActRewardGold.ToString("#,##0"));
                SetText(txtRewardArcanes, Result.ActRewardArcanes.ToString("#,##0"));
                SetText(txtRewardXP, Result.ActRewardXP.ToString("#,##0"));
            }
        }

        public override void ButtonBackClicked()
        {
            // Back behaves exactly like continue.
            ButtonContinueClick();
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

        public void ButtonContinueClick()
        {
            // A finished game goes to the final scene with cancelling disabled. Any other case
            // goes to act selection with the promo video flag set.
            if (Result != null && Result.IsGameCompleted)
            {
                XQContext.TmpEnableCancelFinalScene = false;
                NavigateTo("FinalGameScene");
            }
            else
            {
                XQContext.RequestActSelectionPromoVideo = true;
                NavigateTo("ActSelectionScene");
            }
        }

        public void ButtonRewardVideoClicked()
        {
            try
            {
                if (!isRewardAssigned)
                {
                    // Shows a loading message, and the outcome arrives later in
                    // HandleRewardVideoResult.
                    SetText(txtRewardVideo, XRes.GetString("gameLoadingVideo"));
                    AdShowRewardedVideo("rewardedvideoactcomplete");
                }
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex);
            }
        }

        protected override void HandleRewardVideoResult(ShowResult showResult)
        {
            try
            {
                base.HandleRewardVideoResult(showResult);

                if (!isRewardAssigned)
                {
                    if (showResult == ShowResult.Finished && Result != null)
                    {
                        // The bonus is 10% of the act's gold rounded to an integer, plus a fixed 3
                        // arcanes. For example, 1234 gold gives 123, so the label then shows
                        // 1,357.
                        int rewardGold = Convert.ToInt32(Result.ActRewardGold * 0.1f);
                        int rewardArcanes = 3;
                        XQContext.Slot.PlayerGold += rewardGold;
                        XQContext.Slot.PlayerArcanes += rewardArcanes;
                        // The slot is saved with its own save type before the UI changes, so the
                        // granted bonus is persisted even if a later step throws.
                        XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);
                        isRewardAssigned = true;
                        SetActive(btnRewardVideo, false);
                        SetText(txtRewardVideo, XRes.GetString("gameBonusReceived"));
                        // Adding the bonus to Result makes LoadRewards show the new totals, which
                        // the coroutines then animate.
                        Result.ActRewardGold += rewardGold;
                        Result.ActRewardArcanes += rewardArcanes;
                        LoadRewards();
                        StartCoroutine(AnimateTexts(txtRewardGold));
                        StartCoroutine(AnimateTexts(txtRewardArcanes));
                        AnalyticsHelper.LogVideoRewardCompeled("rewardedvideoactcomplete", "ACTCOMPLETE", Result.CompletedActNumber.ToString("00"), rewardGold, rewardArcanes);

                        if (XQContext.Slot != null && XQContext.Slot.Stats != null)
                        {
                            XQContext.Slot.Stats.WatchedActCompletedAds++;
                        }
                    }
                    else if (showResult == ShowResult.Failed)
                    {
                        // A failed video shows the no-video message; the guard stays unset, so the
                        // button can be pressed again.
                        SetText(txtRewardVideo, XRes.GetString("gameNoVideo"));
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex);
            }
        }
    }
}
