/*
 * Runs location A4O4P1_3 for quest Q4_04P, where the KillBoss44, DestroyShield, ReturnHomeA and
 * ReturnHomeB tasks are handled. Awake finds the boss and final cutscenes, adds completion
 * triggers to named objects and deactivates them all. Start rebuilds the state for the task active
 * at load, and TaskCompleted reacts to each newly active task. Each cutscene path fades, then
 * plays its cutscene in the fade handler, and its trigger handler ends the cutscene. The boss
 * trigger spawns the boss. The final trigger completes ReturnHomeA, and ReturnHomeB moves the slot
 * to A4O4P1_HOME and reloads.
 */
using UnityEngine;
using System.Collections;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Engine.UI;
using CinemaDirector;
using UnityEngine.Events;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A4O4P1_3Scene : GameScene
	{
		/// <summary>
		/// Set in Awake, switched on only when played, and destroyed by their trigger handlers, so
		/// each plays at most once per scene load.
		/// </summary>
		private Cutscene cutsceneBoss;
        private Cutscene cutsceneFinal;

        private GameCutSceneTrigger cutSceneBossTrigger;
        private GameCutSceneTrigger cutSceneFinalTrigger;

	    #region GAME SCENE

	    public override string SceneLocationId
	    {
	        get { return "A4O4P1_3"; }
	    }
	    
	    protected override float HeroAgentStepOffset
	    {
	        get { return 0.5f; }
	    }

	    protected override float HeroAgentSlopeLimit
	    {
	        get { return 45; }
	    }

	    protected override float HeroLightIntensity
	    {
	        get { return 6f; }
	    }

	    protected override float HeroLightRange
	    {
	        get { return 7f; }
	    }

	    protected override float HeroLightY
	    {
	        get { return 5f; }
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
	        // SetActive calls at the end of InitSceneItems throw.
	        cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
		    cutsceneFinal = gameObject.FindByName("CutSceneFinal").GetComponent<Cutscene>();

	        cutSceneBossTrigger =
	            gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
	        // Neither handler reads this id; each trigger has its own handler.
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

	        // The order of checks matters. KillBoss44 and DestroyShield are tested first, and
	        // ReturnHomeA is completed at once by trigger rather than replaying the cutscene. Only
	        // a task matching none of these codes with id 20 or more is sent to the home location.
	        if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q4_04P")
	        {
	            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss44")
	            {
	                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

	                SpawnBoss();
	            }
	            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "DestroyShield")
	            {
                    ClearEnemies(true);
                }
	            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ReturnHomeA")
	            {
	                // Completes the task as if the final cutscene's trigger had fired.
	                QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.Trigger, false);
	            }
	            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId >= 20)
	            {
	                StartPausableCoroutine(TransportToHomeScene());
	            }
                else
	            {
	                SetCurrentMusic("game_tension_the_overwhelming", false);
                }
	        }
	        else
	        {
                // With Q4_04P not active, all enemies are removed.
                ClearEnemies(true);
            }
	    }

	    #region TASK COMPLETION

	    protected override void TaskCompleted(bool isQuestActivator)
	    {
	        // The base runs first, so the codes below are matched against the task active after it
	        // returns.
	        base.TaskCompleted(isQuestActivator);

	        InitQuestItems();

	        if (XQContext.ActiveTask != null)
	        {
	            if (XQContext.ActiveTask.TaskCode == "KillBoss44")
	            {
	                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

                    StartBossCutscene();
                }
	            else if (XQContext.ActiveTask.TaskCode == "DestroyShield")
	            {
	                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

	                // Passes false, so enemies are killed instead of removed, unlike the load path
	                // for the same task code.
	                ClearEnemies(false);
                }
	            else if (XQContext.ActiveTask.TaskCode == "ReturnHomeA")
	            {
	                XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

	                StartFinalCutscene();
	            }
	            else if (XQContext.ActiveTask.TaskCode == "ReturnHomeB")
	            {
	                StartPausableCoroutine(TransportToHomeScene());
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
        /// true removes all enemies, false kills them; the tension music is set in both cases.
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

            SetCurrentMusic("game_tension_the_overwhelming", false);
        }

        #endregion

	    #region HOME SCENE

	    private IEnumerator TransportToHomeScene()
	    {
	        EnableUserIteraction(false, true, false);

	        yield return new WaitForSeconds(0.2f);

	        // A4O4P1_HOME matches the SceneLocationId of A4O4P1_HOMEScene, and it is stored before
	        // the reload is requested.
	        XQContext.Slot.LocationId = "A4O4P1_HOME";

	        ReloadGameScene();
	    }

	    #endregion

	    #region BOSS CUTSCENE

	    /// <summary>
	    /// Interaction is disabled and the music changes at once; the cutscene waits for
	    /// BossFader_FadeInCompleted.
	    /// </summary>
	    private void StartBossCutscene()
	    {
	        EnableUserIteraction(false, true, false);

	        var fader = FaderHelper.GetSimpleFader(gameObject);
	        fader.FadeInCompleted += BossFader_FadeInCompleted;
	        fader.FadeIn(1, 1);

	        SetCurrentMusic("cutscene_evil_emperor", false);
	    }

	    private void BossFader_FadeInCompleted()
	    {
	        ReviveAllyIfDead();

	        EnableUserIteraction(false);

	        heroController.SetIdleCutscene(true);
	        // Activated here because InitSceneItems left it inactive.
	        cutsceneBoss.gameObject.SetActive(true);
	        PlayCutScene(cutsceneBoss);
	    }

	    /// <summary>
	    /// Returns control and spawns the boss, then resets time scale to 1 before stopping and
	    /// destroying the cutscene.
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

        /// <summary>
        /// Spawns the regions coded BOSS and starts the boss music; it runs on a resumed KillBoss44
        /// load and after the boss cutscene.
        /// </summary>
        private void SpawnBoss()
	    {
	        SpawnRegionsByCode("BOSS", true);

            SetCurrentMusic("game_boss_battle5", true);
        }

	    #endregion

        #region FINAL CUTSCENE

        /// <summary>
        /// Unlike the boss path, enemies are not cleared here before the fade.
        /// </summary>
        private void StartFinalCutscene()
        {
            EnableUserIteraction(false, true, false);

            var fader = FaderHelper.GetSimpleFader(gameObject);
            fader.FadeInCompleted += FinalFader_FadeInCompleted;
            fader.FadeIn(1, 1);

            SetCurrentMusic("game_ambush_1", false);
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

	        // The task is completed only if Q4_04P is still on ReturnHomeA; then TaskCompleted
	        // sees the next task, such as ReturnHomeB.
	        if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q4_04P" && XQContext.ActiveTask.TaskCode == "ReturnHomeA")
	        {
	            QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.Trigger, false);
	        }
	    }

        #endregion
	}
}
