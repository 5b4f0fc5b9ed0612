using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace XQuestARPG1.Tests
{
    /// <summary>Every location loaded as the game loads it (a saved slot standing there, then LoadingGameScene), and the tutorial.</summary>
    public sealed class LocationLoadTests
    {
        // Every location of QuestsHelper's table but the mini-games (A*F1 fights, A*H1 horse runs).
        static readonly string[] Locations =
        {
            "A0BASE",
            "A1BASE", "A1O1", "A1O1S1", "A1O1X1", "A1O1S2", "A1O1P1", "A1O2", "A1O2X1", "A1O2S1", "A1O2P1_0", "A1O2P1",
            "A1O3", "A1O3P1_0", "A1O3P1", "A1O4",
            "A2BASE", "A2O1", "A2O1P1", "A2O1S1", "A2O2", "A2O2S1", "A2O2P1_0", "A2O2P1_1", "A2O2P1", "A2O3", "A2O3P1_0", "A2O3P1",
            "A3BASE", "A3O1", "A3O1P1", "A3O2", "A3O2S1", "A3O2P1", "A3O3", "A3O3P1",
            "A4BASE", "A4O1", "A4O1P1", "A4O2", "A4O2P1", "A4O3", "A4O3P1", "A4O3P1_DEATH", "A4O4", "A4O4P1_0", "A4O4P1_1",
            "A4O4P1_2", "A4O4P1_3", "A4O4P1_HOME", "A4O4P1", "A4O4P1_FINAL",
        };

        // The slot hero creation saves (the tutorial's slot for A0BASE), moved to the location with the quest task played
        // there (of a side quest: begun from the act's first primary quest, as its offer does).
        static GameSession StartAt(string locationId)
        {
            // The tutorial location has no hero creation slot: a tutorial slot is made and
            // continued as it stands.
            if (locationId == "A0BASE")
            {
                string tutorial = GameSession.NewContext();
                XQContext.CreateNewGameSlot(true);
                return GameSession.ContinueThroughLoading(tutorial);
            }
            return GameSession.ContinueThroughLoading(GameSession.SaveNewHero(slot =>
            {
                // The act is the one the location belongs to, begun on its own.
                GameActInfo act = QuestsHelper.GetActInfo(QuestsHelper.GetLocationById(locationId).ActNumber);
                slot.ActiveAct = new ActStatus() { ActNumber = act.Number };
                // The first quest of the act, primaries before side quests, with a task at the
                // location; with none, the act's first primary quest.
                QuestInfo quest = act.PrimaryQuestIds.Concat(act.SideQuestIds).Select(QuestsHelper.GetQuestInfo)
                    .FirstOrDefault(q => q.Tasks.Any(t => t.TaskLocationId == locationId)) ?? QuestsHelper.GetQuestInfo(act.PrimaryQuestIds[0]);
                // A side quest is begun from the act's first primary quest, which must be active
                // first.
                XQContext.BeginPrimaryQuest(quest.QuestType == XQConsts.QuestTypes.Primary ? quest.Id : act.PrimaryQuestIds[0]);
                if (quest.QuestType != XQConsts.QuestTypes.Primary)
                    XQContext.BeginSideQuest(quest, quest.Tasks[0]);
                // The task set at the location, or the quest's first task when none is.
                QuestTaskInfo task = quest.Tasks.FirstOrDefault(t => t.TaskLocationId == locationId) ?? quest.Tasks[0];
                slot.ActiveTask = new QuestTaskStatus() { TaskId = task.Id, Info = task };
                slot.LocationId = locationId;
            }));
        }

        [Fact]
        public void EveryLocationLoadsThroughTheLoadingSceneWithItsHeroAndRunsWithoutException()
        {
            List<string> failures = new List<string>();
            // Each location gets its own session; failures are collected so one run reports every
            // broken location together.
            foreach (string id in Locations)
            {
                using GameSession game = StartAt(id);
                game.Run("wait 1");
                string reached = SceneManager.GetActiveScene().name;
                // Scene and hero are checked after one second, before the nine seconds in which
                // A4O4P1_FINAL may leave its scene.
                bool placed = GameScene.Instance != null && GameScene.Instance.SceneLocationId == id && GameScene.Instance.heroController != null;
                // Its first seconds (A4O4P1_FINAL's last cutscene ends the act meanwhile).
                game.Run("wait 9");
                string exception = game.FirstException;
                // The log must open with the loading scene, proving the location was reached
                // through it.
                if (!game.Log.StartsWith("[scene] LoadingGameScene\n") || reached != id || !placed || exception != null)
                    failures.Add(id + " -> " + reached + " " + exception);
            }
            Assert.Empty(failures);
        }

        [Fact]
        public void TutorialPlaysFromTheFirstNewAdventureToHeroCreation()
        {
            using GameSession game = new GameSession();
            game.Run("wait 4", "call scene NewAdventureButtonClicked", "wait 30");
            // The intro, the first cutscene and the mother's line: the task is to talk with the father.
            Assert.Equal("A0BASE", SceneManager.GetActiveScene().name);
            Assert.Contains("textTxtTaskDesc \"Talk with your father\"", game.Run("show"));
            TapThroughHelp(game, "HelpGame03Move", "HelpGame10Camera");

            Assert.Contains("textTxtTaskDesc \"Pick up the mace from the shed\"", game.Run("move Hero 8 0 0", "wait 16", "show"));
            TapThroughHelp(game, "HelpGame01Bars");
            string shown = game.Run("move Hero 0 0 15", "wait 11", "show");
            Assert.Contains("counterTxtCount \"0/3\"", shown);
            Assert.DoesNotContain("Pick up the mace", shown);
            TapThroughHelp(game, "HelpGame03Action", "HelpGame02Map");
            Assert.Equal(XQConsts.EquipCardTypes.Mace01, XQContext.Hero.EquipmentSlots.Get(XQConsts.EquipSlots.WeaponPrimary).EquipmentType);
            shown = game.Run("move Hero 15 0 10", "wait 1", "move Hero 18 0 10", "wait 1", "move Hero 21 0 10", "wait 1", "show");
            Assert.Contains("textTxtTaskDesc \"Return home\"", shown);
            Assert.DoesNotContain("counterTxt", shown);
            // The new task's title comes in where the first one did, not where the last one slid out to.
            Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<Zenvodor.XQuestARPG1.Panels.GameActiveTaskInfoPanel>().txtTitle.transform.localPosition.x);

            // Home: the final cutscene (the cult takes the parents) ends the tutorial.
            string final = game.Run("move Hero -8 0 0", "wait 2", "show");
            Assert.Contains("DialogueTxtLine \"Run! They have come for us!\"", final);
            game.Run("wait 9");
            Assert.Equal("HeroCreationScene", SceneManager.GetActiveScene().name);
            game.AssertNoExceptions();
        }

        // The task's help pages, shown in turn as the player taps through them, then closed.
        static void TapThroughHelp(GameSession game, params string[] pages)
        {
            // Each page's text must match its resource string before the tap moves on to the next
            // page.
            foreach (string page in pages)
                Assert.Contains("Canvas_Help/Win/" + page + "/Text \"" + XHelpRes.GetString(page) + "\"", game.Run("show", "call Canvas_Help HelpClicked"));
            // A second after the last tap the help is gone.
            Assert.DoesNotContain("Canvas_Help", game.Run("wait 1", "show"));
        }
    }
}
