// SCRATCH (J7b exploration; removed before the report).
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;

namespace XQuestARPG1.Tests
{
    public sealed class J7bScratchTests
    {
        [Fact]
        public void Explore()
        {
            string[] lines = File.ReadAllLines("/tmp/j7b/cmds.txt");
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-j7b-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            EngineLoop.Reset();
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            Hero hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            XQContext.TutorialCompleted(hero, 0);
            if (lines[0].StartsWith("location "))
                XQContext.Slot.LocationId = lines[0].Substring(9);
            XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);
            XQContext.LoadSavedSlot(XQContext.Slots.GetSlotById(XQContext.Slot.SlotId));
            XQContext.TmpGameScene = LevelHelper.GetCurrentGameScene();
            using var game = new GameSession("LoadingGameScene", dataPath);
            foreach (string l in lines)
                if (!l.StartsWith("location ")) { game.Log.GetType(); game.Run(l); }
            File.WriteAllText("/tmp/j7b/out.txt", game.Log);
        }
    }
}
