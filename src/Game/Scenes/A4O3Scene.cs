/*
 * Controls a dungeon area in quest Q4_03P whose door, exit location, music and enemies follow the
 * active task's TaskId. Start and TaskCompleted both rerun InitQuestItems and CheckGameMusic, so
 * this state is rebuilt from the current task each time. A cutscene plays in Start when TaskId is
 * 1, and enemies spawn once TaskId reaches 3. Any other quest leaves the door open and the exit
 * location shown.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O3Scene : GameScene
    {
        /// <summary>
        /// The only cutscene here. It is found by child name and hidden in Awake, and hidden again
        /// after every task completion.
        /// </summary>
        private Cutscene cutscene1;
        /// <summary>
        /// Set outside this code, in the Unity inspector. InitQuestItems shows exactly one of the
        /// two doors and shows the exit location only together with the open door.
        /// </summary>
        public GameObject doorOpen;
        public GameObject doorClosed;
        public GameLocation nextLevelLocation;

        public A4O3Scene()
        {
        }

        public override string SceneLocationId
        {
            get
            {
                return "A4O3";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.5f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 45f;
            }
        }

        protected override float CameraYAngle
        {
            get
            {
                return 50f;
            }
        }

        protected override float HeroLightIntensity
        {
            get
            {
                return 8f;
            }
        }

        protected override float HeroLightRange
        {
            get
            {
                return 7f;
            }
        }

        protected override float HeroLightY
        {
            get
            {
                return 5f;
            }
        }

        public override void Awake()
        {
            base.Awake();
            this.InitSceneItems();
        }

        private void InitSceneItems()
        {
            this.cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
            this.DisableCutscenes();
        }

        private void DisableCutscenes()
        {
            this.cutscene1.gameObject.SetActive(false);
        }

        public override void Start()
        {
            base.Start();
            this.InitQuestItems();
            // The cutscene can start only from Start, because TaskCompleted never calls
            // CheckCompleteQuests.
            this.CheckCompleteQuests();
            this.CheckGameMusic();
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskId >= 3)
            {
                this.SpawnEnemies();
            }
        }

        private void CheckCompleteQuests()
        {
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskId == 1)
            {
                this.StartCutscene();
            }
        }

        private void CheckGameMusic()
        {
            // Example: TaskId 3 or 4 gives game_encounter. TaskId 2 or 5, or any other quest,
            // gives game_dungeon_2.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_03P" &&
                 XQContext.ActiveTask.TaskId >= 3 && XQContext.ActiveTask.TaskId <= 4)
            {
                this.SetCurrentMusic("game_encounter", false);
            }
            else
            {
                this.SetCurrentMusic("game_dungeon_2", false);
            }
        }

        private void InitQuestItems()
        {
            // Resets to the closed door and hidden exit first, then opens both for TaskId 4 or
            // more, or whenever Q4_03P is not the active quest. Example: Q4_03P at TaskId 3 keeps
            // the door closed.
            this.SetActive(this.doorOpen, false);
            this.SetActive(this.doorClosed, true);
            this.SetActive(this.nextLevelLocation.gameObject, false);
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_03P")
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 4)
                {
                    this.SetActive(this.doorOpen, true);
                    this.SetActive(this.doorClosed, false);
                    this.SetActive(this.nextLevelLocation.gameObject, true);
                }
            }
            else
            {
                this.SetActive(this.doorOpen, true);
                this.SetActive(this.doorClosed, false);
                this.SetActive(this.nextLevelLocation.gameObject, true);
            }
            // The minimap target is cleared only while Findkey3 is the active task of Q4_03P.
            // Every other state turns targeting back on.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "Findkey3")
            {
                this.minimap.SetNoTarget(true);
            }
            else
            {
                this.minimap.SetNoTarget(false);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            // Every completion restores normal time scale and hides the cutscene again, whether or
            // not it was playing.
            Time.timeScale = 1f;
            this.InitQuestItems();
            this.DisableCutscenes();
            // StartCutscene disabled input while TaskId was 1. Input comes back once the active
            // task is TaskId 2.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskId == 2)
            {
                this.EnableUserIteraction(true);
            }
            // This runs on every completion that leaves TaskId at 3 or above. Completing task 3
            // into task 4 therefore calls SpawnEnemies a second time.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask.TaskId >= 3)
            {
                this.SpawnEnemies();
            }
            this.CheckGameMusic();
        }

        /// <summary>
        /// Unlike the boss scenes, the cutscene starts at once with no fade. The active task is
        /// stored as CutsceneDialogueTask before playback.
        /// </summary>
        private void StartCutscene()
        {
            heroController.SetIdleCutscene(true);
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            this.EnableUserIteraction(false);
            this.PlayCutScene(this.cutscene1);
        }

        private void SpawnEnemies()
        {
            this.SpawnRegionsByCode(null, false);
        }
    }
}
