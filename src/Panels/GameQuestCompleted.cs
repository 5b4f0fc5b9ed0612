/*
 * Quest-complete window that lists the gold, arcanes and XP rewards from a TaskCompletedResult. It
 * also offers a rewarded-video button that grants a one-time bonus. ShowQuestCompleted resets the
 * per-show flags and fills in the rewards. Closing hides Win, and WindowClosed fires with the
 * result once the hide transition finishes. A finished video adds 10% of the reward gold plus one
 * arcane to the save slot, saves it, and adds the bonus to Result so the display shows the new
 * totals.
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
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameQuestCompleted : BaseUI
    {
        public delegate void WindowClosedDelegate(XQConsts.TaskCompletedResult result);
        public event WindowClosedDelegate WindowClosed;

        public BaseUIWindow Win;
        public Transform GoldPanel, ArcanesPanel, XPPanel;
        public Text txtRewardGoldValue, txtRewardArcanesValue, txtRewardXpValue;
        public Transform RewardVideoPanel;
        public Text txtRewardVideo;
        public Button btnRewardVideo;
        public Button btnClose;

        public XQConsts.TaskCompletedResult Result;

        /// <summary>
        /// isRewardAssigned limits the video bonus to once per show, and isWindowVisible makes
        /// WindowClosed fire once per show.
        /// </summary>
        private bool isRewardAssigned;
        private bool isWindowVisible;

        public bool IsOpen
        {
            get { return Win != null && Win.IsOpen; }
        }

        public void ShowQuestCompleted(XQConsts.TaskCompletedResult result)
        {
            try
            {
                Result = result;
                isWindowVisible = true;
                isRewardAssigned = false;
                SetActive(btnRewardVideo, true);

                LoadRewards();

                gameObject.SetActive(true);
                Win.Show();
                AnalyticsHelper.LogVideoRewardOffered("rewardedvideoquestcomplete", true);
            }
            catch (Exception ex)
            {
                // If setup throws, WindowClosed is raised directly so the caller's flow continues
                // without the window.
                LogHelper.LogDebug("Error opening quest complted: " + ex);
                if (WindowClosed != null)
                {
                    WindowClosed(result);
                }
            }
        }

        private void LoadRewards()
        {
            // A reward panel is hidden when its value is zero or negative. Example: 1234 gold
            // reads "+1,234".
            if (Result.RewardGold > 0)
            {
                SetActive(GoldPanel, true);
                SetText(txtRewardGoldValue, '+' + Result.RewardGold.ToString("#,##0"));
            }
            else
            {
                SetActive(GoldPanel, false);
            }

            if (Result.RewardArcanes > 0)
            {
                SetActive(ArcanesPanel, true);
                SetText(txtRewardArcanesValue, '+' + Result.RewardArcanes.ToString("#,##0"));
            }
            else
            {
                SetActive(ArcanesPanel, false);
            }

            if (Result.RewardXP > 0)
            {
                SetActive(XPPanel, true);
                SetTextAndActive(txtRewardXpValue, '+' + Result.RewardXP.ToString("#,##0"));
            }
            else
            {
                SetActive(XPPanel, false);
            }
        }

        //------------------------
        //      EVENTS
        //------------------------
        public void ButtonCloseClicked()
        {
            Hide();
        }

        public void Hide()
        {
            Win.Hide();
        }

        //------------------
        // Transition Events
        //------------------
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            // The flag is cleared after raising the event, so later Hidden transitions do not
            // report the result again.
            if (isWindowVisible && state == UIWindow.VisualState.Hidden && WindowClosed != null)
            {
                WindowClosed(Result);
                isWindowVisible = false;
            }
        }

        public void ButtonRewardVideoClicked()
        {
            try
            {
                if (!isRewardAssigned)
                {
                    // Shows loading text while the ad plays. The outcome arrives in
                    // HandleRewardVideoResult.
                    SetText(txtRewardVideo, XRes.GetString("gameLoadingVideo"));
                    AdShowRewardedVideo("rewardedvideoquestcomplete");
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }


        //------------------
        // Private Members
        //------------------
        protected override void HandleRewardVideoResult(UnityEngine.Monetization.ShowResult showResult)
        {
            try
            {
                base.HandleRewardVideoResult(showResult);

                if (!isRewardAssigned)
                {
                    if (showResult == UnityEngine.Monetization.ShowResult.Finished && Result != null)
                    {
                        // Example: RewardGold 250 gives a bonus of 25 gold, and RewardGold 0 gives
                        // none.
                        int bonusGold = Convert.ToInt32(Result.RewardGold * 0.1f);
                        int bonusArcanes = 1;

                        XQContext.Slot.PlayerGold += bonusGold;
                        XQContext.Slot.PlayerArcanes += bonusArcanes;
                        // The slot is saved at once so the bonus persists even if the window is
                        // never closed normally.
                        XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);

                        isRewardAssigned = true;
                        SetActive(btnRewardVideo, false);
                        SetText(txtRewardVideo, XRes.GetString("gameBonusReceived"));

                        // Result is updated after the slot so LoadRewards shows totals that
                        // include the bonus. WindowClosed later passes these same totals.
                        Result.RewardGold += bonusGold;
                        Result.RewardArcanes += bonusArcanes;
                        LoadRewards();

                        AnalyticsHelper.LogVideoRewardCompeled("rewardedvideoquestcomplete",
                            "QUESTCOMPLETE", Result.CompletedQuestId, bonusGold, bonusArcanes);

                        // set stats
                        if (XQContext.Slot != null && XQContext.Slot.Stats != null)
                        {
                            XQContext.Slot.Stats.WatchedQuestCompletedAds++;
                        }

                    } else if (showResult == UnityEngine.Monetization.ShowResult.Failed) {
                        // On failure the label changes but the button stays, so the player can try
                        // again. A skipped video leaves the loading text and grants nothing.
                        SetText(txtRewardVideo, XRes.GetString("gameNoVideo"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }
    }
}
