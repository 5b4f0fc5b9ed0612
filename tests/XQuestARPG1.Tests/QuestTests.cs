using System;
using System.IO;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Utilities;

namespace XQuestARPG1.Tests
{
    public sealed class QuestTests
    {
        [Fact]
        public void ScratchMakeBase()
        {
            string d = "/tmp/j7a/base";
            if (Directory.Exists(d)) Directory.Delete(d, true);
            XQContext.IsInitialized = false;
            XQContext.ScenesStack = new StackList<string>();
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", d);
            new GameSettings { IsTutorialPlayed = true }.Save();
            using var game = new GameSession(dataPath: d);
            string log = game.Run("wait 4", "call scene NewAdventureButtonClicked", "call tutorialDlg ButtonNoClicked", "wait 1",
                "type txtHeroName Aldric", "call scene ConfirmHeroClicked", "click btnYes", "wait 1", "call detailsPanel BtnConfirmClicked", "wait 2", "quit");
            File.WriteAllText("/tmp/j7a/base.log", log);
        }
    }
}
