using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;

namespace XQuestARPG1.Tests
{
    /// <summary>Every location loaded as the game loads it: a saved slot standing there, then LoadingGameScene.</summary>
    public sealed class LocationLoadTests
    {
        // The slot hero creation saves, moved to the location with the quest task played there, as the quest chain leaves it.
        static GameSession StartAt(string locationId)
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-locload-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            EngineLoop.Reset();
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(locationId == "A0BASE");
            if (locationId != "A0BASE")
            {
                Hero hero = XQContext.CreateNewHero();
                XQContext.InitNewHeroClass(hero, true, false, false);
                XQContext.TutorialCompleted(hero, 0);
                int act = QuestsHelper.GetLocationById(locationId).ActNumber;
                XQContext.Slot.ActiveAct = new ActStatus() { ActNumber = act };
                GameActInfo actInfo = QuestsHelper.GetActInfo(act);
                QuestInfo quest = actInfo.PrimaryQuestIds.Concat(actInfo.SideQuestIds).Select(QuestsHelper.GetQuestInfo)
                    .First(q => q.Tasks.Any(t => t.TaskLocationId == locationId));
                XQContext.BeginPrimaryQuest(quest.QuestType == XQConsts.QuestTypes.Primary ? quest.Id : actInfo.PrimaryQuestIds[0]);
                if (quest.QuestType != XQConsts.QuestTypes.Primary)
                    XQContext.BeginSideQuest(quest, quest.Tasks[0]);
                QuestTaskInfo task = quest.Tasks.First(t => t.TaskLocationId == locationId);
                XQContext.Slot.ActiveTask = new QuestTaskStatus() { TaskId = task.Id, Info = task };
                XQContext.Slot.LocationId = locationId;
                XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);
            }
            XQContext.LoadSavedSlot(XQContext.Slots.GetSlotById(XQContext.Slot.SlotId));
            XQContext.TmpGameScene = LevelHelper.GetCurrentGameScene();
            return new GameSession("LoadingGameScene", dataPath);
        }

        [Theory]
        [InlineData("A0BASE")]
        [InlineData("A1BASE")]
        [InlineData("A1O1")]
        [InlineData("A1O1S1")]
        [InlineData("A1O1X1")]
        [InlineData("A1O1S2")]
        [InlineData("A1O1P1")]
        [InlineData("A1O2")]
        [InlineData("A1O2X1")]
        [InlineData("A1O2S1")]
        [InlineData("A1O2P1_0")]
        [InlineData("A1O2P1")]
        [InlineData("A1O3")]
        [InlineData("A1O3P1_0")]
        [InlineData("A1O3P1")]
        [InlineData("A1O4")]
        [InlineData("A2BASE")]
        [InlineData("A2O1")]
        [InlineData("A2O1P1")]
        [InlineData("A2O1S1")]
        [InlineData("A2O2")]
        [InlineData("A2O2S1")]
        [InlineData("A2O2P1_0")]
        [InlineData("A2O2P1_1")]
        [InlineData("A2O2P1")]
        [InlineData("A2O3")]
        [InlineData("A2O3P1_0")]
        [InlineData("A2O3P1")]
        [InlineData("A3BASE")]
        [InlineData("A3O1")]
        [InlineData("A3O1P1")]
        [InlineData("A3O2")]
        [InlineData("A3O2S1")]
        [InlineData("A3O2P1")]
        [InlineData("A3O3")]
        [InlineData("A3O3P1")]
        [InlineData("A4BASE")]
        [InlineData("A4O1")]
        [InlineData("A4O1P1")]
        [InlineData("A4O2")]
        [InlineData("A4O2P1")]
        [InlineData("A4O3")]
        [InlineData("A4O3P1")]
        [InlineData("A4O3P1_DEATH")]
        [InlineData("A4O4")]
        [InlineData("A4O4P1_0")]
        [InlineData("A4O4P1_1")]
        [InlineData("A4O4P1_2")]
        [InlineData("A4O4P1_3")]
        [InlineData("A4O4P1_HOME")]
        [InlineData("A4O4P1")]
        [InlineData("A4O4P1_FINAL")]
        public void Explore(string id)
        {
            using GameSession game = StartAt(id);
            game.Run("wait 10");
            File.AppendAllText("/tmp/j7c-out.txt", "==== " + id + " -> " + SceneManager.GetActiveScene().name + "\n"
                + string.Join("\n", game.Log.Split('\n').SkipWhile(l => !l.StartsWith("Exception")).Take(8)) + "\n");
        }
    }
}
