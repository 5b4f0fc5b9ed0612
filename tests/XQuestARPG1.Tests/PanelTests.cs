using UnityEngine;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Panels;

namespace XQuestARPG1.Tests
{
    /// <summary>The panels and dialogs no other job opens, opened as the game opens them.</summary>
    public sealed class PanelTests
    {
        /// <summary>
        /// Fails on a logged exception, and also on any text whose resource key was not found.
        /// </summary>
        static void AssertNoExceptionNorMissingText(GameSession game)
        {
            game.AssertNoExceptions();
            Assert.DoesNotContain("Cannot find resource key", game.Log);
        }

        [Fact]
        public void PanelsNoOtherJobOpensOpenWithTheirTexts()
        {
            // A slot just saved (as hero creation and every checkpoint save it) on the second quest's way out of the camp,
            // the hero with a stat point to spend, loaded through the loading screen.
            string dataPath = GameSession.SaveNewHero(slot =>
            {
                // The spare stat point is why the level-up help page is expected on load.
                slot.Hero.AvailableStatsPoints = 1;
                XQContext.BeginPrimaryQuest("Q1_03P");
                // Tasks[1] is the task after the start. The slot's location follows that task, so
                // loading opens its scene.
                QuestTaskInfo task = XQContext.ActiveQuest.Info.Tasks[1];
                slot.ActiveTask = new QuestTaskStatus() { TaskId = task.Id, Info = task };
                slot.LocationId = task.TaskLocationId;
                // Saved as TaskCompleted, the type a checkpoint save uses, so the save
                // notification shows.
                slot.SaveType = XQConsts.SlotSaveTypes.TaskCompleted;
            });

            using (var game = GameSession.ContinueThroughLoading(dataPath))
            {
                // The save notification (LevelPrefabs.CreateUIInstance) and the level-up help page (Canvas_Help).
                string shown = game.Run("wait 1", "show");
                Assert.Contains("CanvasSaveNotification/GameSaveNotificationPanel/txtTitle \"Progress saved\"", shown);
                Assert.Contains("Canvas_Help/Win/HelpGame09LevelUp/Text \"" + XHelpRes.GetString("HelpGame09LevelUp") + "\"", shown);

                // The rewarded-video panel, once the player has the hand: its confirm, then no ad to show and nothing paid.
                int gold = XQContext.Slot.PlayerGold, arcanes = XQContext.Slot.PlayerArcanes;
                // The help page is closed and input enabled first, since the reward button is
                // clicked only after that.
                shown = game.Run("call Canvas_Help HelpClicked", "call scene EnableUserIteraction true", "frames 1",
                    "call VideoRewardPanel ButtonRewardClicked", "show");
                Assert.DoesNotContain("Canvas_Help", shown);
                Assert.Contains("txtBody \"Watch a short video and get 840 gold and 1 arcane?\"", shown);
                game.Run("click btnYes", "wait 1");
                // No ad is available, so neither gold nor arcanes change and the panel stays.
                Assert.Equal((gold, arcanes), (XQContext.Slot.PlayerGold, XQContext.Slot.PlayerArcanes));
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<VideoRewardPanel>());

                // The settings dialog the pause window opens (created in its own canvas); closing it resumes the game.
                shown = game.Run("key PauseGame down", "frames 1", "key PauseGame up", "call GamePauseWindow ButtonSettingsClicked", "frames 2", "show");
                Assert.Contains("CanvasSettings/SettingsDialog/chkMusic [toggle on]", shown);
                shown = game.Run("call SettingsDialog ButtonCancelClicked", "wait 1", "show");
                Assert.DoesNotContain("CanvasSettings", shown);
                // Time scale back at 1 shows that closing the dialog undid the pause.
                Assert.Equal(1f, Time.timeScale);
                AssertNoExceptionNorMissingText(game);
            }

            // The tenth start of the main menu after the tutorial asks for a review; Yes opens the store page, once.
            new GameSettings { IsTutorialPlayed = true, ReviewRunCounter = 9 }.Save();
            using (var menu = new GameSession(dataPath: dataPath))
            {
                menu.Run("wait 4");
                Assert.True(UnityEngine.Object.FindObjectOfType<MainReviewDialog>().IsOpen);
                menu.Run("call reviewDlg ButtonYesClicked", "wait 1");
                Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.LastOpenedURL);
                // The Yes answer is stored as 1 in the settings.
                Assert.Equal(1, GameSettings.Load().ReviewAnswer);
                AssertNoExceptionNorMissingText(menu);
            }
        }
    }
}
