using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;

namespace XQuestARPG1.Tests
{
    public sealed class MenuTests
    {
        readonly ITestOutputHelper output;
        public MenuTests(ITestOutputHelper output) { this.output = output; XQContext.IsInitialized = false; }

        [Fact]
        public void Scratch()
        {
            string path = Path.Combine(Path.GetTempPath(), "xq-j5-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", path);
            if (File.Exists("/tmp/j5/tut")) new GameSettings { IsTutorialPlayed = true }.Save();
            using var game = new GameSession(dataPath: path);
            string log = game.Run(File.ReadAllLines("/tmp/j5/cmds"));
            var lf = typeof(Zenvodor.XQuestARPG1.Engine.UI.SceneFaderHelper).GetField("loadingFader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) as UnityEngine.Object;
            File.WriteAllText("/tmp/j5/out", game.Log + "\nFADER " + (lf == null) + " " + (lf is null) + " ts=" + Time.timeScale);
            game.Dispose();
            XQContext.IsInitialized = false;
            using var game2 = new GameSession(dataPath: path);
            game2.Run(File.ReadAllLines("/tmp/j5/cmds2"));
            File.WriteAllText("/tmp/j5/out2", game2.Log);
        }
    }
}
