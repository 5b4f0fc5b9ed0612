/*
 * Connects the scene's quest controllers and tasks to the saved progress in XQContext, then builds
 * the hero, allies, enemies, UI and minimap in a fixed order on Start. Task completion can start
 * from a task's TaskCompleted event, an enemy check in CheckKillTaskCompleted or an item count in
 * IncreaseTaskQuantity. It goes through QuestTask_TaskCompleted and an optional dialogue to
 * TaskCompleted. There it either begins a side quest and reloads the scene, or advances progress
 * and shows the next task or the quest completed panel. ActivateCurrentTaskObjects keeps one quest
 * and one task active, and the shared activeTaskController and activatorTaskController fields
 * carry state between these handlers.
 */
using Assets.Scripts.Items.Game;
using CinemaDirector;
using DMM;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Zenvodor.XQuestARPG1.Common.XQConsts;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public abstract partial class GameScene : BaseUIScene
	{
		/// <summary>
		/// Turns each AllyQuestCharacter placeholder under the group into a live ally at the level
		/// for this location. Only the controller of a baron_daughter ally is returned; if there
		/// are several, the last one wins.
		/// </summary>
		protected AllyController InitQuestAllies(GameObject alliesGroup, Transform alliesPosition,
							GameObject[] targetDestinations, bool destroyOnReachDestination = false)
		{
			// Stays null when the group has no baron_daughter holder, so callers must accept a
			// null result.
			AllyController allyButcher = null;

			// Set allies to follow hero
			SetActive(alliesGroup, true);

			// Move allies near to hero
			if (alliesPosition != null)
			{
				// Moving the group as a whole keeps each ally's offset from the others.
				alliesGroup.transform.position = alliesPosition.position;
			}

			int allyLevel = LevelHelper.GetAllyLevel(SceneLocationId);
			AllyQuestCharacter[] allyPlaceHolders = alliesGroup.GetComponentsInChildren<AllyQuestCharacter>();
			foreach (AllyQuestCharacter holder in allyPlaceHolders)
			{
				Ally ally = new Ally(holder.AllyType, allyLevel);
				Type controllerType = Engine.Stats.EnemyStatsHelper.GetAllyController(holder.AllyType);
				// The controller is generated on the holder's own object, which is why only the
				// holder component is destroyed below and not its game object.
				AllyController allyController = AllyController.Generate(holder.gameObject, ally, controllerType);
				if (targetDestinations != null)
				{
					allyController.SetTargetDestinations(targetDestinations, destroyOnReachDestination);
				}
				allyController.Activate(heroController);

				// Destroy placeholder since it is set in holder 
				Destroy(holder.Placeholder.gameObject);
				// Unity's Destroy takes effect at the end of the frame, so the reference is
				// cleared now to stop later code in this frame from using the placeholder.
				holder.Placeholder = null;

				// Destroy the holder
				Destroy(holder);

				// The cast assumes EnemyStatsHelper maps baron_daughter to
				// AllyBarondaughterController; any other mapping throws InvalidCastException here.
				if(ally.AllyType == XQConsts.AllyTypes.baron_daughter)
				{
					allyButcher = allyController;
					((AllyBarondaughterController)allyButcher).EnableWeapons();

					// Minimap Icon
					LevelHelper.CreateMinimapIcon(allyController.gameObject, "ally", true);

					// Init Ally Quest info panel
					CreateAllyQuestInfoPanel(ally);
				}
			}

			return allyButcher;
		}

		/// <summary>
		/// Replaces an NPC with an ally of the given type at the NPC's position and rotation, using
		/// the EvokedAlly prefab, then destroys the NPC object.
		/// </summary>
		public void ConvertNpcToAlly(NpcRescuableController npcController, AllyTypes allyType)
		{
			int allyLevel = LevelHelper.GetAllyLevel(SceneLocationId);

			// Find or create the allies container
			GameObject alliesContainer = UnityExtensions.FindByName(gameObject, "QUEST_ALLIES");
			// The container is created on first use and reused afterwards, so every converted ally
			// ends up under one QUEST_ALLIES object that RemoveQuestAllies can drop in one call.
			if (alliesContainer == null)
			{
				alliesContainer = new GameObject("QUEST_ALLIES");
				alliesContainer.transform.parent = gameObject.transform;
			}

			// Create the ally object at the npc position
			GameObject allyPrefab = Resources.Load<GameObject>("GameScene/Placeholders/EvokedAlly");
			GameObject allyObject = Instantiate<GameObject>(allyPrefab, alliesContainer.transform);
			allyObject.name = "Ally_" + allyType;
			allyObject.transform.SetPositionAndRotation(npcController.transform.position, npcController.transform.rotation);

			// Create the ally
			Ally ally = new Ally(allyType, allyLevel);
			Type controllerType = Engine.Stats.EnemyStatsHelper.GetAllyController(allyType);
			
			AllyController allyController = AllyController.Generate(allyObject, ally, controllerType);
			allyController.Activate(heroController);

			// Remove the npc
			Destroy(npcController.gameObject);
		}

		/// <summary>
		/// Destroying the container removes every ally placed in it by ConvertNpcToAlly; when none
		/// was ever created, this does nothing.
		/// </summary>
		protected void RemoveQuestAllies()
		{
			GameObject alliesContainer = UnityExtensions.FindByName(gameObject, "QUEST_ALLIES");
			if (alliesContainer != null)
			{
				Destroy(alliesContainer);
			}
		}

		/// <summary>
		/// Reuses a panel already in the hierarchy, including an inactive one, and only
		/// instantiates a new one when none is found, so repeated calls don't stack panels.
		/// </summary>
		protected void CreateAllyQuestInfoPanel(Ally ally)
		{
			allyQuestInfoPanel = GetComponentsInChildren<GameAllyQuestInfoPanel>(true).FirstOrDefault();
			if (allyQuestInfoPanel == null)
			{
				allyQuestInfoPanel = LevelPrefabs.CreateUIInstance<GameAllyQuestInfoPanel>("GameScene/UI", "GameAllyQuestInfoPanel",
					gameObject.transform, 10, "CanvasAllyInfo", true);
			}
			allyQuestInfoPanel.gameObject.SetActive(true);
			allyQuestInfoPanel.Initialize(ally);
		}

		/// <summary>
		/// Binds the current hero and ally controllers to every cutscene actor in the scene,
		/// including inactive ones, so it must run after those controllers exist.
		/// </summary>
		private void PrepareCutscenes()
		{
			AttachCharacterActor[] actors = gameObject.GetComponentsInChildren<AttachCharacterActor>(true);
			foreach (AttachCharacterActor actor in actors)
			{
				actor.AttachCharacters(heroController, allyController);
			}
		}

		/// <summary>
		/// Clears the static Instance and resets the time scale to normal, so a scene left while
		/// time was changed does not pass that change on to the next scene.
		/// </summary>
		private void OnDestroy()
		{
			Instance = null;
			Time.timeScale = 1f;
			XQHelper.CleanupMemory();
		}

		/// <summary>
		/// The order matters: quest controllers are set up first so questControllers is filled
		/// before later steps run, and InitCharactersSize follows hero, ally and enemy creation so
		/// the new characters are scaled too.
		/// </summary>
		public override void Start()
		{
			base.Start();

			InitQuestObjects();
			InitHero();
			InitAlly();
			InitEnemies();
			InitCharactersSize();
			InitFocusObjects();
			InitUI();
			CheckMercenaryQuestComplete();
			InitMercenaryBoard();
			RestoreSavedStatus();
			InitMiniMapIcons();

			if (XQContext.RequestShowProgressSaved)
			{
				DisplayGameSavedNotification();
			}

			PlayAutoGameMusic();

			// Level up help
			if (XQContext.Hero.AvailableStatsPoints > 0 || XQContext.Hero.AvailableSpellPoints > 0)
			{
				// Shows the level-up help only while the hero still has unspent stat or spell
				// points.
				CheckGameHelp(0.4f, new string[] { "HelpGame09LevelUp" });
			}

			if (XQContext.RequestRestartQuestVideo)
			{
				// The flag is cleared before the ad is requested, so one restart request shows at
				// most one video.
				XQContext.RequestRestartQuestVideo = false;
				if (XQContext.IsAdsEnabled)
				{
					AdShowNonRewarded("quest_restart_video", 0.3f);
				}
			}
		}

		/// <summary>
		/// The factor multiplies the current scale rather than setting it, so a second call would
		/// compound it, for example 1.2 twice gives 1.44. Heroes and allies are scaled through
		/// their Visual child, while NPCs are scaled as a whole. Inactive objects are not found and
		/// are skipped.
		/// </summary>
		private void InitCharactersSize()
		{
			if (ChractersScaleFactor != 1f)
			{
				HeroController[] heroes = GetComponentsInChildren<HeroController>();
				foreach (var h in heroes)
				{
					if(h.Visual != null)
					{
						h.Visual.transform.localScale *= ChractersScaleFactor;
					}
				}

				AllyController[] allies = GetComponentsInChildren<AllyController>();
				foreach (var a in allies)
				{
					if (a.Visual != null)
					{
						a.Visual.transform.localScale *= ChractersScaleFactor;
					}
				}

				NpcSimpleController[] npcs = GetComponentsInChildren<NpcSimpleController>();
				foreach (var n in npcs)
				{
					n.transform.localScale *= ChractersScaleFactor;
				}
			}
		}

		private void InitFocusObjects()
		{
			// Passing true also subscribes focus objects that are inactive now and become active
			// later.
			GameFocusOnObject[] focusObjects = GetComponentsInChildren<GameFocusOnObject>(true);
			if (focusObjects != null && focusObjects.Length > 0)
			{
				foreach (GameFocusOnObject fo in focusObjects)
				{
					fo.OnActivated += GameFocusOnObject_OnActivated;
				}
			}
		}

		/// <summary>
		/// A quest with no QuestInfo is logged and skipped, so its tasks never get TaskInfo or a
		/// completion handler. The active quest is left untouched here; ActivateCurrentTaskObjects
		/// handles it.
		/// </summary>
		private void InitQuestObjects()
		{
			questControllers = gameObject.GetComponentsInChildren<QuestController>();
			foreach (var questController in questControllers)
			{
				// Set quest
				questController.Initialize(QuestsHelper.GetQuestInfo(questController.QuestId));
				if (questController.QuestInfo == null)
				{
					LogHelper.LogDebug($"Quest info not found for controller with quest id: {questController.QuestId}");
					continue;
				}

				// Set quest tasks
				foreach (QuestTaskController task in questController.Tasks)
				{
					// FirstOrDefault gives a null TaskInfo when the quest data has no task with
					// this id; the task is still subscribed and the case is only logged.
					task.Initialize(questController.QuestId, questController.QuestInfo, questController.QuestInfo.Tasks.Where(x => x.Id == task.TaskId).FirstOrDefault());
					task.TaskCompleted += QuestTask_TaskCompleted;
					if (task.TaskInfo == null)
					{
						LogHelper.LogDebug($"Task info not found for controller with task id: {task.TaskId}");
					}
				}

				// Validate if active or completed
				if (!XQContext.IsActiveQuest(questController.QuestId))
				{
					// Set status and hide if completed
					if (XQContext.IsQuestCompleted(questController.QuestId))
					{
						questController.IsCompleted = true;
						questController.gameObject.SetActive(false);
					}
					else
					{
						questController.IsCompleted = false;
						
						// Enable activate quest if sidequest
						if (questController.QuestInfo.QuestType != QuestTypes.Primary)
						{
							questController.EnableQuestActivator();
						}
					}
				}
			}
		}

		/// <summary>
		/// Toggles every location whose id matches, not only the first; with no locations loaded,
		/// nothing happens.
		/// </summary>
		protected void SetLocationEnabled(string locationId, bool enabled)
		{
			if(locations != null)
			{
				foreach(GameLocation l in locations)
				{
					if(l.LocationId == locationId)
					{
						l.gameObject.SetActive(enabled);
					}
				}
			}
		}

		/// <summary>
		/// Only changes a quest from not completed to completed and hides it; a hidden quest is
		/// never shown again here.
		/// </summary>
		private void UpdateCompletedQuests()
		{
			if (questControllers != null)
			{
				foreach (var questController in questControllers)
				{
					if (!XQContext.IsActiveQuest(questController.QuestId) && !questController.IsCompleted)
					{
						// Set status and hide if completed
						if (XQContext.IsQuestCompleted(questController.QuestId))
						{
							questController.IsCompleted = true;
							questController.gameObject.SetActive(false);
						}
					}
				}
			}

			InitMercenaryBoard();
		}

		/// <summary>
		/// Records the activator task so TaskCompleted can later read its QuestInfo and TaskInfo.
		/// When the task has a dialogue camera, completion is deferred until the dialogue finishes;
		/// otherwise it runs at once.
		/// </summary>
		protected virtual void QuestTask_TaskCompleted(QuestTaskController taskController, QuestTaskCompletionTypes completeType,
													bool isQuestActivator = false)
		{
			if (isQuestActivator)
			{
				activatorTaskController = taskController;
			}

			// Task Completed is handled differently for the activator task
			if (taskController != null)
			{ 
				taskController.IsCompleted = true;
			}

			if (taskController != null && taskController.DialogueCamera != null)
			{
				// For example, a BossKilled completion closes the dialogue, while ObjectActivated
				// keeps it open.
				bool closeDialog = (completeType != QuestTaskCompletionTypes.ObjectActivated); // Do not close Dialog for activators!
				StartCharsDialogue(taskController, TaskCompletedDialogue_DialogueCompleted, isQuestActivator, closeDialog);
			}
			else
			{
				TaskCompleted(isQuestActivator);
			}
		}

		private void TaskCompletedDialogue_DialogueCompleted(QuestInfo quest, QuestTaskInfo task, 
													bool isQuestActivator, bool isAccepted)
		{
			// A normal task always completes after its dialogue, but an activator begins its side
			// quest only if the player accepted.
			if(!isQuestActivator || isAccepted)
			{
				TaskCompleted(isQuestActivator);
			}
			// The activator is cleared even when the offer was declined, so a later activation
			// starts from a clean state.
			activatorTaskController = null;
		}

		/// <summary>
		/// Completes the active task on a boss or miniboss kill, or when no enemies are left. A
		/// BossEnemyType of 0 accepts any boss; otherwise the type must match, for example a
		/// required type of 5 ignores a miniboss of type 3.
		/// </summary>
		protected void CheckKillTaskCompleted(EnemyController enemyController)
		{
			// Kill boss or area cleared task completed?
			if (activeTaskController != null && !activeTaskController.IsCompleted)
			{
				// CompleteOnBossKilled takes priority: a task with both flags never completes on
				// area clear.
				if (activeTaskController.CompleteOnBossKilled)
				{
					if (enemyController.Enemy.EnemyGrade == EnemiesGrades.boss ||
						enemyController.Enemy.EnemyGrade == EnemiesGrades.miniboss)
					{
						if (activeTaskController.BossEnemyType == 0 ||
							enemyController.Enemy.EnemyType == activeTaskController.BossEnemyType)
						{
							// Task completed
							QuestTask_TaskCompleted(activeTaskController, QuestTaskCompletionTypes.BossKilled, false);
						}
					}
				}
				else if (activeTaskController.CompleteOnAreaClear)
				{
					bool enemiesAlive = HasEnemiesAlive();
					if (!enemiesAlive)
					{
						// Task completed
						QuestTask_TaskCompleted(activeTaskController, QuestTaskCompletionTypes.AreaCleared, false);
					}
				}
			}

			// Non repeatable location cleared?
			if(IsNonRepeatableLocation)
			{
				// Checked separately from the task, so a non-repeatable location can be marked
				// completed even when no task is active.
				bool enemiesAlive = HasEnemiesAlive();
				if (!enemiesAlive)
				{
					XQContext.SetLocationCompleted(SceneLocationId);
				}
			}


		}

		protected bool HasEnemiesAlive()
		{
			return HasEnemiesAlive(gameObject);
		}

		/// <summary>
		/// An enemy counts as alive when it is active in the hierarchy, not an ally and in Normal
		/// status. Any spawner that has not finished spawning also counts, so an empty field with
		/// spawns still pending is not treated as cleared. An empty container returns false.
		/// </summary>
		protected bool HasEnemiesAlive(GameObject container)
		{
			bool enemiesAlive = false;
			EnemyController[] enemies = container.GetComponentsInChildren<EnemyController>();
			foreach (EnemyController e in enemies)
			{
				if (e.gameObject.activeInHierarchy && !e.IsAllyAny && e.Enemy.Status == CharStatuses.Normal)
				{
					enemiesAlive = true;
					break;
				}
			}

			// Also check spawned enemies that have no active enemies alive but still waiting to spawn more
			EnemyRegionSpawner[] enemySpawners = container.GetComponentsInChildren<EnemyRegionSpawner>();
			foreach (EnemyRegionSpawner es in enemySpawners)
			{
				if (!es.IsSpawnCompleted)
				{
					enemiesAlive = true;
					break;
				}
			}
			

			return enemiesAlive;
		}

		/// <summary>
		/// The activator path depends on activatorTaskController having been set by
		/// QuestTask_TaskCompleted, and it reloads the scene to start the side quest.
		/// </summary>
		protected virtual void TaskCompleted(bool isQuestActivator = false)
		{
			if(isQuestActivator)
			{
				// Begin quest
				XQContext.BeginSideQuest(activatorTaskController.QuestInfo, activatorTaskController.TaskInfo);

				ReloadGameScene();
			}
			else
			{
				// Set completed
				TaskCompletedResult taskCompletedResult = XQContext.ActiveTaskCompleted();				
				// A finished act only shows the panel; the save notice and the next task are
				// skipped. In the other branch, DestroyPickablesDelayed must run before
				// ActivateCurrentTaskObjects, because it reads activeTaskController, which that
				// call replaces with the next task.
				if (taskCompletedResult.IsActCompleted)
				{
					HandleQuestCompleted(taskCompletedResult);
				}
				else
				{
					// Play completed sfx
					if (taskCompletedResult.IsSideQuestCompleted || taskCompletedResult.IsPrimaryQuestCompleted)
					{
						HandleQuestCompleted(taskCompletedResult);
					}
					else
					{
						PlaySfx("Game/NewQuestTask");
					}

					// Save game
					DisplayGameSavedNotification();

					// Delete pickable if needed
					DestroyPickablesDelayed();

					// Show next task
					ActivateCurrentTaskObjects();

					// Check if there is a mercenary doing a quest and need to return to Gladrest
					CheckMercenaryAutoReturnToBase();
				}
			}
			// Cleared on both paths so an old activator cannot leak into the next completion.
			activatorTaskController = null;
		}

		/// <summary>
		/// UpdateCompletedQuests runs at once, while the panel coroutine waits 0.1 seconds, so
		/// finished quests are already hidden when the panel appears.
		/// </summary>
		private void HandleQuestCompleted(TaskCompletedResult result)
		{
			// Show quest completed panel
			StartCoroutine(ShowQuestCompletedPanel(result));

			// If act/primary/side completed
			// Update completed quest
			UpdateCompletedQuests();
		}

		/// <summary>
		/// The wait sits outside the try because C# does not allow yield return inside a try block
		/// that has a catch. A completed game skips the panel and goes straight to the close
		/// handler.
		/// </summary>
		private IEnumerator ShowQuestCompletedPanel(TaskCompletedResult result)
		{
			yield return new WaitForSeconds(0.1f);

			try
			{
				SetGamePaused(true);

				if (result.IsGameCompleted)
				{
					QuestCompletedPanel_WindowClosed(result);
				}
				else
				{
					PlaySfx("Game/QuestCompleted");
					questCompletedPanel.ShowQuestCompleted(result);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex);
			}
		}

		/// <summary>
		/// A finished act stores the result in XQContext and switches to ActCompleteScene.
		/// Otherwise the game resumes and the reward offers are set up again; a null result is
		/// accepted and takes this branch.
		/// </summary>
		private void QuestCompletedPanel_WindowClosed(TaskCompletedResult result)
		{
			if (result != null && result.IsActCompleted)
			{
				XQContext.ActCompletedResult = result;
				NavigateTo("ActCompleteScene", false);
			}
			else
			{
				SetGamePaused(false);
				InitRewardVideo();
				InitRewardFacebook();

				// Level up warning?
				if (!PrimaryQuestCompleted(result != null && result.HasIncreasedHeroLevel) && result != null && result.HasIncreasedHeroLevel)
				{
					// PrimaryQuestCompleted is always called, with false when there was no level
					// gain, so an override runs its side effects either way. The base returns
					// false, so the level-up prompt shows whenever the hero gained a level, unless
					// an override returns true.
					HandleLevelUp();
				}
			}
		}

		/// <summary>
		/// Hook for derived scenes; returning true stops the level-up handling that follows.
		/// </summary>
		protected virtual bool PrimaryQuestCompleted(bool isLevelUp)
		{
			return false;
		}

		/// <summary>
		/// Only acts when the finished task completes on a pickable. A manually controlled root
		/// object is removed with true, and any child not yet removed is removed with false.
		/// </summary>
		private void DestroyPickablesDelayed()
		{
			if (activeTaskController != null && activeTaskController.CompleteOnPickablePicked != null)
			{
				// Move out from quest so it is not removed
				activeTaskController.CompleteOnPickablePicked.transform.parent = gameObject.transform;

				// Remove any pickables still in this container
				PickableObject po = activeTaskController.CompleteOnPickablePicked.GetComponent<PickableObject>();
				if(po != null && po.IsManuallyControlled)
				{
					po.RemoveFromGame(true);
				}

				PickableObject[] po2 = activeTaskController.CompleteOnPickablePicked.GetComponentsInChildren<PickableObject>();
				if(po2 != null && po2.Length > 0)
				{
					foreach(PickableObject p in po2)
					{
						if(!p.IsRemoved)
						{
							p.RemoveFromGame(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Both fields are reset first, so they stay null whenever a quest or task lookup fails.
		/// Every other quest and task is deactivated before the matching one is activated, which
		/// keeps only one of each active.
		/// </summary>
		protected void ActivateCurrentTaskObjects()
		{
			activeQuestController = null;
			activeTaskController = null;

			// Find active quest
			if (XQContext.ActiveQuest != null)
			{
				string questId = XQContext.ActiveQuest.QuestId;

				// Find active quest task
				if (XQContext.ActiveTask != null)
				{
					// Show active task panel
					activeTaskPanel.gameObject.SetActive(true);
					activeTaskPanel.LoadActiveTask();

					int taskId = XQContext.ActiveTask.TaskId;

					// Deactivate any quest since only one should be active
					var questsToDeactivate = questControllers.Where(x => x.QuestId != questId).ToList();
					foreach (QuestController qc in questsToDeactivate)
					{
						qc.DeactivateQuestIfActive();
					}

					// Activate active quest and task
					var quest = questControllers.Where(x => x.QuestId == questId).FirstOrDefault();
					if (quest != null)
					{
						quest.ActivateQuest();
						activeQuestController = quest;

						// Deactivate any other task since only one should be active
						var tasksToDeactivate = quest.Tasks.Where(x => x.TaskId != taskId).ToList();
						foreach (QuestTaskController qt in tasksToDeactivate)
						{
							qt.DeactivateTaskIfActive();
						}

						var task = quest.Tasks.Where(x => x.TaskId == taskId).FirstOrDefault();
						if (task != null)
						{
							task.ActivateTask();
							activeTaskController = task;
						}
						else
						{
							LogHelper.LogDebug($"Task controller not found for quest id: {questId} task id: {taskId}");
						}
					}
					else
					{
						LogHelper.LogDebug($"Quest controller not found for quest id: {questId}");
					}
				}
				else
				{
					LogHelper.LogDebug("WARNING: No active task in XQContext.");
				}
			}
			else
			{
				LogHelper.LogDebug("WARNING: No active quest in XQContext.");
			}
		}

		/// <summary>
		/// Raises the counter in XQContext and refreshes the panel count, then completes the task
		/// as soon as XQContext reports its quantity is reached.
		/// </summary>
		private void IncreaseTaskQuantity(int itemCounterId)
		{
			XQContext.IncreaseTaskQuantity(itemCounterId);
			activeTaskPanel.UpdateCount(false);
			if (XQContext.IsTaskCompleted())
			{
				TaskCompleted(false);
			}
		}

		/// <summary>
		/// Any open dialog or panel absorbs the back press without marking the key consumed.
		/// Otherwise the pause menu opens, except at game over.
		/// </summary>
		public override void ButtonBackClicked()
		{
			// Prevent Back key from closing UI
			if (gameOverPanel != null && gameOverPanel.IsOpen)
			{
				return;
			}

			if (questCompletedPanel != null && questCompletedPanel.IsOpen)
			{
				return;
			}

			if (locationConfirmDlg != null && locationConfirmDlg.IsOpen)
			{
				return;
			}

			if (teleportConfirmDlg != null && teleportConfirmDlg.IsOpen)
			{
				return;
			}

			if (videoRewardConfirmDlg != null && videoRewardConfirmDlg.IsOpen)
			{
				return;
			}

			if (facebookRewardConfirmDlg != null && facebookRewardConfirmDlg.IsOpen)
			{
				return;
			}

			if (inventoryDlg != null && inventoryDlg.IsOpen)
			{
				return;
			}

			if (mercenaryDlg != null && mercenaryDlg.IsOpen)
			{
				return;
			}

			if (pauseDlg != null && pauseDlg.IsOpen)
			{
				return;
			}

			if (settingsDlg != null && settingsDlg.IsOpen)
			{
				return;
			}

			if (confirmExitDlg != null && confirmExitDlg.IsOpen)
			{
				return;
			}

			if (confirmAbandonDlg != null && confirmAbandonDlg.IsOpen)
			{
				return;
			}

			if (currentDialogue != null && currentDialogue.IsConfirmDialogOpen())
			{
				return;
			}

			if(respecDlg != null && respecDlg.IsOpen)
			{
				return;
			}

			if(merchantDlg != null && merchantDlg.IsOpen)
			{
				return;
			}

			// Open settings window
			if (GameStatus != GameStatuses.GameOver)
			{
				ActionsPanel_PauseClicked();
			}

			// Reached only when no dialog is open, and the key is marked consumed even at game
			// over, where no pause menu opens.
			XQContext.IsEscKeyConsumed = true;
		}

		/// <summary>
		/// With HeroLightEnabled, either the real-time hero light or the static global light is on,
		/// never both. Fog needs both the setting and the scene's own fog. A scene zoom above 0
		/// overrides the camera distance setting. An exception is logged and skips the remaining
		/// steps.
		/// </summary>
		private void InitQualitySettings()
		{
			try
			{
				// Hero Lights
				bool useRealtimeLights = XQContext.IsRealTimeLightsEnabled();
				heroController.InitHeroLight(HeroLightEnabled && useRealtimeLights, HeroLightRange, HeroLightIntensity, HeroLightY);
				staticGlobalLight.gameObject.SetActive(HeroLightEnabled && !useRealtimeLights);

				// FOG
				bool useFog = XQContext.IsFogEnabled();
				if (!useFog)
				{
					RenderSettings.fog = false;
				}
				else
				{
					RenderSettings.fog = sceneHasFog;
				}

				// Camera Distance
				if (CameraZoomDistance != 0f)
				{
					camera.distance = CameraZoomDistance;
				}
				else if (XQContext.Settings.CameraDistance == CameraDistanceSettings.Near)
				{
					camera.distance = 8.5f;
				}
				else if (XQContext.Settings.CameraDistance == CameraDistanceSettings.Far)
				{
					camera.distance = 11.5f;
				}
				else
				{
					camera.distance = 9.3f;
				}

				// Camera farClipPlane
				Camera childCam = camera.GetComponentInChildren<Camera>(true);
				if (childCam != null)
				{
					if (XQContext.Settings.QualityLevel == XQConsts.QualitySettings.Low)
					{
						childCam.farClipPlane = 70f;
					}
					else if (XQContext.Settings.QualityLevel == XQConsts.QualitySettings.Medium)
					{
						childCam.farClipPlane = 90f;
					}
					else
					{
						childCam.farClipPlane = 105f;
					}
					// The scene cap applies only when positive, for example a High quality clip of
					// 105 with a cap of 80 becomes 80.
					if(MaxCameraFarClipDistance > 0f && childCam.farClipPlane > MaxCameraFarClipDistance)
					{
						childCam.farClipPlane = MaxCameraFarClipDistance;
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogDebug($"Error init quality: {ex}");
			}
		}

		protected void PauseFog()
		{
			RenderSettings.fog = false;
		}
		/// <summary>
		/// Uses the same rule as InitQualitySettings, so resuming never turns fog on in a scene
		/// without fog.
		/// </summary>
		protected void ResumeFog()
		{
			// FOG
			bool useFog = XQContext.IsFogEnabled();
			if (!useFog)
			{
				RenderSettings.fog = false;
			}
			else
			{
				RenderSettings.fog = sceneHasFog;
			}
		}

		/// <summary>
		/// Clears the DMMap layer bit from every camera under the scene, for example layer 8 gives
		/// mask AND NOT 256. The minimap is raised to a height of 20, focused on the hero and
		/// turned to look straight down, with its yaw taken from the main camera. On any error it
		/// is logged and the minimap is hidden.
		/// </summary>
		private void InitMiniMap()
		{
			try
			{
				Camera[] cameras = gameObject.GetComponentsInChildren<Camera>(true);
				foreach (var c in cameras)
				{
					c.cullingMask = c.cullingMask & ~(1 << XQContext.Layers.DMMap);
				}

				minimap = gameObject.GetComponentInChildren<DMMap>();
				if (minimap != null)
				{
					// Set Height of minimap position
					Vector3 pos = minimap.transform.position;
					pos.y = 20f;
					minimap.transform.position = pos;

					minimap.Initialize();
					minimap.gameObject.SetActive(true);
					minimap.DMMapCamera.gameObject.SetActive(true);

					foreach (DMMapConfig mc in minimap.configs)
					{
						mc.objectToFocusOn = heroController.gameObject.transform;
					}

					minimap.DMMapCamera.transform.rotation = Quaternion.Euler(90f, camera.originRotation.x, 0f);
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
				if (minimap != null)
				{
					minimap.gameObject.SetActive(false);
				}
			}
		}
	}
}
