/*
 * Drives the hub location "A1BASE" through the opening primary quests by reading
 * XQContext.ActiveQuest and ActiveTask and switching scene objects to match. Awake starts Q1_01P
 * when no quest is active and caches cutscenes, walls and the intro canvas by name. Start sets
 * walls and allies, then plays the intro or one of three cutscenes chosen by quest at task 0, and
 * completes a task whose code marks arrival here. TaskCompleted and PrimaryQuestCompleted rerun
 * these checks as the quest moves on.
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
	/// <summary>
	/// Base scene class
	/// </summary>
	public class A1BaseScene : GameScene
	{
		#region Fields

		private Camera startCamera;

		private Cutscene cutscene1;
		private Cutscene cutscene2;
		private Cutscene cutscene3;
		private Cutscene cutscene4;

		private GameObject magicWall0;
		private GameObject magicWall1;
		private GameObject magicWall2;
		private GameObject magicWall3;

		public GameObject allies1;

		private GameObject intro1Canvas;

		private Text intro1Text1;

		/// <summary>
		/// Set once allies1 has been populated, so later TaskCompleted calls through
		/// InitSceneObjects do not generate the allies again.
		/// </summary>
		private bool alliesGenerated = false;

		#endregion Fields

		public A1BaseScene() : base()
		{

		}

		#region Properties

		public override string SceneLocationId
		{
			get
			{
				return "A1BASE";
			}
		}

		protected override float HeroAgentStepOffset
		{
			get
			{
				return 0.3f;
			}
		}
		protected override float HeroAgentSlopeLimit
		{
			get
			{
				return 40f;
			}
		}
		public override bool IsActionsDisabledInScene
		{
			get
			{
				return true;
			}
		}

		#endregion Properties

		#region Methods

		public override void Awake()
		{
			base.Awake();

			InitQuest();
			InitSceneItems();
		}

		public override void Start()
		{
			base.Start();

			InitQuestItems();
			CheckCompleteQuests();
		}

		// Kuest principal actives
		private void InitQuest()
		{
			// Runs in Awake so a quest is active before Start compares ActiveQuest.QuestId; a
			// quest already in progress is kept.
			if (XQContext.ActiveQuest == null)
			{
				XQContext.BeginPrimaryQuest("Q1_01P");
			}
		}

		private void InitSceneItems()
		{
			// Cutscenes cached here are deactivated by InitSceneObjects and switched on again by
			// the fader handlers just before they play.
			cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
			cutscene2 = gameObject.FindByName("Cutscene2").GetComponent<Cutscene>();
			cutscene3 = gameObject.FindByName("Cutscene3").GetComponent<Cutscene>();
			cutscene4 = gameObject.FindByName("Cutscene4").GetComponent<Cutscene>();

			startCamera = gameObject.FindByName("startCamera").GetComponent<Camera>();

			magicWall0 = gameObject.FindByName("MagicWall0");
			magicWall1 = gameObject.FindByName("MagicWall1");
			magicWall2 = gameObject.FindByName("MagicWall2");
			magicWall3 = gameObject.FindByName("MagicWall3");

			intro1Canvas = gameObject.FindByName("Canvas_Intro");
			intro1Text1 = intro1Canvas.FindByName("Text1").GetComponent<Text>();
		}

		private void InitQuestItems()
		{
			CheckActiveWalls();
			InitSceneObjects();


			// The intro check and the cutscene check below are independent: Q1_03P at task 0 first
			// takes the else branch, enabling interaction and music, then StartCutscene2 disables
			// interaction again.
			if (XQContext.ActiveQuest.QuestId == "Q1_01P" && XQContext.ActiveTask.TaskId == 0)
			{
				intro1Canvas.SetActive(true);
				EnableUserIteraction(false);
				StartCoroutine(FadeOutIntro());
			}
			else
			{
				intro1Canvas.SetActive(false);
				EnableUserIteraction(true);
				SetCurrentMusic("game_outdoor_forest_quiet1", false);
			}



			if (XQContext.ActiveQuest.QuestId == "Q1_03P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene2(false));
			}
			else if (XQContext.ActiveQuest.QuestId == "Q1_05P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene3(false));
			}
			else if (XQContext.ActiveQuest.QuestId == "Q1_07P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene4(false));
			}
			

		}

		private void DisableCutscenes()
		{
			cutscene1.gameObject.SetActive(false);
			cutscene2.gameObject.SetActive(false);
			cutscene3.gameObject.SetActive(false);
			cutscene4.gameObject.SetActive(false);
		}

		protected override void TaskCompleted(bool isQuestActivator = false)
		{
			base.TaskCompleted(isQuestActivator);
			Time.timeScale = 1f;

			CheckActiveWalls();
			InitSceneObjects();


			// ActiveTask is read after base.TaskCompleted has run: Q1_07P at task 1 hands control
			// back to the player, and Q1_01P at task 1 shows the camera help.
			if (XQContext.ActiveQuest.QuestId == "Q1_07P" && XQContext.ActiveTask.TaskId == 1)
			{
				EnableUserIteraction(true);
			}
			else if (XQContext.ActiveQuest.QuestId == "Q1_01P" && XQContext.ActiveTask.TaskId == 1)
			{
				CheckGameHelp(0.7f, "HelpGame10Camera");
			}
		}

		private void CheckActiveWalls()
		{
			// Defaults, also kept when ActiveQuest or its Info is null: wall 0 open, walls 1 to 3
			// closed.
			SetActive(magicWall0, false);
			SetActive(magicWall1, true);
			SetActive(magicWall2, true);
			SetActive(magicWall3, true);

			if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.Info != null)
			{
				// Each wall opens once QuestSequence reaches its threshold (5, 7, 9) unless the
				// named quest is at task 0, the state that starts its cutscene. Sequence 7 outside
				// Q1_05P task 0 opens walls 1 and 2 and keeps wall 3 closed.
				if (XQContext.ActiveQuest.Info.QuestSequence < 5 || (XQContext.ActiveQuest.QuestId == "Q1_03P" && XQContext.ActiveTask.TaskId == 0))
				{
					SetActive(magicWall1, true);
				}
				else
				{
					SetActive(magicWall1, false);
				}
				if (XQContext.ActiveQuest.Info.QuestSequence < 7 || (XQContext.ActiveQuest.QuestId == "Q1_05P" && XQContext.ActiveTask.TaskId == 0))
				{
					SetActive(magicWall2, true);
				}
				else
				{
					SetActive(magicWall2, false);
				}
				if (XQContext.ActiveQuest.Info.QuestSequence < 9 || (XQContext.ActiveQuest.QuestId == "Q1_07P" && XQContext.ActiveTask.TaskId == 0))
				{
					SetActive(magicWall3, true);
				}
				else
				{
					SetActive(magicWall3, false);
				}
			}
		}

		/// <summary>
		/// Shows the intro text for 3.5 s, fades it over 1.5 s and waits that long so the fade ends
		/// before the canvas hides, then switches to startCamera, idles the hero and plays
		/// cutscene1; pausing stays off for these 5 s.
		/// </summary>
		private IEnumerator FadeOutIntro()
		{
			isPauseDisabled = true;
			yield return new WaitForSeconds(3.5f);
			FadeOut(intro1Text1, 1.5f);
			yield return new WaitForSeconds(1.5f);

			isPauseDisabled = false;
			heroController.SetIdleCutscene(true);

			Activate(startCamera.gameObject);
			intro1Canvas.SetActive(false);


			PlayCutScene(cutscene1);
			SetCurrentMusic("game_outdoor_forest_quiet1", false);
		}

		/// <summary>
		/// Cuts interaction, waits 2.5 s after a level-up or 0.4 s otherwise, then fades in; the
		/// completion handler revives the ally, idles the hero and switches on the cutscene before
		/// playing it. StartCutscene3 has the same shape.
		/// </summary>
		private IEnumerator StartCutscene2(bool waitForLevelUp)
		{
			EnableUserIteraction(false, true, false);
			yield return waitForLevelUp ? (object)new WaitForSeconds(2.5f) : (object)new WaitForSeconds(0.4f);
			SceneFader cutscene2Fader = FaderHelper.GetSimpleFader(gameObject);
			cutscene2Fader.FadeInCompleted += Cutscene2Fader_FadeInCompleted;
			cutscene2Fader.FadeIn(speed: 1f, waitTime: 1f);
		}

		private void Cutscene2Fader_FadeInCompleted()
		{
			ReviveAllyIfDead();

			EnableUserIteraction(iteractionEnabled: false);


			heroController.SetIdleCutscene(true);

			cutscene2.gameObject.SetActive(true);
			PlayCutScene(cutscene2);
		}

		private IEnumerator StartCutscene3(bool waitForLevelUp)
		{
			EnableUserIteraction(false, true, false);
			yield return waitForLevelUp ? (object)new WaitForSeconds(2.5f) : (object)new WaitForSeconds(0.4f);
			SceneFader cutscene3Fader = FaderHelper.GetSimpleFader(gameObject);
			cutscene3Fader.FadeInCompleted += Cutscene3Fader_FadeInCompleted;
			cutscene3Fader.FadeIn(speed: 1f, waitTime: 1f);
		}

		private void Cutscene3Fader_FadeInCompleted()
		{
			ReviveAllyIfDead();

			EnableUserIteraction(iteractionEnabled: false);

			heroController.SetIdleCutscene(true);

			cutscene3.gameObject.SetActive(true);
			PlayCutScene(cutscene3);
		}

		private IEnumerator StartCutscene4(bool waitForLevelUp)
		{
			// Unlike the other chains, this one stores the current task as the cutscene dialogue
			// task and removes the ally before waiting, and its handler revives no ally.
			XQContext.CutsceneDialogueTask = XQContext.ActiveTask;

			EnableUserIteraction(false, true, false);
			RemoveAlly(false);

			yield return waitForLevelUp ? (object)new WaitForSeconds(2.5f) : (object)new WaitForSeconds(0.4f);
			SceneFader cutscene4Fader = FaderHelper.GetSimpleFader(gameObject);
			cutscene4Fader.FadeInCompleted += Cutscene4Fader_FadeInCompleted;
			cutscene4Fader.FadeIn(speed: 1f, waitTime: 1f);
		}

		private void Cutscene4Fader_FadeInCompleted()
		{
			EnableUserIteraction(iteractionEnabled: false);

			heroController.SetIdleCutscene(true);

			cutscene4.gameObject.SetActive(true);
			PlayCutScene(cutscene4);
		}

		/// <summary>
		/// Called last in Start: arriving while Q1_01P is at ExitCave, Q1_03P at ExitGrave or
		/// Q1_05P at EscapeFortress completes that task.
		/// </summary>
		private void CheckCompleteQuests()
		{
			if (XQContext.ActiveTask != null)
			{
				if (XQContext.ActiveQuest.QuestId == "Q1_01P" && XQContext.ActiveTask.TaskCode == "ExitCave")
				{
					TaskCompleted();
				}
				else if (XQContext.ActiveQuest.QuestId == "Q1_03P" && XQContext.ActiveTask.TaskCode == "ExitGrave")
				{
					TaskCompleted();
				}
				else if (XQContext.ActiveQuest.QuestId == "Q1_05P" && XQContext.ActiveTask.TaskCode == "EscapeFortress")
				{
					TaskCompleted();
				}
			}
		}

		/// <summary>
		/// Starts the cutscene matching quest and task 0, passing isLevelUp to choose the longer
		/// wait; returns false in every case.
		/// </summary>
		protected override bool PrimaryQuestCompleted(bool isLevelUp)
		{
			if (XQContext.ActiveQuest.QuestId == "Q1_03P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene2(isLevelUp));
			}
			else if (XQContext.ActiveQuest.QuestId == "Q1_05P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene3(isLevelUp));
			}
			else if (XQContext.ActiveQuest.QuestId == "Q1_07P" && XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(StartCutscene4(isLevelUp));
			}

			return false;
		}

		private void InitSceneObjects()
		{
			DisableCutscenes();

			if (!alliesGenerated)
			{
				SetActive(allies1, false);

				// Allies appear only in Q1_07P after task 0, with any current ally removed first;
				// until then allies1 stays hidden.
				if (XQContext.ActiveQuest.QuestId == "Q1_07P" && XQContext.ActiveTask.TaskId > 0)
				{
					RemoveAlly(false);
					InitQuestAllies(allies1, null);
					alliesGenerated = true;
				}
			}
		}

		#endregion Methods
	}
}
