/*
 * Runs the opening scene of the first quest: it starts the primary quest if none is active, then
 * looks up the scene's named cameras, canvases, cutscenes and NPCs and wires three cutscene
 * triggers. Awake must run before Start, because InitQuestItems reads XQContext.ActiveTask to
 * choose between the timed intro text followed by the first cutscene and resuming play directly.
 * Later, TaskCompleted reacts to task codes. Picking up the weapon mounts a mace and switches
 * music. Returning home fades into the final cutscene, which swaps the ordinary NPCs for the
 * cutscene ones. The final trigger then navigates to the hero creation scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CinemaDirector;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Game;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Items.Game;
using Object = UnityEngine.Object;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A0BaseScene : GameScene 
	{
		/// <summary>
		/// Enabled only at the end of the intro text sequence, just before cutscene1 plays.
		/// </summary>
		private Camera startCamera;
		private Cutscene cutscene1;
		private Cutscene cutsceneFinal1;
		
		private GameObject intro1Canvas;
		private Text intro1Text1;
		private Text intro1Text2;
		
		/// <summary>
		/// The parents visible during normal play; FinalFader_FadeInCompleted hides them.
		/// </summary>
		private NpcSimpleController npcFather;
		private NpcSimpleController npcMother;
		
		/// <summary>
		/// Separate copies of the parents used only in the final cutscene; they stay hidden until
		/// that cutscene starts.
		/// </summary>
		private NpcSimpleController npcFatherCS;
		private NpcSimpleController npcMotherCS;
		
		/// <summary>
		/// Hidden from the start and shown only for the final cutscene.
		/// </summary>
		private NpcSimpleController npcCult1;
		private NpcSimpleController npcCult2;
		private NpcSimpleController npcCult3;
		
		
		public override string SceneLocationId
		{
			get { return "A0BASE"; }
		}
		
		protected override float HeroAgentStepOffset
		{
			get { return 0.4f; }
		}
		
		protected override float HeroAgentSlopeLimit
		{
			get { return 45.0f; }
		}		
		
		
		public override void Awake()
		{
			base.Awake();
			// Beginning the quest here ensures that an active task exists before Start's
			// InitQuestItems reads XQContext.ActiveTask.
			InitQuest();
		}


		public override void Start()
		{
			base.Start();
			
			InitQuestItems();
		}
		
		private void InitQuest()
		{
			// Only begins "Q0_01P" when no quest is active, so an already running quest is left as
			// is.
			if (XQContext.ActiveQuest == null)
			{
				XQContext.BeginPrimaryQuest("Q0_01P");
			}
		}		

		private void InitQuestItems()
		{
			// Static.
			cutscene1 = gameObject.FindByName("Cutscene1").GetComponent<Cutscene>();
			cutsceneFinal1 = gameObject.FindByName("CutsceneFinal1").GetComponent<Cutscene>();
			
			startCamera = gameObject.FindByName("startCamera").GetComponent<Camera>();
			intro1Canvas = gameObject.FindByName("Canvas_Intro");
			intro1Text1 = intro1Canvas.FindByName("Text1").GetComponent<Text>();
			intro1Text2 = intro1Canvas.FindByName("Text2").GetComponent<Text>();
			
			npcMother = gameObject.FindByName("NPC_Mother").GetComponent<NpcSimpleController>();
			npcFather = gameObject.FindByName("NPC_Father").GetComponent<NpcSimpleController>();
			npcMotherCS = gameObject.FindByName("NPC_Mother_Cutscene").GetComponent<NpcSimpleController>();
			npcFatherCS = gameObject.FindByName("NPC_Father_Cutscene").GetComponent<NpcSimpleController>();
			npcCult1 = gameObject.FindByName("NPC_CultLeader").GetComponent<NpcSimpleController>();
			npcCult2 = gameObject.FindByName("NPC_Aid1").GetComponent<NpcSimpleController>();
			npcCult3 = gameObject.FindByName("NPC_Aid2").GetComponent<NpcSimpleController>();
		
			// Triggers.
			GameCutSceneTrigger finalTrigger = gameObject
				.FindByName("CutsceneTrigger2")
				.AddComponent<GameCutSceneTrigger>();
			// The trigger objects start inactive; this scene only subscribes to their OnActivated
			// events.
			finalTrigger.gameObject.SetActive(false);
			finalTrigger.OnActivated += new GameCutSceneTrigger.OnActivatedDelegate(CutSceneTriggerFinal_OnActivated);
			
			GameCutSceneTrigger music1Trigger = gameObject
				.FindByName("CutsceneTriggerMusic")
				.AddComponent<GameCutSceneTrigger>();
			music1Trigger.gameObject.SetActive(false);
			music1Trigger.OnActivated += new GameCutSceneTrigger.OnActivatedDelegate(CutSceneTriggerMusic_OnActivated);
			
			GameCutSceneTrigger music2Trigger = gameObject
				.FindByName("CutsceneTriggerMusicStop")
				.AddComponent<GameCutSceneTrigger>();
			music2Trigger.gameObject.SetActive(false);
			music2Trigger.OnActivated += new GameCutSceneTrigger.OnActivatedDelegate(CutSceneTriggerMusicStop_OnActivated);
			
			
			// States.
			intro1Canvas.SetActive(true);
			
			// Initial state: the parents are shown, input and the actions panel are off, and the
			// cult and cutscene NPCs are hidden until the final cutscene.
			Activate(new GameObject[] { npcMother.gameObject, npcFather.gameObject });
			EnableUserIteraction(false);
			
			Deactivate(new GameObject[] { npcCult1.gameObject, npcCult2.gameObject, npcCult3.gameObject, npcFatherCS.gameObject, npcMotherCS.gameObject });
			actionsPanel.SetActionsEnabled(false);
			
			// Task id 0 plays the intro, which later enables the start camera and cutscene1. Any
			// other id skips the intro, gives control back at once and starts the level music.
			if (XQContext.ActiveTask.TaskId == 0)
			{
				StartCoroutine(FadeInOutIntro());
			}
			else
			{
				intro1Canvas.SetActive(false);
				
				EnableUserIteraction(true);
				
				// Uses the same threshold as PlayLevelMusic: for task ids above 2 the mace is
				// mounted again and the second music track is chosen.
				if (XQContext.ActiveTask.TaskId > 2)
				{
					MountWeapon();
				}				
				PlayLevelMusic(false);
			}
		}
		
		/// <summary>
		/// Timeline: text1 starts fading in at 1 s (2.5 s fade) and text2 at 4 s. Both fade out at
		/// 11 s over 2 s. At 13.2 s pause is allowed again, the start camera is shown and cutscene1
		/// plays. Music starts at 13.8 s.
		/// </summary>
		private IEnumerator FadeInOutIntro()
		{
			// Blocks pausing while the text fades run; it is re-enabled only after both texts have
			// faded out.
			isPauseDisabled = true;
			
			ClearAlpha(intro1Text1);
			ClearAlpha(intro1Text2);
			
			yield return new WaitForSeconds(1.0f);			
			FadeIn(intro1Text1, 2.5f);
			
			yield return new WaitForSeconds(3.0f);			
			FadeIn(intro1Text2, 2.5f);
			
			yield return new WaitForSeconds(7);			
			FadeOut(intro1Text1, 2f);
			FadeOut(intro1Text2, 2f);
			
			yield return new WaitForSeconds(2.2f);
			isPauseDisabled = false;
			
			Activate(new GameObject[] { startCamera.gameObject });
			
			intro1Canvas.SetActive(false);
			
			PlayCutScene(cutscene1);
			
			yield return new WaitForSeconds(0.6f);			
			PlayLevelMusic(false);
		}
		
		/// <summary>
		/// The task-code checks before base.TaskCompleted see the task just finished. The checks
		/// after it read XQContext.ActiveTask again, which may then be a different task or null,
		/// hence the null test.
		/// </summary>
		protected override void TaskCompleted(bool isQuestActivator)
		{
			if (XQContext.ActiveTask.TaskCode == "PickupWeapon")
			{
				MountWeapon();
				PlayLevelMusic(true);
			}
			else if (XQContext.ActiveTask.TaskCode == "ReturnHome")
			{
				// Stores the task for the cutscene and returns early, so base.TaskCompleted is
				// skipped for this task code.
				XQContext.CutsceneDialogueTask = XQContext.ActiveTask;
				StartFinalCutscene();
				return;
			}
			
			base.TaskCompleted(isQuestActivator);
			
			if (XQContext.ActiveTask != null)
			{
				if (XQContext.ActiveTask.TaskCode == "TalkWithDad")
				{
					ShowGameHelp("HelpGame03Move", "HelpGame10Camera");
				}
				else if (XQContext.ActiveTask.TaskCode == "PickupWeapon")
				{
					ShowGameHelp("HelpGame01Bars");
				}
				else if (XQContext.ActiveTask.TaskCode == "FindWood")
				{
					ShowGameHelp("HelpGame03Action", "HelpGame02Map");
				}
			}
		}
		
		
		private void MountWeapon()
		{
			// A common Mace01 card is put in the hero's primary weapon slot. The same card is then
			// mounted on the "RHand" mount point of the hero controller.
			GameCardEquipment card = new GameCardEquipment(XQConsts.EquipCardTypes.Mace01, XQConsts.EquipRarities.A_Common, 0);
			
			hero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, card);
			
			heroController.Weapon1 = LevelHelper.MountWeapon(heroController.gameObject, heroController.GetMountPoints(), "RHand", card);
			heroController.InitEquipment();
			
			// The actions panel is enabled only here, after a weapon is mounted.
			actionsPanel.SetActionsEnabled(true);
		}
		
		private void CutSceneTriggerMusicStop_OnActivated(int id)
		{
			music.FadeOut(3f);
		}
		
		private void CutSceneTriggerMusic_OnActivated(int id)
		{
			SetCurrentMusic("cutscene_evil_emperor", true);
		}
		
		/// <summary>
		/// The trigger id is ignored; activating the final trigger ends the scene.
		/// </summary>
		private void CutSceneTriggerFinal_OnActivated(int id)
		{
			TutorialCompleted();
		}
		
		private void TutorialCompleted()
		{
			// Clears the task stored when "ReturnHome" completed, before leaving for the hero
			// creation scene.
			XQContext.CutsceneDialogueTask = null;
			
			NavigateTo("HeroCreationScene", false);
		}
		
		private void StartFinalCutscene()
		{
			// Hero.
			EnableUserIteraction(false, true, false);
			
			// Enemies.
			RemoveAllEnemies(true, true, false);
			
			SetCurrentMusic("game_general_ascension_quiet", false);
			
			// Start Cinematic.
			SceneFader fader = FaderHelper.GetSimpleFader(gameObject);
			fader.FadeInCompleted += new SceneFader.FadeCompletedDelegate(FinalFader_FadeInCompleted);
			fader.FadeIn(1.0f, 1.0f);
		}
		
		private void FinalFader_FadeInCompleted()
		{
			EnableUserIteraction(false);
			
			// Shows the cult and cutscene parents and hides the gameplay parents, then sets the
			// father's "IsBegging" animator flag before cutsceneFinal1 plays.
			Activate(new GameObject[] { npcCult1.gameObject, npcCult2.gameObject, npcCult3.gameObject, npcFatherCS.gameObject, npcMotherCS.gameObject });
			Deactivate(new GameObject[] { npcMother.gameObject, npcFather.gameObject });
			npcFatherCS.SetAnimatorBool("IsBegging", true);
			
			PlayCutScene(cutsceneFinal1);
		}
		
		private void PlayLevelMusic(bool forceSecond)
		{
			string track = "game_quiet_hay_and_grain";
			// Examples: with forceSecond false, task id 2 plays "game_quiet_hay_and_grain" and
			// task id 3 plays "game_outdoor_forest_1"; a null active task keeps the first track.
			if (forceSecond || (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 2))
			{
				track = "game_outdoor_forest_1";
			}
			
			SetCurrentMusic(track, false);
		}
	}
}
