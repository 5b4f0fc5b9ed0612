/*
 * Extends the game scene with mercenary-quest setup, reward dialogs, thin music and sound
 * wrappers, and an automated play mode. During a mercenary quest, InitMercenaryQuest cuts the
 * scene down to the quest's location and mercenary containers, configures the enemy camps, and
 * builds a QuestController with task children at runtime. CheckMercenaryAutoReturnToBase and the
 * return panel's timer handler then send the hero back to the act's base location. Each reward
 * goes click, then confirm dialog, then grant, adding gold and arcanes to the save slot.
 * StartAutoMode swaps the hero controller for an automated one, and the Auto* helpers run timers
 * built from frame time to drink potions, equip, buy and revive.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public abstract partial class GameScene : BaseUIScene
    {
        /// <summary>
        /// Locks user interaction and makes the soft-tracking camera follow obj; if obj carries an
        /// active EnemyController, that enemy also taunts. Any failure (a null obj makes
        /// obj.transform throw, for example) is logged and falls back to StopFocusOnObject, so
        /// input and camera return to the hero instead of staying locked.
        /// </summary>
        public virtual void FocusOnObject(GameObject obj)
        {
            try
            {
                this.EnableUserIteraction(false, true, false);
                this.camera.softTracking = true;
                this.camera.softTrackingSpeed = 0.200F;
                this.camera.softTrackingRadius = 0.250f;
                // The camera keeps this target until StopFocusOnObject puts the hero's transform
                // back.
                this.camera.target = obj.transform;

                EnemyController enemy = obj.GetComponent<EnemyController>();
                // The activeInHierarchy check keeps a disabled enemy from being asked to taunt.
                if (enemy != null && enemy.gameObject.activeInHierarchy)
                {
                    enemy.Taunt(0.7f);
                } 

            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
                this.StopFocusOnObject();
            }
        }

        /// <summary>
        /// Undoes FocusOnObject: input back on, soft tracking off, camera retargeted to the hero.
        /// If heroController is null the retarget throws after soft tracking is already off, and
        /// the camera keeps its previous target.
        /// </summary>
        public virtual void StopFocusOnObject()
        {
            try
            {
                this.EnableUserIteraction(true);
                this.camera.softTracking = false;
                this.camera.target = this.heroController.transform;              
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Shows the mercenary board only when at least one mercenary quest is enabled; a null or
        /// empty list hides it. A scene without a board is left alone.
        /// </summary>
        private void InitMercenaryBoard()
        {
            try
            {
                if (this.gameMercenaryBoard != null)
                {
                    var quests = QuestsHelper.GetEnabledMercenaryQuests();
                    this.gameMercenaryBoard.SetActive(quests != null && quests.Count > 0);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Completes the active task only when it is a mercenary quest's end task. A null
        /// ActiveTask makes the condition false, so nothing happens.
        /// </summary>
        void CheckMercenaryQuestComplete()
        {
            try
            {
                if (XQContext.IsPlayingMercenaryQuest() && XQContext.ActiveTask != null && XQContext.ActiveTask.Info.IsEndTask)
                {
                    this.TaskCompleted(false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Outside a mercenary quest, every active MercenaryItemsObject is destroyed. During the
        /// end task the same happens and setup stops. Otherwise it keeps only the quest's location
        /// and mercenary camps, turns off story objects, sets up task 1 content (scattered
        /// pickables or a boss camp) when TaskId is 1, and builds the quest controller tree. Every
        /// exception, including the ones thrown here for a missing quest, item type or container,
        /// is only logged, so the scene can be left partly configured.
        /// </summary>
        private void InitMercenaryQuest()
        {
            try
            {
                if (XQContext.IsPlayingMercenaryQuest())
                {
                    // Hide objects for end task
                    if (XQContext.ActiveTask != null && XQContext.ActiveTask.Info.IsEndTask)
                    {
                        // Destroy takes effect at the end of the frame, so these objects can still
                        // be found by other lookups in the same frame.
                        this.DisableObjectsOfType<MercenaryItemsObject>(true);                        
                        return;
                    }

                    var quest = QuestsHelper.GetMercenaryQuestById(XQContext.ActiveQuest.QuestId);
                    // The thrown exception is caught below and only logged, so the rest of the
                    // setup is skipped.
                    if (quest == null) throw new Exception("Mercenary quest not found with ID:" + XQContext.ActiveQuest.QuestId);
                    
                    // Inactive children are included so that a container switched off in the scene
                    // is still found and then activated.
                    var itemsContainer = this.GetComponentInChildren<MercenaryItemsObject>(true);
                    if (itemsContainer != null)
                    {
                        itemsContainer.gameObject.SetActive(true);
                    } else
                    {                        
                        throw new Exception("Scene is missing MercenaryItemsObject!!!");
                    }

                    // Prepare enemies
                    var allEnemySpawners = this.GetComponentsInChildren<EnemyRegionSpawner>(false);
                    // Only spawners that are already active are collected. EnemyMercsContainer
                    // instances, matched by type, stay on; every other spawner is switched off so
                    // only mercenary camps spawn.
                    foreach(var enemyRegion in allEnemySpawners)
                    {
                        if (enemyRegion is EnemyMercsContainer)
                        {
                            continue;
                        }
                        else
                        {
                            enemyRegion.gameObject.SetActive(false);
                        }
                    }

                    GameLocation gameLocation = null;
                    // Inactive locations are included so that the quest's location can be switched
                    // on. Every other location is switched off. The matching one is subscribed and
                    // added to this.locations only when it was inactive, so a location that is
                    // already active is not subscribed twice. If several share the id,
                    // gameLocation ends up as the last one.
                    var allLocations = this.GetComponentsInChildren<GameLocation>(true);
                    if (allLocations != null && allLocations.Length > 0)
                    {
                        foreach(var floc in allLocations)
                        {
                            if (floc.LocationId != quest.EnabledLocationId)
                            {
                                floc.gameObject.SetActive(false);
                            }
                            else
                            {
                                if (!floc.gameObject.activeInHierarchy)
                                {
                                    floc.gameObject.SetActive(true);
                                    floc.OnActivated += Location_OnActivated;
                                    this.locations.Add(floc);
                                }
                                gameLocation = floc;
                            }
                        }
                    }

                    // Remove all other agents/objects
                    this.DisableObjectsOfType<QuestController>();
                    // Story quest controllers, focus points, checkpoints and NPCs are deactivated.
                    // Clearing saveCheckpoints drops the scene's reference to the now-disabled
                    // checkpoints.
                    this.DisableObjectsOfType<GameFocusOnObject>();
                    this.DisableObjectsOfType<SaveCheckpoint>();
                    this.DisableObjectsOfType<NpcSimpleController>();
                    this.saveCheckpoints = null;


                    // Set current task
                    if (XQContext.ActiveTask.TaskId == 1)
                    {
                        // Instantiate item on click
                        if (quest.QuestType == XQConsts.QuestMercenaryTypes.CollectItems)
                        {
                            // A collect-items quest needs a pickable item type; None throws, gets
                            // logged, and no pickables or enemy camps are configured.
                            if (XQContext.ActiveTask.Info.ValueItemType == XQConsts.ItemCardTypes.None)
                            {
                                throw new Exception("Mercenary quest missing pickable type.");
                            }
                            else
                            {                                
                                // One copy of this prefab is spawned in each
                                // PickableMercsContainer.
                                GameObject prefabPickables = LevelPrefabs.GetPickablePrefab(XQContext.ActiveTask.Info.ValueItemType);

                                var pickableContainers = this.GetComponentsInChildren<PickableMercsContainer>();
                                foreach(var container in pickableContainers)
                                {
                                    var sphColl = container.GetComponent<SphereCollider>();
                                    var loot = GameObject.Instantiate(prefabPickables, container.transform);
                                    Vector3 pos = Vector3.zero;
                                    // The point is drawn in a circle around the container's local
                                    // origin. The radius is the container's SphereCollider radius,
                                    // or 1 when it has none; a collider radius of 3 puts the item
                                    // within 3 local units. The point is used as localPosition, so
                                    // it is relative to the container and scaled by its transform.
                                    XQHelper.RandomPointInCircle(Vector3.zero, sphColl == null ? 1 : sphColl.radius, out pos);
                                    loot.transform.localPosition = pos;
                                }                                
                            }                            
                        } else if (quest.QuestType == XQConsts.QuestMercenaryTypes.DefeatBoss)
                        {
                            // Boss quests have nothing to pick up, so their pickable containers
                            // are switched off.
                            this.DisableObjectsOfType<PickableMercsContainer>();
                        }

                        var enemiesContainer = this.GetComponentsInChildren<EnemyMercsContainer>();
                        foreach(var enemyContainer in enemiesContainer)
                        {
                            // Defaults for an ordinary camp: primary race, no leader or mini-boss,
                            // 2 to 6 enemies, wandering, and boss or leader focus ignored.
                            var enemyRace = quest.EnemyPrimary;
                            var enemyLeader = XQConsts.EnemiesTypes.none;
                            var enemyMiniBoss = XQConsts.EnemiesTypes.none;
                            var minCount = 2;
                            var maxCount = 6;
                            bool ignoreFocus = true;
                            EnemyRegionSpawner.EnemyBehaviors eBehavior = EnemyRegionSpawner.EnemyBehaviors.Wander;

                            // The camp whose BossRegionCode equals the quest's holds the boss: a
                            // mini-boss of the quest's boss type, a secondary-race escort of 3 to
                            // 4, standing by, with camera focus allowed.
                            if (quest.QuestType == XQConsts.QuestMercenaryTypes.DefeatBoss && enemyContainer.BossRegionCode == quest.BossRegionCode)
                            {
                                enemyMiniBoss = quest.BossType;
                                enemyRace = quest.EnemySecondary; // The secondary type is like the leader
                                minCount = 3;
                                maxCount = 4;
                                ignoreFocus = false;
                                eBehavior = EnemyRegionSpawner.EnemyBehaviors.StandBy;
                            }
                            else
                            {
                                // Boss camp enemies
                                if (XQGameContext.RndPct(30))
                                {
                                    // When the RndPct(30) roll passes, this camp uses the
                                    // secondary race instead of the primary.
                                    enemyRace = quest.EnemySecondary;                                    
                                }

                                // A camp with any non-empty BossRegionCode that is not the quest's
                                // boss camp, or one that passes the RndPct(15) roll, gets the
                                // quest's leader. It also gets StandBy and a cap of 4, while the
                                // minimum stays 2. On a collect-items quest, every camp with a
                                // code takes this branch.
                                if (!string.IsNullOrEmpty(enemyContainer.BossRegionCode) || XQGameContext.RndPct(15))
                                {
                                    //Set leader on some areas
                                    enemyLeader = quest.EnemyLeader;
                                    maxCount = 4;
                                    eBehavior = EnemyRegionSpawner.EnemyBehaviors.StandBy;
                                }
                            }

                            // Every camp gets the full set of values from either branch. Leader
                            // and mini-boss variants are always random.
                            enemyContainer.RegionType = EnemyRegionSpawner.RegionTypes.AutoSpawn;
                            enemyContainer.IgnoreFocusOnBossOrLeader = ignoreFocus;
                            enemyContainer.EnemyBehavior = eBehavior;
                            enemyContainer.AutoEnemyType = enemyRace;
                            enemyContainer.AutoLeaderType = enemyLeader;
                            enemyContainer.AutoMiniBossType = enemyMiniBoss;
                            enemyContainer.AutoLeaderVariant = XQConsts.EnemiesVariants.random;
                            enemyContainer.AutoMiniBossVariant = XQConsts.EnemiesVariants.random;
                            enemyContainer.minCount = minCount;
                            enemyContainer.maxCount = maxCount;
                        }
                    }
                    else
                    {
                        // Disable pickables and enemies
                        this.DisableObjectsOfType<PickableMercsContainer>();
                        // Later tasks only need travel, so pickables, enemy camps, breakables and
                        // openables are turned off.
                        this.DisableObjectsOfType<EnemyMercsContainer>();
                        this.DisableObjectsOfType<BreakableObject>();
                        this.DisableObjectsOfType<OpenableObject>();
                    }
                    
                    // Add controller
                    var questGo = new GameObject(quest.QuestId);
                    // The runtime quest object is named after the quest id and placed under the
                    // items container.
                    questGo.transform.SetParent(itemsContainer.transform);
                    var qController = questGo.AddComponent<QuestController>();
                    qController.QuestId = quest.QuestId;

                    if (XQContext.ActiveTask.TaskId == 1)
                    {
                        GameObject goTask1 = new GameObject("Task_1");
                        goTask1.transform.SetParent(questGo.transform);
                        // The pickables container is moved under Task_1 for both quest types. For
                        // collect-items quests it is also the completion source.
                        itemsContainer.PickablesContainer.transform.SetParent(goTask1.transform);
                        var qTask1 = goTask1.AddComponent<QuestTaskController>();
                        qTask1.LocationPlaceholders = gameLocation;
                        if (quest.QuestType == XQConsts.QuestMercenaryTypes.CollectItems)
                        {
                            // Task 1 finishes when the pickables in this container are picked.
                            qTask1.CompleteOnPickablePicked = itemsContainer.PickablesContainer;
                        }
                        else if (quest.QuestType == XQConsts.QuestMercenaryTypes.DefeatBoss)
                        {
                            // Task 1 finishes when a boss of the quest's boss type is killed.
                            qTask1.CompleteOnBossKilled = true;
                            qTask1.BossEnemyType = quest.BossType;
                        }                        
                    }

                    // Add task 2
                    GameObject goTask2 = new GameObject("Task_2");
                    // Task_2 is built for every task id and finishes on entering the quest's
                    // enabled location. That CompleteOnLocationEnter value is what
                    // CheckMercenaryAutoReturnToBase looks for.
                    goTask2.transform.SetParent(questGo.transform);
                    var qTask2 = goTask2.AddComponent<QuestTaskController>();
                    qTask2.LocationPlaceholders = gameLocation;
                    qTask2.CompleteOnLocationEnter = quest.EnabledLocationId;
                }
                else
                {
                    this.DisableObjectsOfType<MercenaryItemsObject>(true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Starts the return-to-base panel with 10 only when the active task controller completes
        /// on entering a location, which is the Task_2 set up by InitMercenaryQuest. A missing
        /// panel or controller does nothing.
        /// </summary>
        private void CheckMercenaryAutoReturnToBase()
        {
            try
            {
                if (XQContext.IsPlayingMercenaryQuest() && this.autoReturnToBasePanel != null && this.activeTaskController != null && !string.IsNullOrWhiteSpace(this.activeTaskController.CompleteOnLocationEnter))
                {
                    autoReturnToBasePanel.Activate(10);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Acts only while the status is Normal, so expiry during game over or another status does
        /// nothing. The slot's location is set to the act's base before TaskCompleted and
        /// ReloadGameScene run, so both see the base location.
        /// </summary>
        private void AutoReturnToBasePanel_TimerExpired()
        {
            try
            {
                if (this.GameStatus == GameStatuses.Normal)
                {
                    this.ExitGame(false, false);                 
                    XQContext.Slot.LocationId = QuestsHelper.GetBaseLocationByAct(XQContext.Slot.ActiveAct.ActNumber);
                    this.TaskCompleted(false);
                    this.ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }


        /// <summary>
        /// Finds the active T components under this scene (inactive ones are skipped) and
        /// deactivates or destroys their GameObjects. The array is collected before anything
        /// changes, so a T nested under another T's object is still visited. Destroy is deferred to
        /// the end of the frame, while SetActive(false) applies at once.
        /// </summary>
        protected void DisableObjectsOfType<T>(bool destroy = false) where T : UnityEngine.Component
        {
            try
            {
                var items = this.GetComponentsInChildren<T>(false);
                foreach (var item in items)
                {
                    if (item != null && item.gameObject != null)
                    {
                        if (destroy)
                        {
                            GameObject.Destroy(item.gameObject);
                        } else
                        {
                            item.gameObject.SetActive(false);
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error disabling objects: " + ex);
            }
        }

        #region Rewards

        private void FacebookRewardPanel_ButtonFacebookRewardClicked()
        {
            try
            {
                // The offer is shown only until the like has been recorded.
                if (!XQContext.PurchasedItems.HasLikedFacebook)
                {
                    int gold = 1500;
                    int arcanes = 2;
                    // Amounts are shown with thousands separators, so 1500 becomes "1,500". The
                    // same two numbers are repeated in the close handler that grants them, so
                    // changing one means changing both.
                    var str = UIHelper.FormatString(XRes.GetString("gameFbConfirm"), gold.ToString("#,##0"), arcanes.ToString());
                    this.facebookRewardConfirmDlg = this.CreateConfirmDialog(string.Empty, str, BaseUIScene.ConfirmDialogSizes.Small);
                    this.facebookRewardConfirmDlg.ConfirmDialogClosed += FacebookRewardConfirmDlg_ConfirmDialogClosed;
                    this.facebookRewardConfirmDlg.Show();
                    // Interaction stays blocked until the dialog's close handler turns it back on.
                    this.EnableUserIteraction(false, true, true);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Interaction is restored whatever the answer. On confirm it opens the page externally,
        /// records the like, adds 1500 gold and 2 arcanes to the slot, removes the panel for good,
        /// and logs analytics. Cancel leaves everything as it was.
        /// </summary>
        private void FacebookRewardConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                this.EnableUserIteraction(true);
                if (result == true)//We confirm
                {
                    Application.OpenURL("https://fanpage.example/game");
                    XQContext.PurchasedItems.SetHasLikedFacebook();

                    int gold = 1500;
                    int arcanes = 2;
                    XQContext.Slot.PlayerGold += gold;
                    XQContext.Slot.PlayerArcanes += arcanes;

                    this.SetActive(facebookRewardPanel, false);
                    UnityEngine.GameObject.Destroy(facebookRewardPanel.gameObject);
                    // Nulling the field after Destroy drops the scene's reference to the removed
                    // panel.
                    facebookRewardPanel = null;

                    AnalyticsHelper.LogFacebookLikeReward();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        private void VideoRewardPanel_ButtonVideoRewardClicked()
        {
            try
            {
                // The offer is available when this quest has no recorded video reward yet, or when
                // the scene's hero check returns true.
                if (!XQContext.Slot.HasVideoReward(XQContext.ActiveQuest.QuestId) || this.IsZenvodorHero())
                {
                    // Gold comes from QuestsHelper and is fetched again when the reward is
                    // granted, so the dialog and the grant use the helper's value at each moment.
                    int gold = QuestsHelper.GetInGameVideoRewardGold();
                    int arcanes = 1;
                    var str = UIHelper.FormatString(XRes.GetString("gameRewardConfirm"), gold.ToString("#,##0"), arcanes.ToString());
                    this.videoRewardConfirmDlg = this.CreateConfirmDialog(string.Empty, str, BaseUIScene.ConfirmDialogSizes.Small);
                    this.videoRewardConfirmDlg.ConfirmDialogClosed += VideoRewardConfirmDlg_ConfirmDialogClosed;
                    this.videoRewardConfirmDlg.Show();
                    this.EnableUserIteraction(false, true, true);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Confirming only starts the rewarded video; the reward itself is granted in
        /// HandleRewardVideoResult once playback reports its result.
        /// </summary>
        private void VideoRewardConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                this.EnableUserIteraction(true);
                if (result == true)//We confirm
                {
                    this.AdShowRewardedVideo("rewardedvideoingame");
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Base handling always runs first. Only ShowResult.Finished grants the reward: gold and 1
        /// arcane are added, a VideoRewardStatus for this quest and scene location is stored,
        /// progress is saved, the panel is removed, analytics and the watched-ads counter are
        /// updated, and an alert confirms the reward. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void HandleRewardVideoResult(ShowResult showResult)
        {
            try
            {
                base.HandleRewardVideoResult(showResult);
                if (showResult == ShowResult.Finished)
                {
                    int gold = QuestsHelper.GetInGameVideoRewardGold();
                    int arcanes = 1;
                    XQContext.Slot.PlayerGold += gold;
                    XQContext.Slot.PlayerArcanes += arcanes;

                    //Set used
                    if (XQContext.Slot.VideoRewards == null) XQContext.Slot.VideoRewards = new List<VideoRewardStatus>();
                    XQContext.Slot.VideoRewards.Add(new VideoRewardStatus()
                    {
                        QuestId = XQContext.ActiveQuest.QuestId,
                        LocationId = this.SceneLocationId,
                        BonusGold = gold, 
                        BonusArcanes = arcanes
                    });
                    // Saving after both the currency change and the reward record keeps them
                    // together in the saved state.
                    this.SaveGameCustomPosition();
                                      
                    this.SetActive(videoRewardPanel, false);
                    UnityEngine.GameObject.Destroy(videoRewardPanel.gameObject);
                    videoRewardPanel = null;

                    AnalyticsHelper.LogVideoRewardCompeled("rewardedvideoingame", "GAME", XQContext.ActiveQuest.QuestId, gold, arcanes);
                    // The counter is only bumped when the slot and its stats exist.
                    if (XQContext.Slot != null && XQContext.Slot.Stats != null) XQContext.Slot.Stats.WatchedInGameCompletedAds++;

                    ShowAlertDialog(string.Empty, XRes.GetString("rewardAssigned"), 600, 400, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        #endregion

        #region Music

        /// <summary>
        /// Errors, including a missing sounds component, are silently ignored so that a sound can
        /// never interrupt gameplay.
        /// </summary>
        public override void PlaySfx(string sfxName)
        {
            try
            {
                this.sounds.PlaySfx(sfxName);
            }
            catch  {}
        }

        /// <summary>
        /// Coroutine; it runs only when started with StartCoroutine. WaitForSeconds uses scaled
        /// time, so while Time.timeScale is 0 the sound waits until the game resumes.
        /// </summary>
        public IEnumerator PlaySfxDelayed(string sfxName, float delay)
        {
            yield return new WaitForSeconds(delay);
            try
            {
                this.sounds.PlaySfx(sfxName);
            }
            catch { }
        }

        /// <summary>
        /// Thin wrapper over the music player; errors go to the Unity console instead of
        /// propagating. Pause and Resume below follow the same pattern.
        /// </summary>
        public void StopGameMusic()
        {
            try
            {
                this.music.Stop();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        public void PauseGameMusic()
        {
            try
            {
                this.music.Pause();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        public void ResumeGameMusic()
        {
            try
            {
                this.music.Resume();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Plays the scene's automatic track only when a name is set; a null or empty name leaves
        /// the current music as it is.
        /// </summary>
        private void PlayAutoGameMusic()
        {
            if (!string.IsNullOrEmpty( this.AutoGameMusicName))
            {
                this.SetCurrentMusic(this.AutoGameMusicName);
            }
        }

        /// <summary>
        /// Calls the player's Play without a track name, unlike SetCurrentMusic, which names one.
        /// </summary>
        public void PlayCurrentMusic()
        {
            try
            {
                this.music.Play();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Coroutine that waits delay seconds of scaled time and then switches the track, passing
        /// skipFadeOut on.
        /// </summary>
        public IEnumerator SetCurrentMusicTimed(string musicName, bool skipFadeOut, float delay)
        {
            yield return new WaitForSeconds(delay);
            this.SetCurrentMusic(musicName,skipFadeOut);
        }

        public void SetCurrentMusic(string musicName, bool skipFadeOut = false)
        {
            try
            {

                // The third argument is always false when called from here.
                this.music.Play(musicName, skipFadeOut, false);
            }
            catch (Exception ex)
            {
                Debug.LogError("=== Error set current music: " + ex);
            }
        }

        #endregion

        #region Auto


        /// <summary>
        /// Coroutine that waits 0.4 s, registers the scene location with the auto-mode context,
        /// adds AutoModeMain, and replaces the hero's controller with an AutoModeHeroController on
        /// the same GameObject. Cutscene actor tracks that point at the hero are gathered before
        /// the swap and retargeted afterwards. Allies are rebound and the auto status is set to
        /// Idle at the end.
        /// </summary>
        private IEnumerator StartAutoMode()
        {
            yield return new WaitForSeconds(0.4f);
            
            XQContext.X.BeginNewLocation(this.SceneLocationId);
            this.gameObject.AddComponent<AutoModeMain>();

            // Track hero
            var tracks = this.GetComponentsInChildren<CinemaDirector.ActorTrackGroup>(true);
            var tracksToUpdate = new List<CinemaDirector.ActorTrackGroup>();
            foreach (var track in tracks)
            {
                // Tracks are matched by the actor's GameObject; tracks with no actor are skipped.
                if (track.Actor != null && track.Actor.gameObject == this.heroController.gameObject)
                {
                    tracksToUpdate.Add(track);
                }
            }


            //Destroy the hero, recreate is as Auto Hero
            var go = this.heroController.gameObject;
            // Weapons are copied before the old controller is destroyed, since its fields are gone
            // after that. amController keeps the typed reference used later for Revive.
            this.amController = go.AddComponent<AutoModeHeroController>();
            this.amController.Weapon1 = this.heroController.Weapon1;
            this.amController.Weapon2 = this.heroController.Weapon2;
            // DestroyImmediate removes the old controller at once rather than at the end of the
            // frame, so it does not keep running beside the new one.
            GameObject.DestroyImmediate(this.heroController);
            this.heroController = this.amController;
            this.heroController.SetHero(this.hero);

            // Assign new hero to track
            foreach (var track in tracksToUpdate)
            {
                track.Actor = this.heroController.transform;
            }

            // Assign hero to allies
            if (this.allyController != null)
            {                
                // The ally follows the new controller instead of the destroyed one.
                this.allyController.Activate(this.heroController);
            }
            
            
            this.amStatus = AutoModesStatuses.Idle;
        }

        protected override void Update()
        {
            base.Update();
        }

        

        /// <summary>
        /// Meant to be called every frame, since each timer adds Time.deltaTime (scaled, so timers
        /// stop while the game is paused). About every second it drinks quick potions when HP or MP
        /// is under 50 percent. Every 5 s it raises stats, learns spells and equips the best gear.
        /// Equipment and potions are bought every 80 and 100 s, or every 5 and 7 s while actions
        /// are disabled in the scene.
        /// </summary>
        private void AutoCheckUpdate()
        {
            autoHpCheckTime += Time.deltaTime;
            autoUseItemsTime += Time.deltaTime;
            autoRefillHealthTime += Time.deltaTime;
            if (autoHpCheckTime > 1)
            {
                autoHpCheckTime = 0;

                // Potions are used only while the actions panel reports them enabled.
                if (this.hero.GetCurrentHealthPct() < 50)
                {
                    if (this.actionsPanel.HPPotionsEnabled)
                    {
                        this.ActionsPanel_QuickHpPotionClicked();
                    }
                }
                if (this.hero.GetCurrentMagicPct() < 50)
                {
                    if (this.actionsPanel.MPPotionsEnabled)
                    {
                        this.ActionsPanel_QuickMpPotionClicked();
                    }
                }
                
                // This check sits inside the once-a-second block, so it fires at the first HP
                // check after 25 s has passed, about every 26 s.
                if (autoUseItemsTime > 25)
                {
                    autoUseItemsTime = 0;
                    // At most one teleport scroll is removed per interval, and nothing happens
                    // when there is none.
                    var tp = XQContext.Items.Where(x => x.ItemType == XQConsts.ItemCardTypes.ScrollOfTeleportation).FirstOrDefault();
                    if (tp != null)
                    {
                        XQContext.Items.Remove(tp);//Remove TP
                    }


                }

                if (autoRefillHealthTime > 60)
                {
                    autoRefillHealthTime = 0;
                }
                
            }


            autoEquipCheckTime += Time.deltaTime;
            if (autoEquipCheckTime > 5)
            {
                autoEquipCheckTime = 0;

                // The hero is reloaded after each change, so one pass can reload twice when spells
                // are learned and gear is equipped.
                XQContext.AutoIncreaseHeroesStats(true);
                var learned = XQContext.AutoLearnSpells();
                if (learned)
                {
                    this.ReloadCurrentHero();
                }

                var equipped = XQContext.AutoEquipBest();
                if (equipped)
                {
                    this.ReloadCurrentHero();
                }
            }

            autoEquipBuyTime += Time.deltaTime;
            // With actions disabled in the scene, a purchase attempt happens about every 5 s
            // instead of every 80 s.
            if (autoEquipBuyTime > 80 ||
                (this.IsActionsDisabledInScene && autoEquipBuyTime>5) )
            {
                autoEquipBuyTime = 0;
                                
                var purchased = XQContext.AutoBuyEquip();
                if (purchased)
                {
                    this.ReloadCurrentHero();
                }
            }

            autoPotionsBuyTime += Time.deltaTime;
            if (autoPotionsBuyTime > 100 ||
                (this.IsActionsDisabledInScene && autoPotionsBuyTime > 7))
            {
                autoPotionsBuyTime = 0;

                // The result is not checked and the hero is not reloaded after buying potions.
                XQContext.AutoBuyPotions();
            }

        }

        /// <summary>
        /// Revives only when the game is over or the hero is dead and Time.timeScale is 0, meaning
        /// the death flow has paused the game. It counts the death, restores full HP, resets
        /// statuses, unpauses enemies and the game, revives the hero and ally, and returns auto
        /// mode to Idle. Separately, it hides the game-over and quest-completed panels whenever
        /// they are open.
        /// </summary>
        private void AutoCheckHeroDeath()
        {
            if (this.GameStatus == GameStatuses.GameOver
                || XQContext.Hero.Status == XQConsts.CharStatuses.Dead)
            {
                if (Time.timeScale == 0)
                {
                    XQContext.X.DeathsCount++;
                    XQContext.X.Log("DEATH", "Hero dead..", XQContext.X.DeathsCount);

                    XQContext.Hero.HPCurrent = XQContext.Hero.GetMaxHealthPoints();
                    XQContext.Hero.Status = XQConsts.CharStatuses.Normal;
                    this.GameStatus = GameStatuses.Normal;

                    this.EnableUserIteraction(true);
                    this.SetEnemiesPaused(false);
                    this.SetGamePaused(false);
                    this.amController.Revive();

                    this.ReviveAllyIfDead();

                    this.amStatus = AutoModesStatuses.Idle;

                }

            }

            if (this.gameOverPanel != null && this.gameOverPanel.IsOpen)
            {
                this.gameOverPanel.Hide();
            }
            if (this.questCompletedPanel != null && this.questCompletedPanel.IsOpen)
            {
                this.questCompletedPanel.Hide();
            }
        }

        /// <summary>
        /// Hides the merchant and respec dialogs when they are open, so that automated play is not
        /// held up behind them.
        /// </summary>
        private void AutoCloseDialogs()
        {
            if (this.merchantDlg != null && this.merchantDlg.IsOpen)
            {
                this.merchantDlg.Hide();
            }
            if (this.respecDlg != null && this.respecDlg.IsOpen)
            {
                this.respecDlg.Hide();
            }
        }

        private bool AutoCheckForSideQuests()
        {
            return false;
        }

        private bool AutoCheckForSideLocations()
        {
            return false;
        }
        #endregion
    }
}
