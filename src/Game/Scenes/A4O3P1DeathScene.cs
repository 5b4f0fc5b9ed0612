/*
 * Runs the A4O3P1_DEATH location. The death cutscene plays only while quest Q4_03P is on
 * FaceDeath3, and every other case sends the player back to A4BASE. When the cutscene's trigger
 * fires, the task is completed through QuestTask_TaskCompleted, and the TaskCompleted override
 * then also returns to base.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O3P1DeathScene : GameScene
    {
        #region Private Fields
        private Cutscene cutsceneBoss;
        private GameCutSceneTrigger cutSceneBossTrigger;
        #endregion

        public override string SceneLocationId
        {
            get { return "A4O3P1_DEATH"; }
        }
        protected override float HeroAgentStepOffset
        {
            get { return 0.25f; }
        }
        protected override float HeroAgentSlopeLimit
        {
            get { return 30; }
        }
        #region Unity Methods
        public override void Awake()
        {
            base.Awake();
            InitSceneItems();
        }
        #endregion
        #region Private Methods
        #region Init Methods
        private void InitSceneItems()
        {
            this.cutsceneBoss = this.gameObject.FindByName("CutsceneDeath").GetComponent<Cutscene>();
            this.cutSceneBossTrigger = gameObject.FindByName("CutsceneDeathCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            // The trigger reuses the Boss trigger code; its handler ignores the id.
            this.cutSceneBossTrigger.Id = (int)Zenvodor.XQuestARPG1.Common.XQConsts.GameCutSceneTriggerCodes.Boss;
            this.cutSceneBossTrigger.OnActivated += this.CutSceneBossTrigger_OnActivated;
            this.cutSceneBossTrigger.gameObject.SetActive(false);
            this.cutsceneBoss.gameObject.SetActive(false);
        }
        public override void Start()
        {
            base.Start();
            InitQuestItems();
            // Any other quest or task skips the cutscene and calls ReturnToBase, which reloads the
            // game scene instead of staying here.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_03P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCodes.FaceDeath3)
            {
                StartBossCutscene();
            }
            else
            {
                ReturnToBase();
            }
        }
        #endregion

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            InitQuestItems();
            ReturnToBase();
        }

        private void InitQuestItems()
        {

        }

        private void StartBossCutscene()
        {
            // Input is turned off and the hero is set to idle before the cutscene object is
            // activated and played; the trigger handler turns input back on.
            EnableUserIteraction(false);
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
            SetCurrentMusic("game_ambush_2", false);
            heroController.SetIdleCutscene(true);
            this.cutsceneBoss.gameObject.SetActive(true);
            PlayCutScene(this.cutsceneBoss);
        }
        private void CutSceneBossTrigger_OnActivated(int id)
        {
            EnableUserIteraction(true);
            // Completes the active task with completion type Trigger, before the time scale is
            // reset and the cutscene is stopped and destroyed.
            QuestTask_TaskCompleted(activeTaskController, Zenvodor.XQuestARPG1.Common.XQConsts.QuestTaskCompletionTypes.Trigger, false);
            Time.timeScale = 1;
            cutsceneBoss.Stop();
            Destroy(cutsceneBoss.gameObject);
        }
        /// <summary>
        /// Sets the slot's location to A4BASE, then reloads the game scene. It is reached from
        /// Start for any other task and from TaskCompleted after the death task.
        /// </summary>
        private void ReturnToBase()
        {
            XQContext.Slot.LocationId = Zenvodor.XQuestARPG1.Common.XQConsts.QuestLocations.A4BASE;
            ReloadGameScene();
        }
        #endregion
    }
}
