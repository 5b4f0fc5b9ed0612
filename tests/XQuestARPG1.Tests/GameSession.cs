using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using XQuestARPG1.Player;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace XQuestARPG1.Tests
{
    /// <summary>The game as the player starts it, on a fresh data folder: typed commands in, the log out.</summary>
    public sealed class GameSession : IDisposable
    {
        /// <summary>
        /// Everything the game prints goes here; Run returns only what was added while its commands
        /// ran.
        /// </summary>
        readonly StringWriter log = new StringWriter();
        public readonly GamePlayer Player;
        public readonly string DataPath;

        public GameSession(string scene = GamePlayer.StartScene, string dataPath = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "xq-tests-" + Guid.NewGuid().ToString("N"));
            // Set before the player is built, so the game it starts reads and writes this folder
            // and not an earlier test's.
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", DataPath);
            Player = new GamePlayer(log);
            Player.Start(scene);
        }

        public string Log => log.ToString();

        /// <summary>The first <c>Exception:</c> line logged (the game, as in Unity, logs an exception and goes on), or null.</summary>
        public string FirstException => Log.Split('\n').FirstOrDefault(line => line.StartsWith("Exception:"));

        public void AssertNoExceptions() => Assert.Null(FirstException);

        /// <summary>A fresh data folder (or dataPath), and the game's context loaded from it as on a first start.</summary>
        public static string NewContext(string dataPath = null)
        {
            dataPath ??= Path.Combine(Path.GetTempPath(), "xq-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            // The loop and the context are cleared first, so that Initialize loads from the new
            // folder rather than keeping what an earlier test loaded.
            EngineLoop.Reset();
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            return dataPath;
        }

        /// <summary>In a new context, the slot saved as hero creation saves it without the tutorial (act 1 at A1BASE):
        /// shapeHero changes the new hero before it is confirmed, changeSlot the slot, saved again after it. Returns the data path.</summary>
        public static string SaveNewHero(Action<SaveSlotStatus> changeSlot = null, Action<Hero> shapeHero = null, string dataPath = null)
        {
            dataPath = NewContext(dataPath);
            XQContext.CreateNewGameSlot(false);
            Hero hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            shapeHero?.Invoke(hero);
            XQContext.TutorialCompleted(hero, 0);
            changeSlot?.Invoke(XQContext.Slot);
            // Saved with whatever save type the slot holds after changeSlot, which callers may
            // set.
            XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);
            return dataPath;
        }

        /// <summary>The saved slot continued as the main menu continues it: the player started at the loading screen, which
        /// loads the slot's location.</summary>
        public static GameSession ContinueThroughLoading(string dataPath)
        {
            // The scene to load is set before the session starts at LoadingGameScene, as the main
            // menu sets it before going there.
            XQContext.TmpGameScene = LevelHelper.GetCurrentGameScene();
            return new GameSession("LoadingGameScene", dataPath);
        }

        // A slot as hero creation saves it (act 1 at A1BASE), moved on through the game's own task completions to the
        // given quest's task, then loaded as the main menu's Continue does, through the loading screen.
        public static GameSession StartAt(string questId = "Q1_01P", int taskId = 0, string dataPath = null, int act = 1, Action<Hero> shapeHero = null)
        {
            return ContinueThroughLoading(SaveNewHero(slot =>
            {
                if (act != 1)
                    XQContext.BeginNewAct(QuestsHelper.GetActInfo(act));
                if (XQContext.ActiveQuest?.QuestId != questId)
                    XQContext.BeginPrimaryQuest(questId);
                // Completes tasks one at a time until taskId is reached; a taskId at or below the
                // current task completes none.
                while (XQContext.ActiveTask.TaskId < taskId)
                    XQContext.ActiveTaskCompleted();
            }, shapeHero, dataPath));
        }

        /// <summary>The game's random rolls (its own and Unity's) seeded, so that a fight or a drop plays the same each run.</summary>
        public static void SeedRolls(int seed = 1)
        {
            XQGameContext.Rnd = new System.Random(seed);
            UnityEngine.Random.InitState(seed);
        }

        /// <summary>Runs typed commands, one a line, and returns what the game printed meanwhile.</summary>
        public string Run(params string[] commands)
        {
            // Only text printed after this offset belongs to these commands.
            int from = log.GetStringBuilder().Length;
            foreach (string command in commands)
                Player.Execute(command);
            return log.ToString().Substring(from);
        }

        public void Dispose()
        {
            // Each test resets the loop on the way out, so the next session does not inherit this
            // one's running objects.
            EngineLoop.Reset();
        }
    }
}
