using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace XQuestARPG1.Tests
{
    /// <summary>The hero, the enemies and the ally in a field location the player starts (A1O1, the first quest's FindCave task).</summary>
    public sealed class CharacterTests
    {
        // A slot as the game saves it once the first quest reaches its task in A1O1, started by the player on that location.
        static GameSession StartFieldLocation()
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-chars-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            EngineLoop.Reset();
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            Hero hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            XQContext.TutorialCompleted(hero, 0);
            XQContext.BeginPrimaryQuest("Q1_01P");
            XQContext.ActiveTaskCompleted();
            XQContext.ActiveTaskCompleted();
            return new GameSession("A1O1", dataPath);
        }

        [Fact]
        public void Scratch()
        {
            using GameSession game = StartFieldLocation();
            string s = game.Run("frames 1");
            var g = GameObject.Find("Goblin1");
            s += string.Join(",", g.GetComponents<Component>().Select(c => c.GetType().Name + (c == null ? "(null)" : ""))) + "\n";
            s += game.Run("frames 1");
            s += string.Join(",", g.GetComponents<Component>().Select(c => c.GetType().Name + (c == null ? "(null)" : ""))) + "\n";
            var ec = g.GetComponent<EnemyController>();
            try { var go2 = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameScene/Placeholders/Enemy")); GameScene.Instance.SpawnEnemy(XQConsts.EnemiesTypes.goblin, XQConsts.EnemiesVariants.warrior, XQConsts.EnemiesGrades.normal, null, go2); } catch (Exception e) { s += e + "\n"; }
            s += ec.aiStatus + " " + ec.transform.position + " " + ec.gameObject.activeInHierarchy + "\n";
            s += game.Run("wait 5", "tree", "call scene EnableUserIteraction true", "frames 1", "show");
            File.WriteAllText("/tmp/j6log.txt", game.Log + "\n=====\n" + s);
        }
    }
}
