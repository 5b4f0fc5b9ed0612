/*
 * Runs the A3O3 location around the Q3_03P mini boss. Start spawns the mini boss when KillMiniBoss
 * is active; otherwise it shows the mini boss region only during EnterTemple3A. TaskCompleted
 * spawns the mini boss with FocusOnObjectTimed on MiniBossEnemy when KillMiniBoss becomes active
 * during play. CheckWalls runs after both paths to set the magic wall.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes {
    using UnityEngine;
    using Zenvodor.XQuestARPG1.Controllers;
    using Zenvodor.XQuestARPG1.Controllers.Props;
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using Zenvodor.XQuestARPG1.Engine.Language;
    using Zenvodor.XQuestARPG1.Engine.UI;

    public class A3O3Scene : GameScene {

        public GameObject MiniBossRegion;
        public GameObject MagicWall;
        public GameObject MiniBossEnemy;

        public override string SceneLocationId { get {
                return "A3O3";
            }
        }

        protected override float HeroAgentStepOffset { get {
                return 0.3f;
            }
        }

        protected override float HeroAgentSlopeLimit { get {
                return 30f;
            }
        }

        public override void Start() {
            base.Start();

            InitQuestItems();
            CheckWalls();
        }

        private void InitQuestItems() {
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillMiniBoss") {
                SpawnMiniBoss(false);
            }
            else {
                if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "EnterTemple3A") {
                    SetActive(MiniBossRegion, true);
                }
                else {
                    SetActive(MiniBossRegion, false);
                }

                // The journey music is set with true here, while reaching EnterTemple3B during
                // play sets it with false.
                SetCurrentMusic("game_journey", true);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator) {
            base.TaskCompleted(isQuestActivator);

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillMiniBoss") {
                SpawnMiniBoss(true);
            }
            else if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q3_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "EnterTemple3B") {
                SetCurrentMusic("game_journey", false);
            }
            // Runs after every completion, so the wall updates as soon as the task changes.
            CheckWalls();
        }

        private void SpawnMiniBoss(bool focus) {
            SetActive(MiniBossRegion, true);
            SpawnRegionsByCode(null, true);
            // When focus is true, SetCurrentMusicTimed holds the battle music for 4.5 seconds
            // while FocusOnObjectTimed runs on MiniBossEnemy. On load, the music starts at once.
            if (focus) {
                StartCoroutine(FocusOnObjectTimed(MiniBossEnemy));
                StartCoroutine(SetCurrentMusicTimed("game_battle2", true, 4.5f));
            }
            else {
                SetCurrentMusic("game_battle2", true);
            }
        }

        private void CheckWalls() {
            bool showWall = false;

            if (activeTaskController != null && activeTaskController.QuestId == "Q3_03P") {
                // Example: task 2 or 3 of Q3_03P shows the wall. Task 4, another quest or no task
                // controller hides it.
                if (activeTaskController.TaskId == 2 || activeTaskController.TaskId == 3) {
                    showWall = true;
                }
            }
            SetActive(MagicWall, showWall);
        }

    } // A3O3Scene

}
