/*
 * Plays quests end to end in the game's scenes through GameSession command scripts. Move, key and
 * axis commands drive the hero, call and click press UI, wait and frames advance time, and show
 * returns the visible text that assertions search. Most tests begin with StartAt on a quest id and
 * task index, then check the active scene and the quest/task pair through the Scene and Task
 * helpers. A second GameSession on the same DataPath reloads what the first one saved, which is
 * how repeat offers, checkpoints and purchases carried between scenes are checked. Sessions end
 * with AssertNoExceptions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace XQuestARPG1.Tests
{
    using static GameSession;

    /// <summary>Quests, dialogues and cutscenes, the mercenaries' board, travel and the acts' end, played in the locations.</summary>
    public sealed class QuestTests
    {
        [Fact]
        public void TheActOnePrimaryQuestChainPlaysThroughToItsEndByTypedCommands()
        {
            using GameSession game = new GameSession();
            SeedRolls();

            // The walk is a text file of commands in the output's Data folder, and one Run
            // executes its lines in order.
            string printed = game.Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "act1-walk.txt")));

            // Any "no active" message in the output fails the walk.
            Assert.DoesNotContain("no active", printed);
            Assert.Contains("[scene] HeroCreationScene", printed);
            Assert.EndsWith("ActCompleteScene", SceneManager.GetActiveScene().name);
            var act1 = QuestsHelper.GetActInfo(1);
            // Every primary quest of act 1 must be counted as completed, not only the last one.
            Assert.Equal(act1.PrimaryQuestIds.Count, XQContext.GetCompletedQuestsCount(act1, XQConsts.QuestTypes.Primary));
        }

        /// <summary>
        /// Both helpers read live state at each use. Task joins the quest id and task id with a
        /// slash, for example "Q1_01P/5".
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;
        static string Task => XQContext.ActiveQuest.QuestId + "/" + XQContext.ActiveTask.TaskId;

        [Fact]
        public void TheQuestsLastTaskPaysItsRewardsAndItsCutsceneAndDialogueBeginTheNextQuest()
        {
            // The spider is dead: the cave's teleport leads back to the camp, where the quest ends.
            using GameSession game = StartAt("Q1_01P", 5);
            // Task 5 starts in the cave, and moving to x 10 reaches its teleport, which asks
            // before travelling.
            string asked = game.Run("wait 2", "move Hero 10 0 0", "wait 1", "show");
            Assert.Contains("\"Travel to Desert Camp ?\"", asked);
            int gold = XQContext.Slot.PlayerGold;

            string completed = game.Run("click btnYes", "wait 3", "show");
            Assert.Equal("A1BASE", Scene);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_01P");
            // Index 1 of the reward array is the gold. It is checked against the balance and
            // against the panel's text, which adds a plus sign and groups thousands with the
            // "#,##0" format.
            long[] reward = QuestsHelper.GetQuestReward(XQContext.Hero, QuestsHelper.GetQuestInfo("Q1_01P"));
            Assert.Equal(gold + reward[1], XQContext.Slot.PlayerGold);
            Assert.Contains($"Canvas_QuestCompleted/Win/txtRewardGoldValue \"+{reward[1]:#,##0}\"", completed);
            // Finishing Q1_01P makes Q1_03P active at task 0.
            Assert.Equal("Q1_03P/0", Task);

            // Closing the panel plays the next quest's cutscene; its end completes the first task, the commander speaks.
            string next = game.Run("call Canvas_QuestCompleted ButtonCloseClicked", "wait 8", "show");
            // Eight seconds reach the commander's first line. Fourteen more finish the dialogue,
            // which moves the quest to task 1.
            Assert.Contains("DialogueTxtLine \"The dead walk out of the old graveyard every night.\"", next);
            Assert.Contains("\"Go to the desert\"", game.Run("wait 14", "show"));
            Assert.Equal("Q1_03P/1", Task);
            game.AssertNoExceptions();
        }

        [Fact]
        public void ASideQuestOfferedByItsNpcIsRejectedOrAcceptedAndPauseAbandonsItOrRestartsThePrimaryQuest()
        {
            using GameSession game = StartAt("Q1_01P", 2);
            string offered = game.Run("wait 2", "move Hero -20 0 -28", "wait 10", "show");
            Assert.Contains("WinQuestConfirm/TxtQuestTitle \"Vermin in the Ruins\"", offered);
            // Rejecting the offer keeps both the location and the primary quest's task.
            game.Run("call WinQuestConfirm QuestConfirmRejectClicked", "wait 1");
            Assert.Equal(("A1O1", "Q1_01P/2"), (Scene, Task));

            // Offered again when the oasis is entered again: accepted, the hero goes to the ruins.
            using GameSession again = new GameSession("A1O1", game.DataPath);
            // The new session reloads the oasis, so the farmer offers the quest again.
            again.Run("wait 2", "move Hero -20 0 -28", "wait 10", "call WinQuestConfirm QuestConfirmAcceptClicked", "wait 3");
            Assert.Equal(("A1O1S1", "Q1_02S/1"), (Scene, Task));

            // Key down, one frame, then key up make one press of pause, which opens
            // GamePauseWindow; its abandon button asks for confirmation.
            string abandon = again.Run("key PauseGame down", "frames 1", "key PauseGame up", "call GamePauseWindow ButtonAbandonQuestClicked", "show");
            Assert.Contains("btnYes [button]", abandon);
            again.Run("click btnYes", "wait 3");
            Assert.Equal(("A1O1", "Q1_01P/2"), (Scene, Task));
            // Abandoning saves with SideQuestAbandoned and returns to the primary task in the
            // oasis without recording Q1_02S as completed.
            Assert.Equal(XQConsts.SlotSaveTypes.SideQuestAbandoned, XQContext.Slot.SaveType);
            Assert.DoesNotContain(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_02S");

            // Restarting the primary quest goes back to its first task after the start, where it is played.
            again.Run("key PauseGame down", "frames 1", "key PauseGame up", "call GamePauseWindow ButtonRestartQuestClicked", "click btnYes", "wait 3");
            // Restart goes to task 1 in the camp, not to task 0.
            Assert.Equal(("A1BASE", "Q1_01P/1"), (Scene, Task));
            again.AssertNoExceptions();
        }

        [Fact]
        public void ASideQuestIsPlayedInItsLocationAndItsNpcEndsItPayingItsReward()
        {
            SeedRolls();
            using GameSession game = StartAt("Q1_01P", 2);
            game.Run("wait 2", "move Hero -20 0 -28", "wait 10", "call WinQuestConfirm QuestConfirmAcceptClicked", "wait 3");
            Assert.Equal(("A1O1S1", "Q1_02S/1"), (Scene, Task));

            // The hero walks up to the creatures and strikes until none is left; then the way out leads back to the farmer.
            game.Run("move Hero 0 0 6", "key Attack down", "wait 20", "key Attack up", "wait 8");
            Assert.Equal("Q1_02S/2", Task);
            int gold = XQContext.Slot.PlayerGold;
            long[] reward = QuestsHelper.GetQuestReward(XQContext.Hero, QuestsHelper.GetQuestInfo("Q1_02S"));
            // The reward is read before returning, since the farmer's closing dialogue pays it;
            // walking to the exit asks to leave, and yes goes back.
            game.Run("move Hero 0 0 -10", "wait 1", "click btnYes");
            Assert.Contains("DialogueTxtLine \"Thank you! Take this for your trouble.\"", game.Run("wait 4", "show"));
            game.Run("wait 6");
            Assert.Equal(("A1O1", "Q1_01P/2"), (Scene, Task));
            Assert.Equal(gold + reward[1], XQContext.Slot.PlayerGold);
            // Exactly one act 1 side quest is counted as completed.
            Assert.Equal(1, XQContext.GetCompletedQuestsCount(QuestsHelper.GetActInfo(1), XQConsts.QuestTypes.Side));
            game.AssertNoExceptions();
        }

        [Fact]
        public void TheGravediggersSideQuestIsOfferedInTheGraveyardAndPlayedInTheTomb()
        {
            SeedRolls();
            using GameSession game = StartAt("Q1_03P", 8);
            string offered = game.Run("wait 2", "move Hero -20 0 12", "wait 10", "show");
            Assert.Contains("WinQuestConfirm/TxtQuestTitle \"The Restless Tomb\"", offered);
            game.Run("call WinQuestConfirm QuestConfirmAcceptClicked", "wait 3");
            Assert.Equal(("A1O2S1", "Q1_04S/1"), (Scene, Task));

            // Attack is held for 10 seconds near the tomb's creatures, then 5 more seconds let the
            // task advance.
            game.Run("move Hero 0 0 7", "key Attack down", "wait 10", "key Attack up", "wait 5");
            Assert.Equal("Q1_04S/2", Task);
            game.Run("move Hero 0 0 -10", "wait 1", "click btnYes");
            Assert.Contains("DialogueTxtLine \"My brother can rest now. Thank you.\"", game.Run("wait 4", "show"));
            game.Run("wait 6");
            // The tomb returns the hero to A1O2P1 with the primary quest still at task 8.
            Assert.Equal(("A1O2P1", "Q1_03P/8"), (Scene, Task));
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_04S");
            game.AssertNoExceptions();
        }

        [Fact]
        public void AOneTimeLocationIsEnteredClearedAndLeftThenItsEntryIsGone()
        {
            SeedRolls();
            using GameSession game = StartAt("Q1_01P", 2);
            // The "\n" in the expected text is the line break in the dialog body.
            Assert.Contains("txtBody \"Do you want to enter \nOasis Crypt ?\"", game.Run("wait 2", "move Hero 0 0 46", "wait 1", "show"));
            game.Run("click btnYes", "wait 3");
            Assert.Equal("A1O1X1", Scene);

            game.Run("move Hero 0 0 16", "key Attack down", "wait 30", "key Attack up");
            game.Run("move Hero 0 0 -4", "wait 1", "click btnYes", "wait 3");
            Assert.Equal(("A1O1", "Q1_01P/2"), (Scene, Task));
            // Once the crypt has been cleared, its entry asks nothing, so no btnYes is shown.
            Assert.DoesNotContain("btnYes", game.Run("move Hero 0 0 46", "wait 1", "show"));
            game.AssertNoExceptions();
        }

        [Fact]
        public void AQuestDialogueShowsItsLinesInTurnPausesAndSkips()
        {
            using GameSession game = StartAt();
            // Ten seconds let the camp's dialogue begin, and three more bring its first line.
            game.Run("wait 10");
            Assert.Contains("DialogueTxtLine \"Welcome to the camp, stranger. The caravans no longer reach us.\"", game.Run("wait 3", "show"));

            // While paused, eight seconds pass and the first line is still on screen.
            string paused = game.Run("call DialoguesEngine DialoguePauseClicked", "wait 8", "show");
            Assert.Contains("\"Welcome to the camp, stranger.", paused);
            // Unpausing moves to the next line within half a second.
            string resumed = game.Run("call DialoguesEngine DialoguePauseClicked", "wait 0.5", "show");
            Assert.Contains("DialogueTxtLine \"Something lives in the cave of the oasis. Find it and kill it.\"", resumed);

            string skipped = game.Run("call DialoguesEngine DialogueSkipClicked", "wait 0.5", "show");
            // Skipping removes the dialogue object, shows the next objective and gives input back.
            Assert.DoesNotContain("DialoguesEngine", skipped);
            Assert.Contains("\"Go to the oasis\"", skipped);
            Assert.True(GameScene.Instance.IsInputEnabled);
            game.AssertNoExceptions();

            // a skip while paused leaves the dialogue running, so the next click pauses it again
            using GameSession again = StartAt();
            // Here the skip comes while paused, so the second pause click pauses again and the
            // eight-second wait still shows the second line.
            string pausedAfterSkip = again.Run("wait 13", "call DialoguesEngine DialoguePauseClicked", "call DialoguesEngine DialogueSkipClicked",
                "wait 0.5", "call DialoguesEngine DialoguePauseClicked", "wait 8", "show");
            Assert.Contains("DialogueTxtLine \"Something lives in the cave of the oasis. Find it and kill it.\"", pausedAfterSkip);
            again.AssertNoExceptions();
        }

        [Fact]
        public void TheBossCutscenePlaysItsLineSkipsAndEndsOnItsTriggerThenTheBossesDeathEndsTheTask()
        {
            using GameSession game = StartAt("Q1_01P", 3);
            // Entering the boss's area completes task 3 and starts its cutscene, during which
            // input is off.
            game.Run("wait 2", "move Hero 0 0 40", "wait 8");
            Assert.Equal("Q1_01P/4", Task);
            string cutscene = game.Run("show");
            Assert.Contains("DialoguesCutscene(Clone)/DialogueTxtLine \"What a monster!\"", cutscene);
            Assert.False(GameScene.Instance.IsInputEnabled);

            // Skipping fast-forwards with timeScale 15. One second later time runs at 1 again and
            // input is back.
            game.Run("call DialoguesCutscene(Clone) ButtonSkipClicked", "frames 1");
            Assert.Equal(15f, Time.timeScale);
            game.Run("wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameScene.Instance.IsInputEnabled);
            // Single fails if the scene has no boss or more than one.
            EnemyController spider = UnityEngine.Object.FindObjectsOfType<EnemyController>().Single(e => e.Enemy.EnemyGrade == XQConsts.EnemiesGrades.boss);

            // The fight's end as the combat reports it: the task is done, the final cutscene lights the teleport home.
            spider.Enemy.RemoveHealthPoints(spider.Enemy.HPCurrent);
            GameScene.Instance.NotifyCharacterDeath(spider, GameScene.Instance.heroController, false);
            // It drops 4 to 5 rolled items (a boss's rolls are never empty) besides its 3 gold piles and an arcane stone.
            Assert.InRange(UnityEngine.Object.FindObjectsOfType<PickableObject>().Length, 8, 9);
            game.Run("wait 8");
            Assert.Equal("Q1_01P/5", Task);
            Assert.Contains("\"Travel to Desert Camp ?\"", game.Run("move Hero 10 0 0", "wait 1", "show"));
            game.AssertNoExceptions();
        }

        [Fact]
        public void MercenaryContractsAreBuiltAtRuntimeTheirEndReturnsTheHeroToTheCampAndEachOpensTheNext()
        {
            // A hero with the strength and constitution to take on a contract's boss.
            using GameSession game = StartAt("Q1_03P", 1, shapeHero: hero =>
            {
                hero.Stats.UserStr = hero.Stats.UserCon = 100;
                // InitForNewGame runs after both stats are set to 100, so the new game starts from
                // them.
                hero.InitForNewGame();
            });
            SeedRolls();
            // Standing at (10, 0, -10) opens the mercenaries' board, which shows Q1_09M first.
            string board = game.Run("wait 3", "move Hero 10 0 -10", "wait 1", "show");
            Assert.Contains("detailsPanel/txtQuestTitle \"Contract: The Ruby Ring\"", board);
            long[] reward = QuestsHelper.GetMercenaryQuestReward(XQContext.Hero, QuestsHelper.GetMercenaryQuestById("Q1_09M"));
            Assert.Contains($"detailsPanel/txtRewardGold \"{reward[1]:#,##0}\"", board);

            game.Run("call detailsPanel BtnAcceptClicked", "wait 3");
            Assert.Equal(("A1O1", "Q1_09M/1"), (Scene, Task));
            // The ring is spawned at runtime, so its position is read from the scene. Invariant
            // formatting keeps decimal points in the command whatever the culture.
            Vector3 ring = GameObject.Find("QuestRubyRing(Clone)").transform.position;
            string picked = game.Run(FormattableString.Invariant($"move Hero {ring.x} {ring.y} {ring.z}"), "wait 1", "show");
            Assert.Contains("GamePickupPanel/txtItemName \"Ruby Ring\"", picked);
            // Picking up the ring ends task 1 and starts a 10-second return timer, and waiting 11
            // seconds lets it bring the hero back and pay.
            Assert.Contains("AutoReturnToBasePanel/txtTimer \"10\"", picked);
            Assert.Equal("Q1_09M/2", Task);

            int gold = XQContext.Slot.PlayerGold;
            game.Run("wait 11");
            Assert.Equal("A1BASE", Scene);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_09M");
            Assert.Equal(gold + reward[1], XQContext.Slot.PlayerGold);
            // The primary quest resumes at the task where it was left.
            Assert.Equal("Q1_03P/1", Task);

            // The board now offers the next contract: the black knight waits in the oasis's camp; his death ends it.
            board = game.Run("call Canvas_QuestCompleted ButtonCloseClicked", "wait 1", "move Hero 10 0 -10", "wait 1", "show");
            Assert.Contains("detailsPanel/txtQuestTitle \"Contract: The Black Knight\"", board);
            game.Run("call detailsPanel BtnAcceptClicked", "wait 3", "move Hero 30 0 38", "wait 1");
            Assert.Equal(("A1O1", "Q1_10M/1"), (Scene, Task));
            // The knight is the scene's only miniboss, and Single fails otherwise.
            EnemyController knight = UnityEngine.Object.FindObjectsOfType<EnemyController>().Single(e => e.Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss);
            Assert.Equal(XQConsts.EnemiesTypes.merc_knight, knight.Enemy.EnemyType);
            game.Run("key Attack down");
            // Up to 90 one-second waits, stopping as soon as the knight is dead, so a long fight
            // is bounded.
            for (int i = 0; i < 90 && knight.Enemy.Status != XQConsts.CharStatuses.Dead; i++)
                game.Run("wait 1");
            game.Run("key Attack up", "wait 1");
            Assert.Equal("Q1_10M/2", Task);

            reward = QuestsHelper.GetMercenaryQuestReward(XQContext.Hero, QuestsHelper.GetMercenaryQuestById("Q1_10M"));
            string paid = game.Run("wait 11", "show");
            Assert.Equal("A1BASE", Scene);
            Assert.Contains(XQContext.Slot.CompletedQuests, q => q.QuestId == "Q1_10M");
            Assert.Contains($"Canvas_QuestCompleted/Win/txtRewardGoldValue \"+{reward[1]:#,##0}\"", paid);
            game.AssertNoExceptions();
        }

        [Fact]
        public void ALocationExitAsksBeforeLoadingItsLocationAndACheckpointSavesWhereTheHeroComesBack()
        {
            using GameSession game = StartAt("Q1_01P", 1);
            string asked = game.Run("wait 3", "move Hero 32 0 0", "wait 1", "show");
            Assert.Contains("txtBody \"Do you want to enter \nThe Oasis ?\"", asked);
            // Refusing and walking back to the origin leaves both the scene and the task
            // unchanged.
            game.Run("click btnNo", "move Hero 0 0 0", "wait 1");
            Assert.Equal(("A1BASE", "Q1_01P/1"), (Scene, Task));

            game.Run("move Hero 32 0 0", "wait 1", "click btnYes", "wait 3");
            Assert.Equal(("A1O1", "Q1_01P/2"), (Scene, Task));
            // Entering the oasis puts the hero at (-40, 0, 0) and advances the task to 2.
            Assert.Equal(new Vector3(-40, 0, 0), GameScene.Instance.heroController.transform.position);

            game.Run("move Hero 20 0 20", "wait 1");
            // Walking to (20, 0, 20) crosses a checkpoint, which saves with GameCheckpoint in
            // A1O1.
            Assert.Equal((XQConsts.SlotSaveTypes.GameCheckpoint, "A1O1"), (XQContext.Slot.SaveType, XQContext.LocationId));
            using GameSession again = new GameSession("A1O1", game.DataPath);
            again.Run("wait 1");
            // The reload places the hero at the checkpoint's own spot, z 23, not where the hero
            // stood.
            Assert.Equal(new Vector3(20, 0, 23), GameScene.Instance.heroController.transform.position);
            again.AssertNoExceptions();
        }

        [Fact]
        public void AMagicWallStopsTheHeroWalkingToAWayOutItsQuestHasNotOpened()
        {
            using GameSession game = StartAt("Q1_01P", 1);
            // The hero is pushed forward for 3 seconds. The wall must hold z between 26 and 28,
            // and no entry prompt may appear.
            string shown = game.Run("wait 3", "move Hero 0 0 20", "axis Vertical 1", "wait 3", "axis Vertical 0", "wait 1", "show");
            Assert.DoesNotContain("Do you want to enter", shown);
            Assert.InRange(GameScene.Instance.heroController.transform.position.z, 26f, 28f);
            Assert.Equal(("A1BASE", "Q1_01P/1"), (Scene, Task));
            game.AssertNoExceptions();
        }

        [Fact]
        public void TheLastQuestOfActFourShowsTheActsRewardsThenTheGamesEnd()
        {
            // Acts 2 to 4 bought first, as the game asks (the billing stand-in approves only for this test's call).
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-quests-" + Guid.NewGuid().ToString("N"));
            using (GameSession market = new GameSession("MarketplaceScene", dataPath))
            {
                UnityPurchasing.TestApprovePurchases = true;
                try
                {
                    // Three buys of the first listed pack. After each buy the list offers the next
                    // act, so acts 2, 3 and 4 are bought in turn.
                    market.Run("wait 1", "call detailsPanel1 OnPurchaseButtonClick", "wait 1", "call detailsPanel1 OnPurchaseButtonClick", "wait 1",
                        "call detailsPanel1 OnPurchaseButtonClick", "wait 1");
                }
                finally
                {
                    UnityPurchasing.TestApprovePurchases = false;
                }
            }
            using GameSession game = StartAt("Q4_04P", 26, dataPath, act: 4);
            // Act 4 must be enabled by the purchases before the quest is played.
            Assert.True(QuestsHelper.GetActInfo(4).IsEnabled);

            // Ten seconds from task 26 end the quest and load ActCompleteScene.
            string act = game.Run("wait 10", "show");
            Assert.Equal("ActCompleteScene", Scene);
            Assert.True(XQContext.Slot.IsGameCompletedAct4);
            // Index 1 of the act reward is its gold, shown here without a plus sign.
            long[] reward = QuestsHelper.GetActReward(XQContext.Hero, QuestsHelper.GetQuestInfo("Q4_04P"));
            Assert.Contains("txtTitle \"Act 4 complete!\"", act);
            Assert.Contains($"txtRewardGold \"{reward[1]:#,##0}\"", act);

            // Continuing after act 4 loads FinalGameScene.
            game.Run("call scene ButtonContinueClick", "wait 2");
            Assert.Equal("FinalGameScene", Scene);
            game.AssertNoExceptions();
        }
    }
}
