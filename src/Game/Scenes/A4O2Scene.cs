/*
 * Runs location A4O2 for quest Q4_02P. Awake finds and hides the intro cutscene, and Start plays
 * it when task id 2 is active. InitQuestItems shows or hides the magic wall, the portal NPCs and
 * the rescue NPCs according to the task id and code. TaskCompleted resets the time scale, hides
 * the cutscene again and reapplies the quest items with the completion flag set.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O2Scene : GameScene
    {
        #region Private Fields
        private Cutscene cutscene1;
        #endregion

        #region Public Properties
        public GameObject MagicWall1;
        public GameObject Task_3_NPCS;
        public GameObject Task_Portal_NPCS;
        public GameObject Task_Portal_Location;
        #endregion

        public override string SceneLocationId
        {
            get { return "A4O2"; }
        }

        protected override float HeroAgentStepOffset
        {
            get { return 0.35f; }
        }
        protected override float HeroAgentSlopeLimit
        {
            get { return 30; }
        }
        protected override string AutoGameMusicName
        {
            get
            {
                return "game_outdoor_forest_3";
            }
        }

        #region Unity Methods
        public override void Awake()
        {
            base.Awake();
            InitSceneItems();
        }
        #endregion
        #region Private Methods

        private void InitSceneItems()
        {
            this.cutscene1 = this.gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
            DisableCutscenes();
        }
        private void DisableCutscenes()
        {
            this.cutscene1.gameObject.SetActive(false);
        }
        public override void Start()
        {
            base.Start();
            CheckCompleteQuests();
            InitQuestItems(false);
        }
        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            Time.timeScale = 1;
            DisableCutscenes();
            InitQuestItems(true);
            // Control is handed back here only when the new task id is 3; StartCutscene disabled
            // input.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskId == 3)
            {
                EnableUserIteraction(true);
            }
        }

        /// <summary>
        /// Defaults are applied first and then overridden by task id. From id 4 the wall is hidden
        /// and the portal NPCs and location appear; from id 5 quest allies are also removed, so id
        /// 5 gets both. isTaskCompleted affects only the rescue NPCs.
        /// </summary>
        private void InitQuestItems(bool isTaskCompleted)
        {
            SetActive(MagicWall1, true);
            SetActive(Task_Portal_NPCS, false);
            SetActive(Task_Portal_Location, false);
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask != null)
            {
                if (XQContext.ActiveTask.TaskId >= 4)
                {
                    SetActive(MagicWall1, false);
                    SetActive(Task_Portal_NPCS, true);
                    SetActive(Task_Portal_Location, true);
                }
                if (XQContext.ActiveTask.TaskId >= 5)
                {
                    RemoveQuestAllies();
                }
            }
            // On load the rescue NPCs appear only for FreeSoldiers, with already rescued ones
            // removed. After a completion they also stay for MeetRovas1, and no rescued filtering
            // is done.
            if (!isTaskCompleted)
            {
                SetActive(Task_3_NPCS, false);
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.FreeSoldiers)
                {
                    SetActive(Task_3_NPCS, true);
                    RemoveRescuablesAlreadyRescued();
                }
            }
            else
            {
                if (XQContext.ActiveTask != null && (XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.FreeSoldiers || XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.MeetRovas1))
                {
                    SetActive(Task_3_NPCS, true);
                }
                else
                {
                    SetActive(Task_3_NPCS, false);
                }
            }

        }

        /// <summary>
        /// The cutscene plays only for Q4_02P task id 2; any other task loads without it.
        /// </summary>
        private void CheckCompleteQuests()
        {
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_02P" && XQContext.ActiveTask.TaskId == 2)
            {
                StartCutscene();
            }
        }
        private void StartCutscene()
        {
            this.heroController.SetIdleCutscene(true);
            // The dialogue task is set before playback so the cutscene refers to the active task.
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            EnableUserIteraction(false);
            PlayCutScene(this.cutscene1);
        }
        #endregion
    }
}
