/*
 * Runs the A3O3P1 temple location for quest Q3_03P, which has two cutscenes and a countdown.
 * KillBoss3 leads through StartCutscene1, its fade handler and cutScene1Trigger to SpawnBoss,
 * which raises the boss walls, spawns region 1 and brings in allies. The task completes only after
 * two bosses are killed, because QuestTask_TaskCompleted holds back the first BossKilled report.
 * EscapeTemple3 leads through StartCutscene2 to ActivateEscapeObjects. That method spawns region
 * 2, drops the walls and swaps the A3O3 exit for the A3BASE one. An expired task timer ends the
 * game.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes {
    using UnityEngine;
    using CinemaDirector;
    using Zenvodor.XQuestARPG1.Controllers;
    using Zenvodor.XQuestARPG1.Controllers.Props;
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using Zenvodor.XQuestARPG1.Engine.Language;
    using Zenvodor.XQuestARPG1.Engine.UI;
    using Zenvodor.XQuestARPG1.Items.Base;
    using Zenvodor.XQuestARPG1.Items.Game;

    public class A3O3P1Scene : GameScene {

        public GameObject AlliesGroup;
        public GameObject WallBoss1;
        public GameObject WallBoss2;
        public GameObject FinalRocks;
        public GameObject A3O3Location;
        public GameObject A3BaseLocation;

        /// <summary>
        /// Each cutscene is looked up by name in InitQuestItems, enabled only by its fade handler
        /// and destroyed by its trigger handler, so each plays at most once per scene load.
        /// </summary>
        private Cutscene cutscene1;
        private GameCutSceneTrigger cutScene1Trigger;

        private Cutscene cutscene2;
        private GameCutSceneTrigger cutScene2Trigger;

        /// <summary>
        /// Counts the BossKilled reports for this scene instance. It starts at 0 and is never
        /// reset.
        /// </summary>
        private int countBossKilled;

        public override string SceneLocationId { get {
                return "A3O3P1";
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

        protected override float HeroLightIntensity { get {
                return 7f;
            }
        }

        protected override float HeroLightRange { get {
                return 9f;
            }
        }

        protected override float HeroLightY { get {
                return 7f;
            }
        }

        public override void Awake() {
            base.Awake();
            // base.Awake runs first, so activeTaskPanel must be available by then, and the timer
            // handler is attached before Start runs.
            InitSceneItems();
        }

        private void InitSceneItems() {
            activeTaskPanel.TimerExpired += ActiveTaskPanel_TimerExpired;
        }

        public override void Start() {
            base.Start();

            InitQuestItems();

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_03P") {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss3") {
                    SpawnBoss();
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId == 7) {
                    ActivateEscapeObjects();
                }
                else {
                    SetCurrentMusic("game_dark_1", false);
                }
            }
        }

        private void InitQuestItems() {
            // Resets the scene to the layout before the escape: walls down, rocks hidden, A3O3
            // exit shown, A3BASE exit hidden and allies hidden. Start then overrides this for the
            // boss or escape tasks.
            ActivateWalls(false);

            SetActive(FinalRocks, false);
            SetActive(A3O3Location, true);
            SetActive(A3BaseLocation, false);

            SetActive(AlliesGroup, false);

            cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<CinemaDirector.Cutscene>();
            cutscene2 = gameObject.FindByName("Cutscene2").GetComponent<CinemaDirector.Cutscene>();

            // Ids 1 and 2 are set, but each handler ignores its id argument.
            cutScene1Trigger = gameObject.FindByName("cutscene1CompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutScene1Trigger.Id = 1;
            cutScene1Trigger.OnActivated += cutScene1Trigger_OnActivated;
            cutScene1Trigger.gameObject.SetActive(false);

            cutScene2Trigger = gameObject.FindByName("cutscene2CompleteTrigger").AddComponent<GameCutSceneTrigger>();
            cutScene2Trigger.Id = 2;
            cutScene2Trigger.OnActivated += cutScene2Trigger_OnActivated;
            cutScene2Trigger.gameObject.SetActive(false);

            cutscene1.gameObject.SetActive(false);
            cutscene2.gameObject.SetActive(false);
        }

        protected override void TaskCompleted(bool isQuestActivator) {
            base.TaskCompleted(isQuestActivator);

            if (XQContext.ActiveTask != null) {
                if (XQContext.ActiveTask.TaskCode == "KillBoss3") {
                    StartCutscene1();
                }
                else if (XQContext.ActiveTask.TaskCode == "EscapeTemple3") {
                    StartCutscene2();
                }
            }
        }

        protected override void QuestTask_TaskCompleted(QuestTaskController taskController, XQConsts.QuestTaskCompletionTypes completeType, bool isQuestActivator) {
            // Count boss killed
            if (completeType == XQConsts.QuestTaskCompletionTypes.BossKilled) {
                // Example: the first BossKilled report makes the count 1 and returns without
                // calling base, so the task stays open. The second makes it 2 and passes through,
                // as does any later one. Other completion types always pass through.
                countBossKilled++;

                if (countBossKilled < 2) {
                    return;
                }
            }

            base.QuestTask_TaskCompleted(taskController, completeType, isQuestActivator);
        }

        private void StartCutscene1() {
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            EnableUserIteraction(false, true, false);
            SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += Cutscene1Fader_FadeInCompleted;
            fader.FadeIn(1f, 1f);

            SetCurrentMusic("game_ambush_2", false);
        }

        private void Cutscene1Fader_FadeInCompleted() {
            EnableUserIteraction(false);

            RemoveAllEnemies(true, false, false);
            // Fog is switched off for the cutscene, and the trigger handler restores it from
            // XQContext.IsFogEnabled.
            RenderSettings.fog = false;
            cutscene1.gameObject.SetActive(true);
            PlayCutScene(cutscene1);
        }

        private void cutScene1Trigger_OnActivated(int id) {
            EnableUserIteraction(true);

            SpawnBoss();
            RenderSettings.fog = XQContext.IsFogEnabled();
            Time.timeScale = 1f;

            cutscene1.Stop();
            Destroy(cutscene1.gameObject);
        }

        private void StartCutscene2() {
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            EnableUserIteraction(false, true, false);
            SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += Cutscene2Fader_FadeInCompleted;
            fader.FadeIn(2f, 1f);

            SetCurrentMusic("game_ambush_1", false);
        }

        private void Cutscene2Fader_FadeInCompleted() {
            EnableUserIteraction(false);

            RemoveAllEnemies(true, false, false);
            // Clears what SpawnBoss set up, namely the region 1 enemies, the allies and the walls,
            // before the cutscene plays.
            RemoveEnemiesByRegionCode("1");
            SetActive(AlliesGroup, false);
            ActivateWalls(false);
            RenderSettings.fog = false;
            cutscene2.gameObject.SetActive(true);
            PlayCutScene(cutscene2);
        }

        private void cutScene2Trigger_OnActivated(int id) {
            EnableUserIteraction(true);

            ActivateEscapeObjects();
            RenderSettings.fog = XQContext.IsFogEnabled();
            Time.timeScale = 1f;

            cutscene2.Stop();
            Destroy(cutscene2.gameObject);
        }

        private void SpawnBoss() {
            // SpawnBoss records the active task itself, because Start calls it directly at
            // KillBoss3 without a cutscene.
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            RemoveAllEnemies(true, false, false);
            ActivateWalls(true);
            SpawnRegionsByCode("1", true);
            InitQuestAllies(AlliesGroup, null);

            SetCurrentMusic("game_boss_battle5", true);
        }

        private void ActivateWalls(bool active) {
            SetActive(WallBoss1, active);
            SetActive(WallBoss2, active);
        }

        private void ActivateEscapeObjects() {
            // Swapping the location objects moves the exit from A3O3 to A3BASE. This runs both
            // after cutscene 2 and on reload at task 7.
            RemoveAllEnemies(true, false, false);
            RemoveEnemiesByRegionCode("1");
            SpawnRegionsByCode("2", false);
            ActivateWalls(false);

            SetActive(FinalRocks, true);
            SetActive(A3O3Location, false);
            SetActive(A3BaseLocation, true);

            SetCurrentMusic("game_boss_battle1", true);
        }

        private void ActiveTaskPanel_TimerExpired() {
            // Ends the run with the localized gameTooLate text when the task panel timer runs out.
            ShowGameOver(XRes.GetString("gameTooLate"), false);
        }

    } // A3O3P1Scene
}
