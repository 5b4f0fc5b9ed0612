/*
 * Drives the A3O1P1 location for quest Q3_01P. On load, Start reads the active quest and task from
 * XQContext and restores the matching state, and TaskCompleted reacts to each newly active task
 * during play. The boss path runs StartBossCutscene, then the fader's completion handler plays the
 * cutscene, and the cutscene's completion trigger spawns the boss. The teleport has no destination
 * until ActivateFinalObjects points it at A3BASE, which also happens whenever another quest is
 * active.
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

    public class A3O1P1Scene : GameScene {

        /// <summary>
        /// Found by name in InitQuestItems and destroyed once its completion trigger fires, so the
        /// boss cutscene can play only once per scene load.
        /// </summary>
        private CinemaDirector.Cutscene cutsceneBoss;
        private GameCutSceneTrigger cutSceneBossTrigger;

        public override string SceneLocationId { get {
                return "A3O1P1";
            }
        }

        protected override float HeroAgentStepOffset { get {
                return 0.3f;
            }
        }

        protected override float HeroAgentSlopeLimit { get {
                return 40f;
            }
        }

        public override void Start() {
            base.Start();

            // Must run before the branches below, because ActivateFinalObjects relies on the
            // teleport being activated here.
            InitQuestItems();

            // Branch order matters: the KillBoss1 code is tested first, then task 7 clears the
            // area, and any task above 7 opens the way back. For example, task 8 calls
            // ActivateFinalObjects.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_01P") {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss1") {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId == 7) {
                    ClearEnemies(true);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 7) {
                    ActivateFinalObjects();
                }
                else {
                    SetCurrentMusic("game_encounter", false);
                }
            }
            else {
                ActivateFinalObjects();
            }
        }

        private void InitQuestItems() {
            SetActive(gameTeleport.gameObject, true);
            gameTeleport.SetLocationId(null, false);

            cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<CinemaDirector.Cutscene>();

            // The trigger object starts inactive, and its OnActivated handler ends the cutscene.
            // The handler does not read the Id of 2.
            cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutSceneBossTrigger.Id = 2;
            cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
            cutSceneBossTrigger.gameObject.SetActive(false);

            cutsceneBoss.gameObject.SetActive(false);
        }

        protected override void TaskCompleted(bool isQuestActivator) {
            base.TaskCompleted(isQuestActivator);

            if (XQContext.ActiveTask != null) {
                if (XQContext.ActiveTask.TaskCode == "KillBoss1") {
                    XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
                    StartBossCutscene();
                }
                else if (XQContext.ActiveTask.TaskCode == "InvestigateArea") {
                    ClearEnemies(false);
                }
                else if (XQContext.ActiveTask.TaskCode == "ReturnCity1") {
                    ActivateFinalObjects();
                }
            }
        }

        private void StartBossCutscene() {
            // Input stays disabled through the fade and the cutscene until
            // CutSceneBossTrigger_OnActivated enables it again.
            EnableUserIteraction(false, true, false);
            SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += BossFader_FadeInCompleted;
            fader.FadeIn(1f, 1f);

            SetCurrentMusic("game_ambush_2", false);
        }

        private void BossFader_FadeInCompleted() {
            EnableUserIteraction(false);

            PauseFog();
            RemoveAllEnemies(true, false, false);
            cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(cutsceneBoss);
        }

        private void CutSceneBossTrigger_OnActivated(int id) {
            EnableUserIteraction(true);

            ResumeFog();

            SpawnBoss();
            // Sets Unity's time scale to normal speed as play resumes after the cutscene.
            Time.timeScale = 1f;

            cutsceneBoss.Stop();
            Destroy(cutsceneBoss.gameObject);
        }

        private void SpawnBoss() {
            RemoveAllEnemies(true, false, false);
            SpawnRegionsByCode(null, true);
            
            SetCurrentMusic("game_boss_battle2", true);
        }

        /// <summary>
        /// true, when Start finds task 7 already active, removes the enemies outright. false, when
        /// InvestigateArea is completed during play, kills them through KillAllEnemies. Both cases
        /// end on the encounter music.
        /// </summary>
        private void ClearEnemies(bool removeEnemies) {
            if (removeEnemies) {
                RemoveAllEnemies(true, true, false);
            }
            else {
                KillAllEnemies(true);
            }

            SetCurrentMusic("game_encounter", false);
        }

        private void ActivateFinalObjects() {
            gameTeleport.SetLocationId("A3BASE", false);
            SetCurrentMusic("game_encounter", false);
        }

    } // A3O1P1Scene

}
