using System;
using System.IO;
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
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            if (primaryQuestId == null)
            {
                XQContext.BeginPrimaryQuest(questId);
            }
            else
            {
                XQContext.BeginPrimaryQuest(primaryQuestId);
                QuestInfo quest = QuestsHelper.GetQuestInfo(questId);
                XQContext.BeginSideQuest(quest, quest.Tasks[0]);
            }
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            XQGameContext.Rnd = new Random(1);
            UnityEngine.Random.InitState(1);
            return new GameSession(location, dataPath);
        }

        /// <summary>Runs the commands until the printed text holds expected (at most tries rounds).</summary>
        static string RunUntil(GameSession game, string expected, int tries, params string[] commands)
        {
            string log = "";
            for (int i = 0; i < tries && !log.Contains(expected); i++)
                log += game.Run(commands);
            return log;
        }

        [Fact]
        public void WonFightCompletesTheTaskAndReloadsToTheNextLocation()
        {
            using var game = StartOnQuest("Q1_06F", "A1O3F1", "Q1_05P");
            string intro = game.Run("wait 7", "show");
            Assert.Contains("hpBar/Value \"100/100\"", intro);
            Assert.Equal(1, XQContext.ActiveTask.TaskId);

            // pause and resume, then walk up to the champion and punch until he falls
            game.Run("key PauseGame down", "frames 1", "key PauseGame up", "call GamePauseWindow ButtonCloseClicked", "frames 1",
                "key Right down", "wait 0.8", "key Right up");
            string fight = RunUntil(game, "[scene] A1O3\n", 60, "key FAttack3 down", "frames 1", "key FAttack3 up", "wait 1", "show");

            Assert.Contains("GameFightingEnemyInfoPanel/hpBar/Value \"4/100\"", fight);
            Assert.Contains("[scene] A1O3\n", fight);
            Assert.Equal("Q1_06F", XQContext.ActiveQuest.QuestId);
            Assert.Equal(2, XQContext.ActiveTask.TaskId);
            Assert.Equal("A1O3", XQContext.LocationId);
        }

        [Fact]
        public void Debug1()
        {
            using var game = StartOnQuest("Q1_08H", "A1H1");
            var sb = new System.Text.StringBuilder();
            File.WriteAllText("/tmp/j9-dbg.txt", game.Log + game.Run("frames 1"));
            var sc = Zenvodor.XQuestARPG1.Game.Scenes.HorseGameScene.Instance;
            for (int k = 0; k < 16; k++) { sb.AppendLine("B " + sc.GameStatus + " " + UnityEngine.Time.timeScale + " " + sc.playerController.transform.position); game.Run("wait 0.5"); }
            File.WriteAllText("/tmp/j9-dbg.txt", sb.ToString() + game.Log);
        }

        [Fact]
        public void RideEndsWithTheScoreAndAcceptPaysTheRewardAndCompletesTheQuest()
        {
            using var game = StartOnQuest("Q1_08H", "A1H1");
            game.Run("wait 7");
            string ride = RunUntil(game, "HorseGameGameOver/txtScore", 120, "key Jump down", "frames 1", "key Jump up", "wait 1.3", "show");
            File.WriteAllText("/tmp/j9-ride.txt", game.Log);
            Assert.Contains("HorseGameGameOver/txtScore \"Score: ", ride);
            int gold = XQContext.Slot.PlayerGold;

            string accepted = game.Run("call HorseGameGameOver ButtonAcceptClicked", "wait 1");
            Assert.True(XQContext.Slot.PlayerGold > gold);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_08H");
            Assert.Contains("[scene] ", accepted);
        }
    }
}
