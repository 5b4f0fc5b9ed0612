/*
 * Runs the closing location A4O4P1_FINAL, where the hero's actions are always disabled. Start sets
 * the ending music, then checks the quest. If Q4_04P is on DialogueFinal, it fades in and plays
 * the final cutscene, and the cutscene's trigger completes that task. In any other state the scene
 * goes straight to ActSelectionScene. TaskCompleted adds nothing to the base behaviour.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Engine.UI;
using CinemaDirector;
using UnityEngine.Events;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A4O4P1_FinalScene : GameScene
	{
		private Cutscene cutsceneFinal;

	    private GameCutSceneTrigger cutSceneFinalTrigger;

	    #region GAME SCENE

	    public override string SceneLocationId
	    {
	        get { return "A4O4P1_FINAL"; }
	    }

	    protected override float HeroAgentStepOffset
	    {
	        get { return 0.4f; }
	    }

	    protected override float HeroAgentSlopeLimit
	    {
	        get { return 45; }
	    }

	    public override bool IsActionsDisabledInScene
	    {
	        get { return true; }
	    }

	    #endregion

	    #region INIT

	    public override void Awake()
	    {
	        base.Awake();

            InitSceneItems();
        }

        /// <summary>
        /// If the named object lacks a Cutscene component, GetComponent returns null and
        /// DisableCutscenes throws.
        /// </summary>
        private void InitSceneItems()
        {
			cutsceneFinal = gameObject.FindByName("CutSceneFinal").GetComponent<Cutscene>();

			cutSceneFinalTrigger =
                gameObject.FindByName("CutSceneFinalCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            // The handler ignores the id it receives.
            cutSceneFinalTrigger.Id = 3;
            cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
            cutSceneFinalTrigger.gameObject.SetActive(false);

            DisableCutscenes();
        }

        private void DisableCutscenes()
        {
            cutsceneFinal.gameObject.SetActive(false);
        }

        #endregion

        public override void Start()
	    {
            base.Start();

            SetCurrentMusic("end-final-cutscene", false);

            CheckCompleteQuests();
        }

        private void CheckCompleteQuests()
        {
            // Both ActiveQuest and ActiveTask are null-checked before their codes are read; any
            // other quest, task or missing context leaves the scene.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "DialogueFinal")
            {
                StartFinalCutscene();
            }
            else
            {
                GoToActSelection();
            }
        }

        #region TASK COMPLETION

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
        }

	    private void GoToActSelection()
	    {
	        NavigateTo("ActSelectionScene", false);
	    }
        #endregion

        #region FINAL CUTSCENE

        private void StartFinalCutscene()
        {
            EnableUserIteraction(false, true, false);

            // Stored in the shared context before the fade begins.
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

            var fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += FinalFader_FadeInCompleted;
            fader.FadeIn(1, 1);
        }

        private void FinalFader_FadeInCompleted()
        {
            // Unlike the other scenes' fade handlers, this one does not revive the ally.
            EnableUserIteraction(false);

            heroController.SetIdleCutscene(true);
            // Switched on here because DisableCutscenes left it inactive.
            cutsceneFinal.gameObject.SetActive(true);
            PlayCutScene(cutsceneFinal);
        }

        private void CutSceneFinalTrigger_OnActivated(int id)
        {
            // Errors from stopping or destroying the cutscene are swallowed so the quest check
            // below still runs.
            try
            {
                Time.timeScale = 1f;
                cutsceneFinal.Stop();
                Destroy(cutsceneFinal.gameObject);
            }
            catch
            {

            }

            // The task is completed by trigger only while Q4_04P is still on DialogueFinal.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "DialogueFinal")
            {
                QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.Trigger, false);
            }
        }

        #endregion
    }
}
