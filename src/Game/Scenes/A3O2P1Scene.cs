/*
 * Controls the A3O2P1 location for quest Q3_02P. Start restores the state for the active task: a
 * boss fight, a cleared area, or the teleport to A3BASE, which is also set whenever another quest
 * is active. TaskCompleted re-evaluates the final magic wall and then reacts to the new task. It
 * leads the KillBoss2 task through a fade and a cutscene to the boss spawn in
 * CutSceneBossTrigger_OnActivated. CheckWalls reads activeTaskController, while the other
 * decisions read XQContext.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes {
    using UnityEngine;
    using Zenvodor.XQuestARPG1.Controllers;
    using Zenvodor.XQuestARPG1.Controllers.Props;
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using Zenvodor.XQuestARPG1.Engine.Language;
    using Zenvodor.XQuestARPG1.Engine.UI;
    using Zenvodor.XQuestARPG1.Items.Base;
    using Zenvodor.XQuestARPG1.Items.Game;

    public class A3O2P1Scene : GameScene {

        private CinemaDirector.Cutscene cutsceneBoss;
        private GameCutSceneTrigger cutSceneBossTrigger;

        public GameObject magicWallFinal;

        public override string SceneLocationId { get {
                return "A3O2P1";
            }
        }

        protected override float HeroAgentStepOffset { get {
                return 0.5f;
            }
        }

        protected override float HeroAgentSlopeLimit { get {
                return 45f;
            }
        }

        protected override float MaxCameraFarClipDistance { get {
                return 45f;
            }
        }

        protected override float CameraYAngle { get {
                return 50f;
            }
        }

        public override void Start() {
            base.Start();

            InitQuestItems();
            CheckWalls();

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_02P") {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss2") {
                    SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "PickFinalPiece") {
                    ClearEnemies(true);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ReturnCity2") {
                    // On load, ReturnCity2 removes the enemies first. In TaskCompleted,
                    // ActivateFinalObjects runs alone.
                    RemoveAllEnemies(true, true, false);
                    ActivateFinalObjects();
                }
                else {
                    SetCurrentMusic("game_dungeon_2", false);
                }
            }
            else {
                // Outside Q3_02P, enemies are removed with different flags from those in the quest
                // branches, and then the teleport is opened.
                RemoveAllEnemies(false, false, true);
                ActivateFinalObjects();
            }
        }

        private void CheckWalls() {
            // The wall is shown by default and hidden only from task 7 of Q3_02P onward. For
            // example, task 6 keeps it, task 9 hides it, and any other quest keeps it.
            SetActive(magicWallFinal, true);

            if (activeTaskController != null && activeTaskController.QuestId == "Q3_02P" && activeTaskController.TaskId >= 7) {
                SetActive(magicWallFinal, false);
            }
        }

        private void SpawnBoss() {
            RemoveAllEnemies(true, false, false);
            SpawnRegionsByCode(null, true);

            SetCurrentMusic("game_boss_battle4", true);
        }

        private void InitQuestItems() {
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "FindPieces") {
                RemovePickablesAlreadyPicked();
            }

            SetActive(gameTeleport.gameObject, true);
            gameTeleport.SetLocationId(null, false);

            // These objects are found by name, so the scene must contain objects named
            // CutsceneBoss and CutsceneBossCompleteTrigger. Both start inactive until the fade
            // handler enables the cutscene.
            cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<CinemaDirector.Cutscene>();

            cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutSceneBossTrigger.Id = 2;
            cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
            cutSceneBossTrigger.gameObject.SetActive(false);

            cutsceneBoss.gameObject.SetActive(false);
        }

        private void CutSceneBossTrigger_OnActivated(int id) {
            EnableUserIteraction(true);

            SpawnBoss();
            Time.timeScale = 1f;

            cutsceneBoss.Stop();
            // Destroyed after one playback, so the boss cutscene runs once per scene load.
            Destroy(cutsceneBoss.gameObject);
        }

        protected override void TaskCompleted(bool isQuestActivator) {
            base.TaskCompleted(isQuestActivator);

            // Runs before the task checks, so the wall reflects the task that just became active.
            CheckWalls();

            if (XQContext.ActiveTask != null) {
                if (XQContext.ActiveTask.TaskCode == "KillBoss2") {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "PickFinalPiece") {
                    ClearEnemies(false);
                }
                else if (XQContext.ActiveTask.TaskCode == "ReturnCity2") {
                    ActivateFinalObjects();
                }
            }
        }

        private void StartBossCutscene() {
            // Input is disabled here and again in the fade handler, and only the cutscene trigger
            // handler enables it again.
            EnableUserIteraction(false, true, false);
            SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += BossFader_FadeInCompleted;
            fader.FadeIn(1f, 1f);

            SetCurrentMusic("game_ambush_1", false);
        }

        private void BossFader_FadeInCompleted() {
            EnableUserIteraction(false);

            RemoveAllEnemies(true, false, false);
            cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(cutsceneBoss);
        }

        /// <summary>
        /// true, when Start finds PickFinalPiece already active, removes the enemies. false, when
        /// that task becomes active during play, kills them instead.
        /// </summary>
        private void ClearEnemies(bool removeEnemies) {
            if (removeEnemies) {
                RemoveAllEnemies(true, true, false);
            }
            else {
                KillAllEnemies(true);
            }

            SetCurrentMusic("game_dungeon_2", false);
        }

        private void ActivateFinalObjects() {
            gameTeleport.SetLocationId("A3BASE", false);
            SetCurrentMusic("game_dungeon_2", false);
        }
    } // A3O2P1Scene

}
