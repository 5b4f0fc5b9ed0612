/*
 * Runs the cave location "A1O1P1" around two tasks: KillSpider leads to a boss cutscene and boss
 * fight, ExitCave to a final cutscene and a teleport back to "A1BASE". Start adds trigger
 * components with handlers and hides them and both cutscenes, then restores the fight or exit
 * state when such a task is already active. On task completion a fade starts, its handler plays
 * the cutscene, and the cutscene trigger's handler returns control, resets timescale and destroys
 * that cutscene.
 */
using CinemaDirector;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A1O1P1Scene : GameScene
	{
		#region Fields

		private Cutscene cutsceneBoss;
		private Cutscene cutsceneFinal;

		private GameCutSceneTrigger cutSceneBossTrigger;
		private GameCutSceneTrigger cutSceneFinalTrigger;

		#endregion Fields

		public A1O1P1Scene() : base()
		{

		}

		#region Properties

		public override string SceneLocationId
		{
			get
			{
				return "A1O1P1";
			}
		}

		protected override float HeroAgentStepOffset
		{
			get
			{
				return 0.2f;
			}
		}
		protected override float HeroAgentSlopeLimit
		{
			get
			{
				return 35f;
			}
		}
		protected override float HeroLightIntensity
		{
			get
			{
				return 12f;
			}
		}
		protected override float HeroLightRange
		{
			get
			{
				return 8f;
			}
		}
		protected override float HeroLightY
		{
			get
			{
				return 6f;
			}
		}

		#endregion Properties

		#region Methods

		public override void Start()
		{
			base.Start();

			InitQuestItems();

			// Entering with KillSpider or ExitCave already active skips the cutscene and goes
			// straight to its end state; any other task just gets the cave music.
			if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillSpider")
			{
				SpawnBoss();
			}
			else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ExitCave")
			{
				ActivateFinalObjects();
			}
			else
			{
				SetCurrentMusic("game_cave_1", false);
			}
		}

		private void SpawnBoss()
		{
			RemoveAllEnemies(true, false, false);
			SpawnRegionsByCode(null);

			SetCurrentMusic("game_boss_battle1", true);
		}

		private void InitQuestItems()
		{
			SetActive(gameTeleport.gameObject, false);

			cutsceneBoss = gameObject.FindByName("CutsceneBoss").GetComponent<Cutscene>();
			cutsceneFinal = gameObject.FindByName("CutsceneFinal").GetComponent<Cutscene>();

			// Trigger components are added at runtime and their objects deactivated; both handlers
			// ignore the id they receive.
			cutSceneBossTrigger = gameObject.FindByName("CutsceneBossCompleteTrigger").AddComponent<GameCutSceneTrigger>();
			cutSceneBossTrigger.Id = 2;
			cutSceneBossTrigger.OnActivated += CutSceneBossTrigger_OnActivated;
			cutSceneBossTrigger.gameObject.SetActive(false);

			cutSceneFinalTrigger = gameObject.FindByName("CutsceneFinalCompleteTrigger").AddComponent<GameCutSceneTrigger>();
			cutSceneFinalTrigger.Id = 3;
			cutSceneFinalTrigger.OnActivated += CutSceneFinalTrigger_OnActivated;
			cutSceneFinalTrigger.gameObject.SetActive(false);

			cutsceneBoss.gameObject.SetActive(false);
			cutsceneFinal.gameObject.SetActive(false);
		}

		private void CutSceneFinalTrigger_OnActivated(int id)
		{
			EnableUserIteraction();

			ActivateFinalObjects();

			// Restores normal speed, then stops and destroys the final cutscene; the cached field
			// afterwards refers to a destroyed object.
			Time.timeScale = 1;

			cutsceneFinal.Stop();
			Destroy(cutsceneFinal.gameObject);
		}

		private void CutSceneBossTrigger_OnActivated(int id)
		{
			EnableUserIteraction();

			SpawnBoss();

			Time.timeScale = 1;

			cutsceneBoss.Stop();
			Destroy(cutsceneBoss.gameObject);
		}

		protected override void TaskCompleted(bool isQuestActivator = false)
		{
			base.TaskCompleted(isQuestActivator);

			// ActiveTask is read after base.TaskCompleted; when it is KillSpider or ExitCave it
			// becomes the cutscene dialogue task and its cutscene chain starts.
			if (XQContext.ActiveTask != null)
			{
				if (XQContext.ActiveTask.TaskCode == "KillSpider")
				{
					XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
					StartBossCutscene();
				}
				else if (XQContext.ActiveTask.TaskCode == "ExitCave")
				{
					XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
					// Unlike the boss chain, this one runs as a pausable coroutine and waits 2 s
					// before a slower fade (speed 0.8, wait 0.3 against 1 and 1).
					StartPausableCoroutine(StartFinalCutscene());
				}
			}
		}

		private void StartBossCutscene()
		{
			EnableUserIteraction(false, true, false);

			SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
			fader.FadeInCompleted += BossFader_FadeInCompleted;
			fader.FadeIn(speed: 1f, waitTime: 1f);

			SetCurrentMusic("game_ambush_1", false);
		}

		private void BossFader_FadeInCompleted()
		{
			ReviveAllyIfDead();
			EnableUserIteraction(iteractionEnabled: false);
			RemoveAllEnemies(true, false, false);
			heroController.SetIdleCutscene(true);
			// The cutscene object hidden in InitQuestItems is switched on just before it plays.
			cutsceneBoss.gameObject.SetActive(true);

			PlayCutScene(cutsceneBoss);
		}

		private IEnumerator StartFinalCutscene()
		{
			EnableUserIteraction(false, true, false);

			yield return new WaitForSeconds(2.0f);

			SceneFader finalFader = FaderHelper.GetSimpleFader(gameObject);
			finalFader.FadeInCompleted += FinalFader_FadeInCompleted;
			finalFader.FadeIn(speed: 0.8f, waitTime: 0.3f);
		}

		private void FinalFader_FadeInCompleted()
		{
			ReviveAllyIfDead();
			EnableUserIteraction(iteractionEnabled: false);
			RemoveAllEnemies();
			heroController.SetIdleCutscene(true);
			cutsceneFinal.gameObject.SetActive(true);

			PlayCutScene(cutsceneFinal);
		}

		private void ActivateFinalObjects()
		{
			RemoveAllEnemies();
			SetActive(gameTeleport.gameObject, true);
			// The target is A1BaseScene's location id, where arriving while Q1_01P is still at
			// ExitCave completes that task.
			gameTeleport.SetLocationId("A1BASE", false);

			SetCurrentMusic("game_cave_1", false);
		}

		#endregion Methods
	}
}
