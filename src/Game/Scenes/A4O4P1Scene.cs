/*
 * Runs the combat location A4O4P1 for quest Q4_04P. Awake finds two cutscenes and their completion
 * triggers. Start restores the right state when the scene loads partway through the quest, and
 * TaskCompleted reacts to the task that becomes active. The boss path fades, plays the boss
 * cutscene and spawns the boss when its trigger fires. The final path removes enemies, fades,
 * plays the final cutscene and completes the task by trigger. Reaching DialogueFinal, or loading
 * with a task id of 25 or more, switches the slot to A4O4P1_FINAL and reloads.
 */
using UnityEngine;
using System.Collections;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Engine.UI;
using CinemaDirector;
using UnityEngine.Events;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A4O4P1Scene : GameScene
	{
		/// <summary>
		/// Found by name in Awake and deactivated at once; each is switched on just before it plays
		/// and destroyed when its trigger fires.
		/// </summary>
		private Cutscene cutsceneBoss;
        private Cutscene cutsceneFinal;

	    private GameCutSceneTrigger cutSceneBossTrigger;
	    private GameCutSceneTrigger cutSceneFinalTrigger;

        #region GAME SCENE

        public override string SceneLocationId
	    {
	        get { return "A4O4P1"; }
	    }

	    protected override float HeroAgentStepOffset
	    {
	        get { return 0.4f; }
	    }

        protected override float HeroAgentSlopeLimit
	    {
	        get { return 35; }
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
	        // If a named object lacks a Cutscene component, GetComponent returns null and the
	        // SetActive calls at the end of this method throw.
	        cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
	        cutsceneFinal = gameObject.FindByName("CutSceneFinal").GetComponent<Cutscene>();

			cutSceneBossTrigger =
	            gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
	        // The handlers ignore the id they receive; each trigger is bound to its own handler.
	        cutSceneBossTrigger.Id = 2;
	        cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
	        cutSceneBossTrigger.gameObject.SetActive(false);

	        cutSceneFinalTrigger =
	            gameObject.FindByName("CutSceneFinalCompleteTrigger").AddComponent<GameCutSceneTrigger>();
	        cutSceneFinalTrigger.Id = 3;
	        cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
	        cutSceneFinalTrigger.gameObject.SetActive(false);

	        cutsceneBoss.gameObject.SetActive(false);
	        cutsceneFinal.gameObject.SetActive(false);
		}

	    #endregion

	    public override void Start()
	    {
            base.Start();

            InitQuestItems();

            // With Q4_04P active, KillGoddessB respawns the boss without replaying the cutscene,
            // and any other task with id 25 or more jumps to the final location. Anything else
            // only sets tension music; with any other quest or none, enemies are removed.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
	        {
	            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillGoddessB")
	            {
	                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

	                SpawnBoss();
	            }
	            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 25)
	            {
	                StartPausableCoroutine(TransportToFinalScene());
	            }
                else
	            {
	                SetCurrentMusic("game_tension_army_death", false);
                }
	        }
            else
	        {
                ClearEnemies(true);
            }
        }

        #region TASK COMPLETION

        protected override void TaskCompleted(bool isQuestActivator)
		{
			// The base call runs first, so the ActiveTask checked below is the one active after it
			// returns.
			base.TaskCompleted(isQuestActivator);

			InitQuestItems();

			if (XQContext.ActiveTask != null)
			{
			    if (XQContext.ActiveTask.TaskCode == "KillGoddessB")
			    {
			        XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

			        StartBossCutscene();
			    }
			    else if (XQContext.ActiveTask.TaskCode == "KillGoddessFinal")
			    {
			        XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

			        StartFinalCutscene();
			    }
			    else if (XQContext.ActiveTask.TaskCode == "DialogueFinal")
			    {
			        StartPausableCoroutine(TransportToFinalScene());
			    }
			}
		}

		#endregion

		#region QUEST ITEMS

		private void InitQuestItems()
		{
		    
		}

        #endregion

        #region CLEAR ENEMIES

        /// <summary>
        /// true removes every enemy, false kills them; either way the tension music is set
        /// afterwards.
        /// </summary>
        private void ClearEnemies(bool removeEnemies)
        {
            if (removeEnemies)
            {
                RemoveAllEnemies(true, true, false);
            }
            else
            {
                KillAllEnemies(true);
            }

            SetCurrentMusic("game_tension_army_death", false);
        }

        #endregion

        #region FINAL SCENE

        private IEnumerator TransportToFinalScene()
        {
            EnableUserIteraction(false, true, false);

            yield return new WaitForSeconds(0.2f);

            // A4O4P1_FINAL is the SceneLocationId of A4O4P1_FinalScene, and it is stored before
            // the reload is requested.
            XQContext.Slot.LocationId = "A4O4P1_FINAL";

            ReloadGameScene();
        }

        #endregion

        #region BOSS CUTSCENE

        /// <summary>
        /// This only starts the fade; the cutscene begins in BossFader_FadeInCompleted when the
        /// fader raises FadeInCompleted.
        /// </summary>
        private void StartBossCutscene()
	    {
	        EnableUserIteraction(false, true, false);

	        var fader = FaderHelper.GetSimpleFader(gameObject);
	        fader.FadeInCompleted += BossFader_FadeInCompleted;
	        fader.FadeIn(1, 1);

	        SetCurrentMusic("game_battle1", false);
	    }

	    private void BossFader_FadeInCompleted()
	    {
	        ReviveAllyIfDead();

	        EnableUserIteraction(false);

	        heroController.SetIdleCutscene(true);
	        // The cutscene object was deactivated in InitSceneItems, so it must be switched on
	        // before PlayCutScene.
	        cutsceneBoss.gameObject.SetActive(true);
	        PlayCutScene(cutsceneBoss);
	    }

	    /// <summary>
	    /// Control returns and the boss spawns before the cutscene ends; time scale goes back to 1,
	    /// and once the object is destroyed this cutscene can't replay in this scene load.
	    /// </summary>
	    private void CutSceneBossTrigger_OnActivated(int id)
	    {
	        EnableUserIteraction(true);

	        SpawnBoss();

	        Time.timeScale = 1f;
	        cutsceneBoss.Stop();
	        Destroy(cutsceneBoss.gameObject);
	    }

        #endregion

        #region BOSS

        private void SpawnBoss()
	    {
	        SpawnRegionsByCode("BOSS", true);

            SetCurrentMusic("game_boss_battle7", true);
        }

        #endregion

        #region FINAL CUTSCENE

        /// <summary>
        /// Enemies are removed before the fade begins, and the music changes at once rather than
        /// when the fade completes.
        /// </summary>
        private void StartFinalCutscene()
	    {
	        EnableUserIteraction(false, true, false);

	        ClearEnemies(true);

	        var fader = FaderHelper.GetSimpleFader(gameObject);
	        fader.FadeInCompleted += FinalFader_FadeInCompleted;
	        fader.FadeIn(1, 1);

	        SetCurrentMusic("game_cathedral1", false);
	    }

	    private void FinalFader_FadeInCompleted()
	    {
	        ReviveAllyIfDead();

	        EnableUserIteraction(false);

	        heroController.SetIdleCutscene(true);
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

			// The task is completed by trigger only while Q4_04P is still on KillGoddessFinal.
			if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "KillGoddessFinal")
	        {
	            QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.Trigger, false);
	        }
	    }

        #endregion
	}
}
