/*
 * Runs the game scene's game-over, revive, reload and travel flow, places the hero and ally after
 * a scene load, and manages enemy regions, the ally, the mercenary board, teleports and save
 * checkpoints. After a death, ShowGameOverPanel pauses the game and shows the panel. Its button
 * handlers either revive in place by spending arcanes or leave the scene. Scene reloads go through
 * ReloadGameScene, which marks the status as Transition, exits and navigates back to the game
 * scene. After loading, RestoreSavedStatus activates task objects and then calls
 * SetCharactersPosition. That method reads one-shot state from XQContext (MovingFromLocationId,
 * SavedGameStatus, Teleport) and clears it, so each transition positions the characters once.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Controllers.Spells;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Language;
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

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public abstract partial class GameScene : BaseUIScene
	{
		/// <summary>
		/// Waits 1.5 seconds of Unity scaled time, then pauses the game, plays the sound and shows
		/// the panel; allowReviveHero is passed straight to the panel.
		/// </summary>
		private IEnumerator ShowGameOverPanel(string gameOverMessage, bool allowReviveHero)
		{
			yield return new WaitForSeconds(1.5f);

			SetGamePaused(true);
			PlaySfx("Game/GameOver");
			gameOverPanel.ShowGameOver(gameOverMessage, allowReviveHero);
		}

		/// <summary>
		/// Revives only when the slot holds at least the revive cost; with too few arcanes nothing
		/// happens and the panel stays open. For example, a cost of 50 with a balance of 120 leaves
		/// 70.
		/// </summary>
		private void GameOverPanel_ReviveHeroClicked()
		{
			try
			{
				int arcanesCost = XQContext.GetReviveArcanesCost();
				if (XQContext.Slot.PlayerArcanes >= arcanesCost)
				{
					XQContext.Slot.PlayerArcanes -= arcanesCost;
					// The slot is saved with its current save type right after the deduction and
					// before any revive step, so the spent arcanes are persisted even if a later
					// step throws.
					XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);

					heroController.Revive();
					if (allyController != null)
					{
						allyController.RecoverFromDeath();
					}
					RemoveSummons(hero.CharId, true);
					SetEnemiesPaused(false);

					// Interaction is restored and the status is set to Normal before the game is
					// unpaused.
					EnableUserIteraction(true);
					GameStatus = GameStatuses.Normal;
					SetGamePaused(false);

					gameOverPanel.UpdateCurrentGold(false, false);
					gameOverPanel.Hide();
					PlayCurrentMusic();
				}
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// A slot saved at act completion is sent to act selection after exiting; any other save
		/// type reloads the game scene from the slot.
		/// </summary>
		private void GameOverPanel_ReloadLastSaveClicked()
		{
			try
			{
				if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.ActCompleted)
				{
					ExitGame(false, false);
					NavigateTo("ActSelectionScene", false);
				}
				else
				{
					ReloadGameScene();
				}
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		private void GameOverPanel_RestartQuestClicked()
		{
			RestartPrimaryQuest();
		}

		private void RestartPrimaryQuest()
		{
			try
			{
				// The quest state is reset before the flag is set and the scene is reloaded, so
				// the reloaded scene sees both.
				XQContext.RestartPrimaryQuest();

				//now that we complete the quest and restart it
				//we need to play the prologue instead of the direct scene
				XQContext.RequestRestartQuestVideo = true;

				ReloadGameScene();
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		private void GameOverPanel_AbandonQuestClicked()
		{
			AbandonQuest(true);
		}

		private void GameOverPanel_ExitGameClicked()
		{
			ExitGame(true, true);
		}

		/// <summary>
		/// Chooses where the hero and ally stand after a load. A pending location transition wins
		/// first, then the slot's save type picks the source. If no hero position was found and a
		/// task is active, the task's placeholders are used. Any character without a chosen
		/// position stays where it spawned.
		/// </summary>
		protected void SetCharactersPosition()
		{
			bool shouldUseHeroVector = false,
				 shouldUseAllyVector = false;

			Vector3 heroVector = Vector3.zero,
					allyVector = Vector3.zero;
			Quaternion heroRotation = Quaternion.identity,
					   allyRotation = Quaternion.identity;

			if (!string.IsNullOrEmpty(XQContext.MovingFromLocationId))
			{
				string fromLocationId = XQContext.MovingFromLocationId;
				// Cleared before the lookup, so the transition is consumed even when no matching
				// location is found.
				XQContext.MovingFromLocationId = null;

				// Exit-only locations are skipped as arrival points, and the first matching
				// location is used.
				GameLocation gameLocation = locations.Where(x => x.LocationId == fromLocationId && !x.IsExitOnly)
														.FirstOrDefault();
				if (gameLocation != null)
				{
					if (gameLocation.HeroPlaceholder != null)
					{
						heroVector = gameLocation.HeroPlaceholder.transform.position;
						heroRotation = gameLocation.HeroPlaceholder.transform.rotation;
						shouldUseHeroVector = true;
					}
					else
					{
						LogHelper.LogDebug("WARNING! Location " + fromLocationId + " missing hero placeholder.");
					}
					if (gameLocation.AllyPlaceholder != null)
					{
						allyVector = gameLocation.AllyPlaceholder.transform.position;
						allyRotation = gameLocation.AllyPlaceholder.transform.rotation;
						shouldUseAllyVector = true;
					}
					else
					{
						LogHelper.LogDebug("WARNING! Location " + fromLocationId + " missing ally placeholder.");
					}
				}
				else
				{
					LogHelper.LogDebug("WARNING! Moving from location id: " + fromLocationId + " But cannot find the position for the characters.");
				}

			}
			else
			{
				if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.GameShop)
				{
					// GetComponentInChildren returns the first active merchant found under the
					// scene; if there is none, no position is set here and the task fallback below
					// may apply.
					NpcMerchantController npcMerchant = GetComponentInChildren<NpcMerchantController>();
					if (npcMerchant != null)
					{
						if (npcMerchant.HeroPlaceholder != null)
						{
							heroVector = npcMerchant.HeroPlaceholder.transform.position;
							heroRotation = npcMerchant.HeroPlaceholder.transform.rotation;
							shouldUseHeroVector = true;
						}
						else
						{
							LogHelper.LogDebug("WARNING! Shop missing hero placeholder.");
						}
						if (npcMerchant.AllyPlaceholder != null)
						{
							allyVector = npcMerchant.AllyPlaceholder.transform.position;
							allyRotation = npcMerchant.AllyPlaceholder.transform.rotation;
							shouldUseAllyVector = true;
						}
						else
						{
							LogHelper.LogDebug("WARNING! Shop missing ally placeholder.");
						}
					}
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.CustomPosition)
				{
					//this is used when we return back to the game from a spell like teleportation
					if (XQContext.Slot.SavedGameStatus != null)
					{
						heroVector = XQContext.Slot.SavedGameStatus.GetHeroPosition();
						// The saved position is lifted by 0.3 on y, and the ally is offset by -0.5
						// on x and z. For example, a saved position of (10,0,4) gives the hero
						// (10,0.3,4) and the ally (9.5,0.3,3.5). Both rotations stay at identity.
						heroVector.y = heroVector.y + 0.3f;
						allyVector = new Vector3(heroVector.x - 0.5f, heroVector.y, heroVector.z - 0.5f);
						shouldUseHeroVector = true;
						shouldUseAllyVector = true;
						// Cleared so the custom position is applied only once.
						XQContext.Slot.SavedGameStatus = null;
					}
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.GameHireAllies)
				{
					NpcAlliesController npcHireAllies = GetComponentInChildren<NpcAlliesController>();
					if (npcHireAllies != null)
					{
						if (npcHireAllies.HeroPlaceholder != null)
						{
							heroVector = npcHireAllies.HeroPlaceholder.transform.position;
							heroRotation = npcHireAllies.HeroPlaceholder.transform.rotation;
							shouldUseHeroVector = true;
						}
						else
						{
							LogHelper.LogDebug("WARNING! Hire Allies missing hero placeholder.");
						}
						if (npcHireAllies.AllyPlaceholder != null)
						{
							allyVector = npcHireAllies.AllyPlaceholder.transform.position;
							allyRotation = npcHireAllies.AllyPlaceholder.transform.rotation;
							shouldUseAllyVector = true;
						}
						else
						{
							LogHelper.LogDebug("WARNING! Hire Allies missing ally placeholder.");
						}
					}
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.SideQuestCompleted ||
						 XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.SideQuestAbandoned)
				{
					if (!string.IsNullOrEmpty(XQContext.Slot.ReturnFromSideQuestId))
					{
						// Only the side quest's first task supplies placeholders; a missing
						// placeholder falls through to the active-task fallback without a warning.
						QuestController sideQuest = questControllers.Where(x => x.QuestId == XQContext.Slot.ReturnFromSideQuestId).FirstOrDefault();
						if (sideQuest != null && sideQuest.Tasks != null && sideQuest.Tasks.Length > 0)
						{
							QuestTaskController sideQuestTask = sideQuest.Tasks[0];
							if (sideQuestTask.HeroPlaceholder != null)
							{
								heroVector = sideQuestTask.HeroPlaceholder.transform.position;
								heroRotation = sideQuestTask.HeroPlaceholder.transform.rotation;
								shouldUseHeroVector = true;
							}
							if (sideQuestTask.AllyPlaceholder != null)
							{
								allyVector = sideQuestTask.AllyPlaceholder.transform.position;
								allyRotation = sideQuestTask.AllyPlaceholder.transform.rotation;
								shouldUseAllyVector = true;
							}
						}
					}
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.ManualReturnToBase ||
						 XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.DeadReturnedToBase)
				{
					// Returns before the fallback and the assignment, so after a return to base
					// both characters keep their spawn positions.
					return;
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.TeleportToCustomPosition)
				{
					if (XQContext.Slot.Teleport != null)
					{
						// Uses the same 0.3 lift and -0.5 ally offset as the custom position case;
						// rotations stay at identity.
						heroVector = new Vector3(XQContext.Slot.Teleport.PosX, XQContext.Slot.Teleport.PosY, XQContext.Slot.Teleport.PosZ);
						heroVector.y = heroVector.y + 0.3f;
						allyVector = new Vector3(heroVector.x - 0.5f, heroVector.y, heroVector.z - 0.5f);
						shouldUseHeroVector = true;
						shouldUseAllyVector = true;
						// Cleared so the teleport target is consumed once.
						XQContext.Slot.Teleport = null;
					}
				}

				else if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.GameCheckpoint)
				{
					int saveCheckpointId = XQContext.Slot.SaveCheckpointId;
					if (saveCheckpoints != null)
					{
						// The first checkpoint with the saved id is used; a missing checkpoint
						// list or id sets nothing.
						SaveCheckpoint saveCheckpoint = saveCheckpoints.Where(x => x.CheckpointId == saveCheckpointId).FirstOrDefault();
						if (saveCheckpoint != null)
						{
							if (saveCheckpoint.HeroPlaceholder != null)
							{
								heroVector = saveCheckpoint.HeroPlaceholder.transform.position;
								heroRotation = saveCheckpoint.HeroPlaceholder.transform.rotation;
								shouldUseHeroVector = true;
							}
							if (saveCheckpoint.AllyPlaceholder != null)
							{
								allyVector = saveCheckpoint.AllyPlaceholder.transform.position;
								allyRotation = saveCheckpoint.AllyPlaceholder.transform.rotation;
								shouldUseAllyVector = true;
							}
							// Runs whenever the checkpoint is found, whether or not it has
							// placeholders.
							saveCheckpoint.DeactivateCheckpointImmediate();
						}
					}
				}

				// Entered only when no hero position was found. If the hero was placed by an
				// earlier branch but the ally was not, the ally gets no task fallback.
				if (!shouldUseHeroVector && activeTaskController != null)
				{
					if (activeTaskController.HeroPlaceholder != null)
					{
						heroVector = activeTaskController.HeroPlaceholder.transform.position;
						heroRotation = activeTaskController.HeroPlaceholder.transform.rotation;
						shouldUseHeroVector = true;
					}
					else if (activeTaskController.TaskId > 0 && !activeTaskController.IsAutoDialogue)
					{
						LogHelper.LogDebug("WARNING! Task controller " + activeTaskController.TaskId + " missing hero placeholder.");
					}
					if (activeTaskController.AllyPlaceholder != null)
					{
						allyVector = activeTaskController.AllyPlaceholder.transform.position;
						allyRotation = activeTaskController.AllyPlaceholder.transform.rotation;
						shouldUseAllyVector = true;
					}
					else if (activeTaskController.TaskId > 0 && !activeTaskController.IsAutoDialogue)
					{
						LogHelper.LogDebug("WARNING! Task controller " + activeTaskController.TaskId + " missing ally placeholder.");
					}
				}
			}

			//assign the positions
			if (shouldUseHeroVector)
			{
				heroController.transform.position = heroVector;
				heroController.transform.rotation = heroRotation;
			}
			// The ally's navigation agent is refreshed after its transform is moved directly.
			if (shouldUseAllyVector && allyController != null)
			{
				allyController.transform.position = allyVector;
				allyController.transform.rotation = allyRotation;
				allyController.RefreshAgent();
			}
		}

		/// <summary>
		/// Moves the characters to the respec NPC's placeholders directly. With no respec NPC in
		/// the scene, nothing moves and nothing is logged.
		/// </summary>
		private void SetRespecCharactersPosition()
		{
			//look for respec location placeholder
			NpcRespecController npcRespec = GetComponentInChildren<NpcRespecController>();
			if (npcRespec != null)
			{
				if (npcRespec.HeroPlaceholder != null)
				{
					heroController.transform.position = npcRespec.HeroPlaceholder.transform.position;
					heroController.transform.rotation = npcRespec.HeroPlaceholder.transform.rotation;
				}
				else
				{
					LogHelper.LogDebug("WARNING! Respec missing hero placeholder.");
				}
				if (allyController != null)
				{
					if (npcRespec.AllyPlaceholder != null)
					{
						allyController.transform.position = npcRespec.AllyPlaceholder.transform.position;
						allyController.transform.rotation = npcRespec.AllyPlaceholder.transform.rotation;
						allyController.RefreshAgent();
					}
					else
					{
						LogHelper.LogDebug("WARNING! Respec missing ally placeholder.");
					}
				}
			}
		}

		/// <summary>
		/// Re-reads equipment and spells into the hero controller, then refreshes the action bar.
		/// The scene's actions-disabled rule is applied after that refresh, so the refresh cannot
		/// leave the actions enabled.
		/// </summary>
		public void ReloadCurrentHero()
		{
			heroController.InitEquipment();
			heroController.InitSpells();
			actionsPanel.UpdateUI();

			if (IsActionsDisabledInScene)
			{
				actionsPanel.SetActionsEnabled(false);
			}
		}

		/// <summary>
		/// Task objects are activated before positioning, and a hero saved as dead is then run
		/// through HeroKilled so the death handling starts again.
		/// </summary>
		private void RestoreSavedStatus()
		{
			ActivateCurrentTaskObjects();
			SetCharactersPosition();

			if (hero.Status == XQConsts.CharStatuses.Dead)
			{
				HeroKilled();
			}
		}

		private void SetEnemiesPaused(bool isPaused)
		{
			// The default GetComponentsInChildren skips inactive objects, so inactive enemies keep
			// their pause state.
			EnemyController[] enemies = GetComponentsInChildren<EnemyController>();
			foreach (EnemyController enemy in enemies)
			{
				enemy.SetPaused(isPaused);
			}
		}

		/// <summary>
		/// Returns false when no active, non-ally enemy in Normal status exists. Returns true if
		/// any of them is pursuing or attacking. Otherwise it checks for characters on the enemy
		/// layer within 30 units of the hero. Any exception is logged and yields false.
		/// </summary>
		public bool AreEnemiesActiveInRange()
		{
			try
			{

				EnemyController[] enemies = GetComponentsInChildren<EnemyController>();
				EnemyController[] activeEnemies = enemies.Where(x => x.gameObject.activeInHierarchy &&
													   !x.IsAllyAny &&
													   x.Enemy.Status == XQConsts.CharStatuses.Normal).ToArray();
				if (activeEnemies.Length > 0)
				{
					int pursueEnemies = activeEnemies.Where(x => x.aiStatus == EnemyController.AIStatuses.Pursue || x.aiStatus == EnemyController.AIStatuses.Attack).Count();
					if (pursueEnemies > 0)
					{
						return true;
					}

					// This range query is not limited to the filtered list above, so any character
					// on the enemy mask counts.
					List<CharBaseController> charsInRange = AIUtils.GetCharactersInRange(heroController.transform, Vector3.zero, 30f, XQContext.Layers.EnemyMask, false);
					return (charsInRange.Count > 0);
				}
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error: " + exc);
			}

			return false;
		}

		/// <summary>
		/// The game stays paused while the mercenary window is open; the close handler below
		/// reverses the pause.
		/// </summary>
		private void GameMercenaryBoard_MercenaryBoardEntered(GameMercenaryBoard mercenaryBoard)
		{
			try
			{
				mercenaryBoard.SetTextVisible(false);
				mercenaryDlg.Show();
				SetGamePaused(true);
			}
			catch (Exception exc)
			{
				LogHelper.LogException(exc);
			}
		}

		private void MercenaryDlg_MercenaryBoardWindowClosed(GameMercenaryWindow dlg)
		{
			try
			{
				SetGamePaused(false);
				// Restores the text on the gameMercenaryBoard field rather than on the board
				// passed when it was entered.
				if (gameMercenaryBoard != null)
				{
					gameMercenaryBoard.SetTextVisible(true);
				}
			}
			catch (Exception exc)
			{
				LogHelper.LogException(exc);
			}
		}

		public void MercenaryQuestAccepted(Engine.Stats.MercenaryQuestInfo item)
		{
			try
			{
				// The quest is begun and the game unpaused before the reload.
				XQContext.BeginMercenaryQuest(item);
				SetGamePaused(false);
				ReloadGameScene();
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Teleports with an empty location id are ignored. Interaction stays disabled until the
		/// confirm dialog closes.
		/// </summary>
		protected void GameTeleport_TeleportEntered(GameTeleport teleport)
		{
			try
			{
				if (!string.IsNullOrEmpty(teleport.LocationId))
				{
					teleportConfirmDlg = CreateConfirmDialog(string.Empty, XRes.GetString("gameTravelConfirm") + " " + teleport.LocationName + " ?", ConfirmDialogSizes.Small);
					teleportConfirmDlg.ConfirmDialogClosed += TeleportConfirmDlg_ConfirmDialogClosed;
					teleportConfirmDlg.Show();
					teleport.SetTextVisible(false);
					EnableUserIteraction(false, true, true);
				}
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Interaction is re-enabled for both answers. Both branches act on the gameTeleport field,
		/// not on the teleport passed to the entry handler.
		/// </summary>
		private void TeleportConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
		{
			try
			{
				EnableUserIteraction(true);
				if (result)
				{
					XQContext.UseTeleport(gameTeleport);
					ReloadGameScene();
				}
				else if (gameTeleport != null)
				{
					gameTeleport.SetTextVisible(true);
				}
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Saves only while the checkpoint is active and deactivates it right after saving, so a
		/// repeated activation event does nothing.
		/// </summary>
		private void SaveCheckpoint_CheckpointActivated(SaveCheckpoint checkpoint)
		{
			try
			{
				if (checkpoint.IsCheckpointActive)
				{
					XQContext.SaveGameCheckpoint(SceneLocationId, checkpoint.CheckpointId);
					checkpoint.DeactivateCheckpoint();
					PlaySfx("Game/SaveCheckpoint");
					DisplayGameSavedNotification();
				}
			}
			catch (Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Coroutine form of ReloadGameScene, used when the reload must wait delay seconds of
		/// scaled time.
		/// </summary>
		protected IEnumerator ReloadGameSceneDelayed(float delay)
		{
			yield return new WaitForSeconds(delay);
			ReloadGameScene();
		}

		protected void ReloadGameScene()
		{
			// The status becomes Transition before exiting, so code that checks GameStatus sees
			// the scene as leaving.
			GameStatus = GameStatuses.Transition;
			ExitGame(false, false);
			NavigateToGameScene(false);
		}

		/// <summary>
		/// A null or empty regionCode spawns every code-driven spawner; a non-empty code limits it
		/// to matching spawners. Completed spawners are skipped, so repeated calls never spawn a
		/// region twice.
		/// </summary>
		protected void SpawnRegionsByCode(string regionCode = null, bool wakeEnemies = true)
		{
			EnemyRegionSpawner[] regionSpawners = gameObject.GetComponentsInChildren<EnemyRegionSpawner>();
			foreach (EnemyRegionSpawner spawner in regionSpawners)
			{
				if (spawner.IsSpawnedByCode && !spawner.IsSpawnCompleted)
				{
					if (string.IsNullOrEmpty(regionCode) || spawner.RegionCode == regionCode)
					{
						spawner.SpawnEnemies(wakeEnemies);
					}
				}
			}
		}

		/// <summary>
		/// Destroys the GameObject of each active spawner whose code matches; a null code matches
		/// only spawners whose code is null.
		/// </summary>
		protected void RemoveEnemiesByRegionCode(string regionCode)
		{
			EnemyRegionSpawner[] regionSpawners = gameObject.GetComponentsInChildren<EnemyRegionSpawner>();
			for (int i = regionSpawners.Length - 1; i >= 0; i--)
			{
				if (regionSpawners[i].RegionCode == regionCode)
				{
					Destroy(regionSpawners[i].gameObject);
				}
			}
		}

		/// <summary>
		/// onlySpawnedByCode overrides the other flags. Otherwise a spawner is destroyed when it
		/// passes both filters. The defaults destroy every active spawner, and (false, true, false)
		/// destroys only completed ones.
		/// </summary>
		public void RemoveAllEnemies(bool includeNotSpawned = true, bool includeSpawnedByCode = true, bool onlySpawnedByCode = false)
		{
			EnemyRegionSpawner[] regionSpawners = GetComponentsInChildren<EnemyRegionSpawner>(false);
			for (int i = regionSpawners.Length - 1; i >= 0; i--)
			{
				if (onlySpawnedByCode)
				{
					if (regionSpawners[i].IsSpawnedByCode)
					{
						Destroy(regionSpawners[i].gameObject);
					}
				}
				else
				{
					if (includeSpawnedByCode || !regionSpawners[i].IsSpawnedByCode)
					{
						if (includeNotSpawned || regionSpawners[i].IsSpawnCompleted)
						{
							Destroy(regionSpawners[i].gameObject);
						}
					}
				}
			}
		}

		/// <summary>
		/// Kills each playing enemy of completed spawners by removing exactly its current HP. A
		/// single try surrounds the loop, so one failure stops the remaining kills.
		/// </summary>
		public void KillAllEnemies(bool onlySpawnedByCode)
		{
			try
			{
				EnemyRegionSpawner[] regionSpawners = GetComponentsInChildren<EnemyRegionSpawner>(false);
				for (int i = regionSpawners.Length - 1; i >= 0; i--)
				{
					if(regionSpawners[i].IsSpawnCompleted)
					{
						if(!onlySpawnedByCode || regionSpawners[i].IsSpawnedByCode)
						{
							if(regionSpawners[i].Enemies != null)
							{
								foreach (EnemyController enemy in regionSpawners[i].Enemies)
								{
									if(enemy.IsPlaying)
									{
										enemy.RemoveHealthPoints(enemy.Char.HPCurrent, null, false);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error killing enemies: " + exc);
			}
		}

		/// <summary>
		/// With onlyFromGame the slot keeps its ally record and only the scene object and info
		/// panel are removed.
		/// </summary>
		protected void RemoveAlly(bool onlyFromGame = false)
		{
			try
			{
				if (allyController != null)
				{
					Destroy(allyController.gameObject);
					allyController = null;
				}

				if (!onlyFromGame)
				{
					XQContext.Slot.Ally = null;
				}
				allyInfoPanel.gameObject.SetActive(false);
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error removing ally: " + exc);
			}
		}

		/// <summary>
		/// Acts only when the context has an ally that is not playing. It destroys the old
		/// controller, resets the ally's status and creates a new ally from a placeholder next to
		/// the hero. The ally panel's visibility is then matched to the hero panel, and cutscenes
		/// are prepared again with the new ally.
		/// </summary>
		protected void ReviveAllyIfDead()
		{
			try
			{
				if (XQContext.Ally != null && !XQContext.Ally.IsPlaying)
				{
					if(allyController != null && allyController.gameObject != null)
					{
						Destroy(allyController.gameObject);
					}

					XQContext.ResetAllyStatus(true);
					GameObject placeholderPrefab = Resources.Load("GameScene/Placeholders/Ally") as GameObject;
					CharPlaceholder allyPlaceholder = GameObject.Instantiate(placeholderPrefab, transform).GetComponent<CharPlaceholder>();
					Vector3 pos = heroController.transform.position;
					// Same offset as the saved-position case: a hero at (3,1,7) places the ally at
					// (2.5,1,6.5) with the hero's local rotation.
					allyPlaceholder.gameObject.transform.position = new Vector3(pos.x - 0.5f, pos.y, pos.z - 0.5f);
					allyPlaceholder.gameObject.transform.localRotation = heroController.transform.localRotation;
					CreateAlly(allyPlaceholder);
					allyInfoPanel.gameObject.SetActive(heroInfoPanel.gameObject.activeInHierarchy);
					PrepareCutscenes();
				}
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error reviving ally: " + exc);
			}
		}

		public void StunTarget(CharBaseController target, float stunLength)
		{
			try
			{
				// Builds a one-off over-time stun effect lasting stunLength, with a stun particle
				// at the top of the head, and attaches a new effect controller to the target.
				GameCardSpellEffect effect = new GameCardSpellEffect();
				effect.EffectType = GameCardSpell.EffectTypes.Stun;
				effect.Length = GameCardSpell.SpellLengths.OverTime;
				effect.LengthTime = stunLength;
				effect.TargetEffects.Add(new GameCardSpellParticle("Stun", true, GameCardSpell.ParticlePositions.TopOfHead));
				SpellEffectController effectController = SpellEffectController.Generate(target.gameObject);
				effectController.Initialize(target, effect, null);
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error stunning target: " + exc);
			}
		}

		private void GameFocusOnObject_OnActivated(GameFocusOnObject focusObj)
		{
			try
			{
				// Objects that are missing or inactive in the hierarchy are ignored.
				if(focusObj.FocusObject != null && focusObj.FocusObject.activeInHierarchy)
				{
					StartPausableCoroutine(FocusOnObjectTimed(focusObj.FocusObject));
				}
			}
			catch (Exception exc)
			{
				LogHelper.LogDebug("Error: " + exc);
			}
		}

		protected IEnumerator FocusOnObjectTimed(GameObject obj)
		{
			// Focus is held for 4.5 seconds of scaled time before it is stopped; the pausable
			// coroutine lets a game pause hold the wait.
			FocusOnObject(obj);
			//allow the player to fully focus on the object
			yield return new WaitForSeconds(4.5f);
			StopFocusOnObject();
		}
	}
}
