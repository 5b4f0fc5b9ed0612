using System;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;

namespace XQuestARPG1.Tests
{
    /// <summary>The fighting arena and the horse runner, played from the player on a slot whose active quest is theirs.</summary>
    public class MiniGameTests
    {
        /// <summary>A new act 1 slot playing questId (a fight is begun from the primary quest primaryQuestId, as its giver
        /// does), saved; then the player started at the quest's location, which plays the saved slot. The game's random
        /// numbers are seeded.</summary>
        static GameSession StartOnQuest(string questId, string location, string primaryQuestId = null)
        {
            // NewContext returns a fresh data folder, so each test plays its own slot and saves.
            string dataPath = GameSession.NewContext();
            XQContext.CreateNewGameSlot(false);
            // With no primary quest given, questId itself is begun as the primary quest.
            if (primaryQuestId == null)
            {
                XQContext.BeginPrimaryQuest(questId);
            }
            else
            {
                // The primary quest is begun first because abandoning the side quest returns to
                // it, as the lost-fight test checks.
                XQContext.BeginPrimaryQuest(primaryQuestId);
                QuestInfo quest = QuestsHelper.GetQuestInfo(questId);
                // The side quest starts at its first task, on top of the primary quest.
                XQContext.BeginSideQuest(quest, quest.Tasks[0]);
            }
            // The slot is saved before the session starts, because the session plays the saved
            // slot and not the one in memory.
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            // Seeded after the save and before the session, so the rolls the session makes repeat
            // on every run. Fixed values such as the ride's score of 667 depend on this.
            GameSession.SeedRolls();
            return new GameSession(location, dataPath);
        }

        /// <summary>Runs the commands until the printed text holds expected (at most tries rounds).</summary>
        static string RunUntil(GameSession game, string expected, int tries, params string[] commands)
        {
            string log = "";
            // This stops as soon as expected appears. The log holds every round's text, so a later
            // assertion can match any round. If expected never appears, the text printed so far is
            // returned and the caller's assertion fails.
            for (int i = 0; i < tries && !log.Contains(expected); i++)
                log += game.Run(commands);
            return log;
        }

        [Fact]
        public void TheBanditsOfferLeadsToTheArenaAndAWonFightComesBackToHisReward()
        {
            // In the bandits' lands on the primary quest, the hero walks up to the bandit and accepts his offer.
            using var game = GameSession.StartAt("Q1_05P", 2);
            GameSession.SeedRolls();
            string offered = game.Run("wait 3", "move Hero -30 0 18", "wait 10", "show");
            Assert.Contains("WinQuestConfirm/TxtQuestTitle \"The Bandit Champion\"", offered);
            string intro = game.Run("call WinQuestConfirm QuestConfirmAcceptClicked", "wait 10", "show");
            Assert.Contains("[scene] A1O3F1\n", intro);
            Assert.Contains("hpBar/Value \"100/100\"", intro);
            Assert.Equal(1, XQContext.ActiveTask.TaskId);

            // pause and resume, then walk up to the champion and punch until he falls
            game.Run("key PauseGame down", "frames 1", "key PauseGame up", "call GamePauseWindow ButtonCloseClicked", "frames 1",
                "key Right down", "wait 0.8", "key Right up");
            // Up to 60 rounds of one punch followed by one second of waiting. The loop ends when
            // the return to the bandits' lands is printed.
            string fight = RunUntil(game, "[scene] A1O3\n", 60, "key FAttack3 down", "frames 1", "key FAttack3 up", "wait 1", "show");
            // The champion's bar must have shown 4/100 at some point in the fight log.
            Assert.Contains("GameFightingEnemyInfoPanel/hpBar/Value \"4/100\"", fight);
            Assert.Contains("[scene] A1O3\n", fight);

            // back in the bandits' lands, the bandit's last line, then the reward
            int gold = XQContext.Slot.PlayerGold;
            string paid = game.Run("wait 10", "show");
            // The reward is computed for the hero as he is after the fight. reward[1] is the gold,
            // and #,##0 matches the thousands separators the panel prints.
            long[] reward = QuestsHelper.GetQuestReward(XQContext.Hero, QuestsHelper.GetQuestInfo("Q1_06F"));
            Assert.Contains($"Canvas_QuestCompleted/Win/txtRewardGoldValue \"+{reward[1]:#,##0}\"", paid);
            Assert.Equal(gold + reward[1], XQContext.Slot.PlayerGold);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_06F");
            // After the side quest, the primary quest is back at task 2 in the bandits' lands.
            Assert.Equal(("Q1_05P", 2, "A1O3"), (XQContext.ActiveQuest.QuestId, XQContext.ActiveTask.TaskId, XQContext.LocationId));
            game.AssertNoExceptions();
        }

