using System;
using System.IO;
using UnityEngine;
using XQuestARPG1.Player;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace XQuestARPG1.Tests
{
    /// <summary>The game as the player starts it, on a fresh data folder: typed commands in, the log out.</summary>
    public sealed class GameSession : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        public readonly GamePlayer Player;
        public readonly string DataPath;

        public GameSession(string scene = GamePlayer.StartScene, string dataPath = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "xq-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", DataPath);
            Player = new GamePlayer(log);
            Player.Start(scene);
        }

        public string Log => log.ToString();

        /// <summary>Runs typed commands, one a line, and returns what the game printed meanwhile.</summary>
        public string Run(params string[] commands)
        {
            int from = log.GetStringBuilder().Length;
            foreach (string command in commands)
                Player.Execute(command);
            return log.ToString().Substring(from);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }
    }
}
