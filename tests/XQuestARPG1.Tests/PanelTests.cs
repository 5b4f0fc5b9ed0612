using System;
using System.IO;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Utilities;

namespace XQuestARPG1.Tests
{
    public sealed class PanelTests
    {
        [Fact]
        public void Scratch()
        {
            string[] lines = File.ReadAllLines("/tmp/j4/cmds.txt");
            string[] setup = lines[0].Split(' ');
            string d = "/tmp/j4/run";
            if (Directory.Exists(d)) Directory.Delete(d, true);
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", d);
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            var hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            hero.Name = "Aldric";
            XQContext.TutorialCompleted(hero, 0);
            if (setup.Length > 1) { XQContext.BeginPrimaryQuest(setup[1]);
            var task = XQContext.ActiveQuest.Info.Tasks[int.Parse(setup[2])];
            XQContext.Slot.ActiveTask = new QuestTaskStatus() { TaskId = task.Id, Info = task };
            XQContext.Slot.LocationId = task.TaskLocationId; }
            if (setup.Length > 3) { QuestInfo quest = Zenvodor.XQuestARPG1.Engine.QuestsHelper.GetQuestInfo(setup[3]); XQContext.BeginSideQuest(quest, quest.Tasks[0]); }
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            XQContext.LoadSavedSlot(XQContext.Slots.GetSlotById(XQContext.Slot.SlotId));
            XQContext.TmpGameScene = Zenvodor.XQuestARPG1.Engine.LevelHelper.GetCurrentGameScene();
            using var game = new GameSession(setup[0], d);
            foreach (string l in lines[1..]) game.Run(l);
            File.WriteAllText("/tmp/j4/out.txt", game.Log);
        }
    }
}