        [Fact]
        public void LostFightShowsGameOverAndAbandonReturnsToThePrimaryQuest()
        {
            using var game = StartOnQuest("Q1_06F", "A1O3F1", "Q1_05P");

            // the hero stands still: the champion comes and punches until the hero falls
            string fight = RunUntil(game, "You lost the fight.", 30, "wait 2", "show");
            Assert.Contains("GameFightingHeroInfoPanel/hpBar/Value", fight);
            Assert.Contains("Canvas_GameOver/Win/txtSubtitle \"You lost the fight.\"", fight);

            string abandoned = game.Run("call Canvas_GameOver ButtonAbandonQuestClicked", "wait 1");
            Assert.Contains("[scene] A1O3\n", abandoned);
            Assert.Equal("Q1_05P", XQContext.ActiveQuest.QuestId);
            Assert.Equal("A1O3", XQContext.LocationId);
            Assert.Equal(XQConsts.SlotSaveTypes.SideQuestAbandoned, XQContext.Slot.SaveType);
        }

        [Fact]
        public void RideEndsWithItsScoreAndAcceptPaysTheRewardAndCompletesTheQuest()
        {
            using var game = StartOnQuest("Q1_08H", "A1H1");
            Assert.Contains("HorseGameScorePanel/txtScore \"0\"", game.Run("wait 3", "show"));

            // after the countdown, the coins lane on the right, until the rider runs into an obstacle
            string ride = game.Run("wait 1", "key Right down", "frames 1", "key Right up", "wait 30", "show");
            // 667 and +780 hold only for the seeded rolls and these exact key timings. Changing
            // any wait changes both numbers.
            Assert.Contains("HorseGameGameOver/txtScore \"Score: 667\"", ride);
            Assert.Contains("HorseGameGameOver/txtBonusGold \"+780\"", ride);
            int gold = XQContext.Slot.PlayerGold;
            // Read before Accept, while the ride's quest is still the active quest.
            long actRewardGold = QuestsHelper.GetActReward(XQContext.Hero, XQContext.ActiveQuest.Info)[1];

            string accepted = game.Run("call HorseGameGameOver ButtonAcceptClicked", "wait 1");
            // Accept pays the ride's 780 bonus and also the act's gold, since the ride ends the
            // act.
            Assert.Equal(gold + 780 + actRewardGold, XQContext.Slot.PlayerGold);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_08H");
            Assert.Contains("[scene] ActCompleteScene", accepted);
        }

        [Fact]
        public void RetryRestartsTheRideWithoutReward()
        {
            using var game = StartOnQuest("Q1_08H", "A1H1");
            // With no steering, the ride has ended by 12 seconds, so the game-over panel's Retry
            // can be called.
            game.Run("wait 12");
            int gold = XQContext.Slot.PlayerGold;

            string retried = game.Run("call HorseGameGameOver ButtonRetryClicked", "wait 1", "show");
            Assert.Contains("[scene] A1H1", retried);
            Assert.Contains("HorseGameScorePanel/txtScore \"0\"", retried);
            // Retry pays nothing and leaves the ride's quest active.
            Assert.Equal(gold, XQContext.Slot.PlayerGold);
            Assert.Equal("Q1_08H", XQContext.ActiveQuest.QuestId);
        }

    }
}
