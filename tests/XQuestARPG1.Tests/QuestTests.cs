using System;
using System.IO;
using System.Linq;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;

namespace XQuestARPG1.Tests
{
    public sealed class QuestTests
    {
        [Fact]
        public void ScratchRun()
        {
            if (!File.Exists("/tmp/j7a/cmds.txt")) return;
            string[] lines = File.ReadAllLines("/tmp/j7a/cmds.txt");
            XQContext.IsInitialized = false;
            XQContext.ScenesStack = new StackList<string>();
            using var game = new GameSession(lines[0], "/tmp/j7a/w");
            UnityEngine.SceneManagement.SceneManager.SceneTypeResolver = n => n == "A1O4" ? typeof(A1O4Scene) : XQuestARPG1.Player.GamePlayer.ResolveSceneType(n);
            if (lines[0] == "A1O4") { XQContext.IsInitialized = false; game.Player.Start("A1O4"); UnityEngine.SceneManagement.SceneManager.SceneTypeResolver = n => n == "A1O4" ? typeof(A1O4Scene) : XQuestARPG1.Player.GamePlayer.ResolveSceneType(n); game.Run("quit"); }
            var log = new System.Text.StringBuilder();
            foreach (string l in lines.Skip(1))
            {
                if (l == "killboss")
                try {
                    var boss = UnityEngine.Object.FindObjectsOfType<EnemyController>().First(e => e.Enemy.EnemyGrade == XQConsts.EnemiesGrades.boss || e.Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss);
                    boss.Enemy.RemoveHealthPoints(boss.Enemy.HPCurrent);
                    GameScene.Instance.NotifyCharacterDeath(boss, GameScene.Instance.heroController, false);
                    log.AppendLine("> killed " + boss.name);
                } catch (Exception e) { log.AppendLine("> killboss failed " + e.Message); }
                else log.Append("> " + l + "\n" + game.Run(l));
            }
            File.WriteAllText("/tmp/j7a/scratch.log", game.Log + "\n=====\n" + log);
        }
    }
}
