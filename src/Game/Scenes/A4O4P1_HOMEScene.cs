/*
 * Runs the home location A4O4P1_HOME for quest Q4_04P, with hero actions disabled and the ally
 * removed on Start. On load, ReturnHomeB plays the opening cutscene directly. Any other Q4_04P
 * task with id 22 or more sends the player back to the combat location A4O4P1. After each
 * completion, time scale is reset and both cutscenes are deactivated before the new task is
 * handled. ReturnHomeCutscene gets a fade and the final cutscene, which completes that task by
 * trigger. KillGoddessA teleports to A4O4P1.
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
    public class A4O4P1_HOMEScene : GameScene
    {
        /// <summary>
        /// cutscene1 is played on entry for ReturnHomeB, and cutsceneFinal after ReturnHomeCutscene
        /// becomes active; both start inactive.
        /// </summary>
        private Cutscene cutscene1;
        private Cutscene cutsceneFinal;

	    private GameCutSceneTrigger cutSceneFinalTrigger;

        #region GAME SCENE

        public override string SceneLocationId
        {
            get { return "A4O4P1_HOME"; }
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

        private void InitSceneItems()
        {
            // If either named object lacks a Cutscene component, GetComponent returns null and
            // DisableCutscenes throws.
            cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
	        cutsceneFinal = gameObject.FindByName("CutSceneFinal").GetComponent<Cutscene>();

			cutSceneFinalTrigger =
                gameObject.FindByName("CutSceneFinalCompleteTrigger").AddComponent<GameCutSceneTrigger>();
            // The handler ignores this id.
            cutSceneFinalTrigger.Id = 3;
            cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
            cutSceneFinalTrigger.gameObject.SetActive(false);

            DisableCutscenes();
        }

        private void DisableCutscenes()
        {
            cutscene1.gameObject.SetActive(false);
            cutsceneFinal.gameObject.SetActive(false);
        }

        #endregion

        public override void Start()
        {
            base.Start();

            RemoveAlly(true);
            SetCurrentMusic("game_tension_the_overwhelming", false);

            CheckCompleteQuests();
        }

        private void CheckCompleteQuests()
        {
            // ReturnHomeB is checked first, so it plays the opening cutscene even though other
            // codes with id 22 or more teleport.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
            {
                if (XQContext.ActiveTask.TaskCode == "ReturnHomeB")
                {
                    StartOpeningCutscene();
                }
	            else if (XQContext.ActiveTask.TaskId >= 22)
	            {
		            TeleportToCombatScene();
				}
            }
        }

        #region TASK COMPLETION

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // The base runs first; time scale then returns to 1 and both cutscene objects are
            // switched off before the new task code is checked.
            Time.timeScale = 1f;
            DisableCutscenes();

            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
            {
                if (XQContext.ActiveTask.TaskCode == "ReturnHomeC")
                {
                    EnableUserIteraction(true);
                }
	            else if (XQContext.ActiveTask.TaskCode == "ReturnHomeCutscene")
	            {
		            StartFinalCutscene();
				}
	            else if (XQContext.ActiveTask.TaskCode == "KillGoddessA")
	            {
		            TeleportToCombatScene();
	            }
            }
        }

        #endregion

        #region OPENING CUTSCENE

        /// <summary>
        /// No fade and no ally revive here, unlike StartFinalCutscene, and the music set in Start
        /// is kept.
        /// </summary>
        private void StartOpeningCutscene()
        {
            heroController.SetIdleCutscene(true);
            XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

            EnableUserIteraction(false);
            PlayCutScene(cutscene1);
        }

        #endregion

        #region FINAL CUTSCENE

        /// <summary>
        /// Interaction is disabled and music changes immediately; the cutscene starts in
        /// FinalFader_FadeInCompleted.
        /// </summary>
        private void StartFinalCutscene()
        {
            EnableUserIteraction(false, true, false);

			XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

            var fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += FinalFader_FadeInCompleted;
            fader.FadeIn(1, 1);

            SetCurrentMusic("game_ambush_2", false);
        }

        private void FinalFader_FadeInCompleted()
        {
            EnableUserIteraction(false);

            heroController.SetIdleCutscene(true);
            // Reactivated here because DisableCutscenes switched it off.
            cutsceneFinal.gameObject.SetActive(true);
            PlayCutScene(cutsceneFinal);
        }

        private void CutSceneFinalTrigger_OnActivated(int id)
        {
            // Errors from stopping or destroying the cutscene are swallowed so the quest check
            // still runs.
            try
            {
                Time.timeScale = 1f;
                cutsceneFinal.Stop();
                Destroy(cutsceneFinal.gameObject);
            }
            catch
            {

            }

			// The task is completed by trigger only while Q4_04P is still on ReturnHomeCutscene.
			if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "ReturnHomeCutscene")
            {
                QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.Trigger, false);
            }
        }

        #endregion

		#region COMBAT SCENE

		private void TeleportToCombatScene()
		{
			EnableUserIteraction(false, true, false);

			// A4O4P1 is the SceneLocationId of A4O4P1Scene, and it is stored in the slot before
			// the reload is requested; this path has no delay.
			XQContext.Slot.LocationId = "A4O4P1";

			ReloadGameScene();
		}

		#endregion
	}
}
