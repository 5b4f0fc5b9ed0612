/*
 * Builds the playable state of a level scene. InitSceneObjects resets time and input, then reuses
 * or creates (via LevelPrefabs) the camera, pool, hero, panels, dialogs and lights, and subscribes
 * the scene's handlers to their events. It places the hero at the "Hero" placeholder's pose. It
 * builds the ally from the "Ally" placeholder only when XQContext reports an ally is playing
 * outside the tutorial. InitBreakables removes objects the active quest already opened by matching
 * sequential ids, and the reward panels appear only in a base location during a primary quest. The
 * camera target is set once the hero exists, and cutscenes and spell effects are prepared last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Engine;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;
using Object = UnityEngine.Object;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public abstract partial class GameScene : BaseUIScene
    {
        #region Load Scene

        /// <summary>
        /// Order matters here: the hero controller must exist before the ally is activated against
        /// it and before the camera targets it, and allyInfoPanel must be assigned before
        /// CreateAlly or RemoveAllyPlaceholder use it.
        /// </summary>
        private void InitSceneObjects()
        {
            // Time.timeScale is global and survives scene loads, so a zero left by an earlier
            // pause would otherwise start this scene frozen.
            Time.timeScale = 1.0f;
            IsInputEnabled = true;
            // An existing window manager anywhere in the scene is reused; otherwise one is
            // attached to this object so later dialog code always finds one.
            uiWindowManager = FindObjectOfType<UIWindowManager>();
            if(uiWindowManager == null) uiWindowManager = gameObject.AddComponent<UIWindowManager>();
            var cams = GetComponentsInChildren<Camera>();
            // Every child camera, including any shipped inside the level, is switched off so that
            // only the SimpleRpgCamera's camera, re-enabled below, renders.
            foreach (var cam in cams)
            {
                cam.gameObject.SetActive(false);
            }

            camera = GetComponentInChildren<SimpleRpgCamera>();
            if (camera == null) camera = LevelPrefabs.CreateInstance<SimpleRpgCamera>("GameScene", "CAMERA", gameObject.transform);
            camera.gameObject.SetActive(true);
            // The includeInactive overload is required because the loop above has just deactivated
            // this camera's object.
            camera.GetComponentInChildren<Camera>(true).gameObject.SetActive(true);
            // A zero angle means "keep the prefab value" per axis: CameraXAngle 30 with
            // CameraYAngle 0 gives (30, existing originRotation.y).
            if(CameraXAngle != 0 || CameraYAngle != 0)
            {
                camera.originRotation = new Vector2(CameraXAngle != 0 ? CameraXAngle : camera.originRotation.x, CameraYAngle != 0 ? CameraYAngle : camera.originRotation.y);
            }

            ScoreFlashCharacter = GetComponentInChildren<ScoreFlash>();
            ScoreFlashToast = GetComponentInChildren<ScoreFlash>();
            if (ScoreFlashCharacter == null) ScoreFlashCharacter = LevelPrefabs.CreateInstance<ScoreFlash>("GameScene", "ScoreFlashCharacter", gameObject.transform);
            if (ScoreFlashToast == null) ScoreFlashToast = LevelPrefabs.CreateInstance<ScoreFlash>("GameScene", "ScoreFlashToast", gameObject.transform);

            sounds = new SoundsController(gameObject);

            // The music object is placed beside this scene object under its parent, while the pool
            // below is placed under it.
            var gameMusic = new GameObject("GameMusic");
            gameMusic.transform.parent = gameObject.transform.parent;

            music = gameMusic.AddComponent<MusicController>();

            var poolGO = new GameObject("PoolManager");
            poolGO.transform.parent = gameObject.transform;
            Pool = poolGO.AddComponent<PoolManager>();
            // The pool is initialised with IsActionsDisabledInScene, the same flag that later
            // decides whether spell effects are preloaded.
            Pool.InitalizePool(IsActionsDisabledInScene);

            try
            {
                // Placeholder meshes are only editor markers; their renderers are disabled rather
                // than destroyed so the transforms stay usable as spawn positions. Any exception
                // here is ignored so the rest of the setup still runs.
                var allies = GetComponentsInChildren<CharPlaceholder>(true);
                foreach (var charPlaceholder in allies)
                {
                    if (charPlaceholder.Placeholder != null)
                    {
                        var meshRenderer = charPlaceholder.Placeholder.gameObject.GetComponentsInChildren<MeshRenderer>(true);
                        foreach (var renderer in meshRenderer)
                        {
                            renderer.enabled = false;
                        }
                    }
                }
            }
            catch {}

            var phHero = gameObject.FindByName<CharPlaceholder>("Hero");
            heroController = GetComponentInChildren<HeroController>();
            // With no HeroController already in the hierarchy, the hero is spawned at the
            // placeholder's position and rotation, or at the origin with identity rotation when
            // the placeholder is absent. In both branches the placeholder is destroyed so it does
            // not remain in the scene.
            if (heroController == null)
            {
                var posMod = Vector3.zero;
                var rotMod = Quaternion.identity;
                if(phHero != null)
                {
                    posMod = phHero.gameObject.transform.position;
                    rotMod = phHero.gameObject.transform.rotation;
                    Destroy(phHero.gameObject);
                }
                else Debug.LogError("HeroPlaceholder is MISSING!");
                heroController = LevelPrefabs.CreateHeroController(gameObject.transform, posMod, rotMod);
                heroController.gameObject.name = "Hero";
            }
            else if(phHero != null) Destroy(phHero.gameObject);
            heroController.InitCharacterController(HeroAgentStepOffset, HeroAgentSlopeLimit);

            enemyInfoPanel = GetComponentInChildren<GameEnemyInfoPanel>(true);
            if (enemyInfoPanel == null)
                enemyInfoPanel = LevelPrefabs.CreateUIInstance<GameEnemyInfoPanel>("GameScene/UI",
                    gameObject.transform, 12, "CanvasEnemyInfo");

            // Hero and ally panels share one type and are told apart only by IsAlly: the first
            // non-ally panel becomes the hero panel, the first ally panel the ally panel.
            heroInfoPanel =
                GetComponentsInChildren<GameCharacterInfoPanel>(true)
                    .Where(x => ! x.IsAlly)
                    .FirstOrDefault();
            if (heroInfoPanel == null) heroInfoPanel = LevelPrefabs.CreateUIInstance<GameCharacterInfoPanel>("GameScene/UI", "GameHeroInfoPanel", gameObject.transform, 10, "CanvasHeroInfo");
            allyInfoPanel = GetComponentsInChildren<GameCharacterInfoPanel>(true).Where(x => x.IsAlly == true).FirstOrDefault();
            if (allyInfoPanel == null) allyInfoPanel = LevelPrefabs.CreateUIInstance<GameCharacterInfoPanel>("GameScene/UI", "GameAllyInfoPanel", gameObject.transform, 10,"CanvasAllyInfo");
            // The ally panel's visibility follows XQContext.IsAllyPlaying; RemoveAllyPlaceholder
            // may hide it again when the ally is skipped in the tutorial.
            allyInfoPanel.gameObject.SetActive(XQContext.IsAllyPlaying);

            var phAlly = gameObject.FindByName<CharPlaceholder>("Ally");

            // Three outcomes: an ally is built from the placeholder, the placeholder is removed,
            // or an error is logged when the scene has no "Ally" object.
            if (phAlly != null)
            {
                if (XQContext.IsAllyPlaying && !XQContext.IsTutorial)
                {
                    // A dead ally is reset before CreateAlly reads XQContext.Ally's level and
                    // type.
                    XQContext.ResetAllyIfDead();
                    CreateAlly(phAlly);
                }
                else
                    RemoveAllyPlaceholder(phAlly);
            }
            else Debug.LogError("Ally game object is MISSING!");


            gameTeleport = GetComponentInChildren<GameTeleport>(true);
            if (gameTeleport != null)
                gameTeleport.TeleportEntered += GameTeleport_TeleportEntered; 

            gameMercenaryBoard = GetComponentInChildren<GameMercenaryBoard>(true);
            if (gameMercenaryBoard != null)
                gameMercenaryBoard.MercenaryBoardEntered += GameMercenaryBoard_MercenaryBoardEntered;

            // Checkpoint ids are their positions in the array GetComponentsInChildren returns, so
            // reordering the hierarchy changes which checkpoint gets which id.
            saveCheckpoints = GetComponentsInChildren<SaveCheckpoint>(true);
            if (saveCheckpoints != null && saveCheckpoints.Length > 0)
            {
                for (var i = 0; i < saveCheckpoints.Length; ++i)
                {
                    saveCheckpoints[i].CheckpointId = i;
                    saveCheckpoints[i].CheckpointActivated += SaveCheckpoint_CheckpointActivated;
                    saveCheckpoints[i].ActivateCheckpoint();
                }
            }

            // Runs after the hero exists but before the panels below; it touches only openable and
            // breakable objects and the quest's saved list.
            InitBreakables();

            activeTaskPanel = GetComponentInChildren<GameActiveTaskInfoPanel>(true);
            if (activeTaskPanel == null)
                activeTaskPanel = LevelPrefabs.CreateUIInstance<GameActiveTaskInfoPanel>("GameScene/UI", 
                    gameObject.transform, 15, "CanvasActiveTask");
            // The task panel is created hidden and stays so until other scene code shows it.
            activeTaskPanel.gameObject.SetActive(false);


            actionsPanel = GetComponentInChildren<GameActionsPanel>();
            if (actionsPanel == null) actionsPanel = LevelPrefabs.CreateInstance<GameActionsPanel>("GameScene", "CONTROLS", gameObject.transform);
            actionsPanel.OpenInventoryClicked += ActionsPanel_OpenInventoryClicked;
            actionsPanel.HeroManagementClicked += ActionsPanel_HeroManagementClicked;

            actionsPanel.QuickHpPotionClicked += ActionsPanel_QuickHpPotionClicked;
            actionsPanel.QuickMpPotionClicked += ActionsPanel_QuickMpPotionClicked;
            actionsPanel.PauseClicked += ActionsPanel_PauseClicked;

            locationPanel = GetComponentInChildren<GameLocationPanel>(true);
            if (locationPanel == null) locationPanel = LevelPrefabs.CreateUIInstance<GameLocationPanel>("GameScene/UI", gameObject.transform, 500, "CanvasLocation");
            locationPanel.gameObject.SetActive(false);

            levelUpPanel = GetComponentInChildren<GameLevelUpPanel>(true);
            if (levelUpPanel == null) levelUpPanel = LevelPrefabs.CreateInstance<GameLevelUpPanel>("GameScene/UI", "Canvas_LevelUp", gameObject.transform);
            levelUpPanel.gameObject.SetActive(false);

            // The auto-return panel and its TimerExpired handler are set up only while a mercenary
            // quest is being played; otherwise the field is not assigned here.
            if (XQContext.IsPlayingMercenaryQuest())
            {
                autoReturnToBasePanel = GetComponentInChildren<AutoReturnToBasePanel>(true);
                if (autoReturnToBasePanel == null) autoReturnToBasePanel = LevelPrefabs.CreateUIInstance<AutoReturnToBasePanel>("GameScene/UI", gameObject.transform, 510, "CanvasAutoReturnToBase");
                autoReturnToBasePanel.TimerExpired += AutoReturnToBasePanel_TimerExpired;
                autoReturnToBasePanel.gameObject.SetActive(false);
            }

            pickupContainer = LevelPrefabs.CreateCanvas("GameScene/UI", "CanvasPickup", gameObject.transform, 50).gameObject;
            pickupContainer.gameObject.SetActive(true);


            // Each dialog is activated and its close or action events are wired to the scene's
            // handlers before play starts.
            gameOverPanel = GetComponentInChildren<GameOverPanel>(true);
            if (gameOverPanel == null) gameOverPanel = LevelPrefabs.CreateInstance<GameOverPanel>("GameScene/UI", "Canvas_GameOver", gameObject.transform);
            gameOverPanel.gameObject.SetActive(true);
            gameOverPanel.ExitGameClicked += GameOverPanel_ExitGameClicked;
            gameOverPanel.ReloadLastSaveClicked += GameOverPanel_ReloadLastSaveClicked;
            gameOverPanel.AbandonQuestClicked += GameOverPanel_AbandonQuestClicked;
            gameOverPanel.RestartQuestClicked += GameOverPanel_RestartQuestClicked;
            gameOverPanel.ReviveHeroClicked += GameOverPanel_ReviveHeroClicked;

            questCompletedPanel = GetComponentInChildren<GameQuestCompleted>(true);
            if (questCompletedPanel == null) questCompletedPanel = LevelPrefabs.CreateInstance<GameQuestCompleted>("GameScene/UI", "Canvas_QuestCompleted", gameObject.transform);
            questCompletedPanel.gameObject.SetActive(true);
            questCompletedPanel.WindowClosed += QuestCompletedPanel_WindowClosed;

            merchantDlg = GetComponentInChildren<GameMerchantWindow>(true);
            if (merchantDlg == null) merchantDlg = LevelPrefabs.CreateInstance<GameMerchantWindow>("GameScene/UI", "Canvas_Merchant", gameObject.transform);
            merchantDlg.gameObject.SetActive(true);
            merchantDlg.WindowClosed += MerchantDlg_WindowClosed;

            respecDlg = GetComponentInChildren<GameRespecWindow>(true);
            if (respecDlg == null) respecDlg = LevelPrefabs.CreateInstance<GameRespecWindow>("GameScene/UI", "Canvas_Respec", gameObject.transform);
            respecDlg.gameObject.SetActive(true);
            respecDlg.WindowClosed += RespecDlg_WindowClosed;

            inventoryDlg = GetComponentInChildren<GameInventoryWindow>(true);
            if (inventoryDlg == null) inventoryDlg = LevelPrefabs.CreateUIInstance<GameInventoryWindow>("GameScene/UI", gameObject.transform,  700, "CanvasInventory", false);
            inventoryDlg.GameInventoryWindowClosed += InventoryWin_GameInventoryWindowClosed;

            mercenaryDlg = GetComponentInChildren<GameMercenaryWindow>(true);
            if (mercenaryDlg == null) mercenaryDlg = LevelPrefabs.CreateUIInstance<GameMercenaryWindow>("GameScene/UI", gameObject.transform, 750, "CanvasMercenary", false);
            mercenaryDlg.MercenaryBoardWindowClosed += MercenaryDlg_MercenaryBoardWindowClosed;

            pauseDlg = GetComponentInChildren<GamePauseWindow>(true);
            if (pauseDlg == null) pauseDlg = LevelPrefabs.CreateUIInstance<GamePauseWindow>("GameScene/UI", gameObject.transform, 999, "CanvasPause", false);
            pauseDlg.GamePauseWindowClosed += PauseDlg_GamePauseWindowClosed;

            settingsDlg = GetComponentInChildren<SettingsDialog>(true);
            if (settingsDlg == null) settingsDlg = LevelPrefabs.CreateUIInstance<SettingsDialog>("GameScene/UI", gameObject.transform, 800, "CanvasSettings", false);
            settingsDlg.SettingsDialogClosed += SettingsDlg_SettingsDialogClosed;

            // Both reward panels decide for themselves, from the active quest and location,
            // whether to appear at all.
            InitRewardVideo();
            InitRewardFacebook();

            var goLightsRealtime = new GameObject("LIGHTS_REALTIME");
            goLightsRealtime.transform.SetParent(transform, false);

            // All realtime lights are grouped under LIGHTS_REALTIME; only the enemies light takes
            // a scene override, applied only when EnemiesLightIntensity is positive.
            var goBreakables = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "BREAKABLE_LIGHT", goLightsRealtime.transform);
            var goChars = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "CHARS_LIGHT", goLightsRealtime.transform);
            var goEnemies = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "ENEMIES_LIGHT", goLightsRealtime.transform);
            if (EnemiesLightIntensity > 0)
            {
                goEnemies.intensity = EnemiesLightIntensity;
            }
            var goPickables = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "PICKABLE_LIGHT", goLightsRealtime.transform);
            staticGlobalLight = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "STATIC_GLOBAL_LIGHT", goLightsRealtime.transform);
            
            // Fog state is cached here, before any later code in this scene changes
            // RenderSettings.
            sceneHasFog = RenderSettings.fog;
            locations = new List<GameLocation>();
            // Locations not enabled in XQContext are deactivated; only enabled ones get the
            // OnActivated handler.
            var locs = GetComponentsInChildren<GameLocation>();
            if (locs != null && locs.Length > 0)
            {
                locations.AddRange(locs);
                foreach (var location in locations)
                {
                    if (XQContext.IsLocationEnabled(location.LocationId))
                        location.OnActivated += Location_OnActivated;
                    else
                        location.gameObject.SetActive(false);
                }
            }

            InitMercenaryQuest();
            InitMiniMap();
            InitQualitySettings();

            // Assigned only now because the hero controller may have just been spawned above.
            camera.target = heroController.transform;

            PrepareCutscenes();

            // Spell effects are preloaded only in scenes where actions are enabled.
            if (!IsActionsDisabledInScene) LevelPrefabs.PreLoadSpellsEffects();
        }

        #region Breakables

        /// <summary>
        /// Object ids are 1-based positions in the GetComponentsInChildren arrays, numbered
        /// separately for openables and breakables and told apart by IsOpenable. Example: the third
        /// OpenableObject gets ObjectId 3, and if the quest's ObjectsOpened holds {SceneLocationId,
        /// 3, IsOpenable true} that object is removed.
        /// </summary>
        private void InitBreakables()
        {
            try
            {
                // A missing quest or a null ObjectsOpened list becomes an empty list, so Contains
                // below never runs on null and nothing is removed.
                var openedObjects = (XQContext.ActiveQuest == null ? null : XQContext.ActiveQuest.ObjectsOpened) ?? new List<QuestOpenable>();
                var openObjects = GetComponentsInChildren<OpenableObject>(true);
                if(openObjects != null && openObjects.Length > 0)
                {
                    for(var i = 0; i < openObjects.Length; i++)
                    {
                        openObjects[i].ObjectId = i + 1;
                        if(openedObjects.Contains(new QuestOpenable { LocationId = SceneLocationId, ObjectId = i + 1, IsOpenable = true}))
                        {
                            // Destroy is deferred to the end of the frame, so the object is
                            // deactivated first to hide it immediately.
                            openObjects[i].gameObject.SetActive(false);
                            Destroy(openObjects[i].gameObject);
                        }
                    }
                }
                var breakObjects = GetComponentsInChildren<BreakableObject>(true);
                if(breakObjects != null && breakObjects.Length > 0)
                {
                    for(var i = 0; i < breakObjects.Length; i++)
                    {
                        // Breakables flagged IsOpenableItem get no id but still use up their
                        // index, so ids follow position among all breakables: if the second is an
                        // openable item, the third still gets ObjectId 3.
                        if(! breakObjects[i].IsOpenableItem)
                        {
                            breakObjects[i].ObjectId = i + 1;
                            if (openedObjects.Contains(new QuestOpenable { LocationId = SceneLocationId, ObjectId = i + 1, IsOpenable = false }))
                            {
                                breakObjects[i].gameObject.SetActive(false);
                                Destroy(breakObjects[i].gameObject);
                            }
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                // An exception stops processing of the remaining objects and is only written to
                // the debug log.
                LogHelper.LogDebug($"Error: {exc}");
            }
        }

        #endregion

        #region Reward

        /// <summary>
        /// Offers the video reward only once per scene and only in a base location during a primary
        /// quest.
        /// </summary>
        private void InitRewardVideo()
        {
            if(videoRewardPanel != null || ! IsBaseLocation() || XQContext.ActiveQuest == null || XQContext.ActiveQuest.Info == null || XQContext.ActiveQuest.Info.QuestType != XQConsts.QuestTypes.Primary)
                return;

            if (XQContext.ActiveQuest.QuestId == "Q1_01P" 
                    && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId <= 1) return; //TUTORIAL

            // Skipped when the slot already holds a video reward for this quest, unless
            // IsZenvodorHero() returns true.
            if (XQContext.Slot.HasVideoReward(XQContext.ActiveQuest.QuestId) && !IsZenvodorHero()) return;

            videoRewardPanel = GetComponentInChildren<VideoRewardPanel>(true);
            if (videoRewardPanel == null) videoRewardPanel = LevelPrefabs.CreateUIInstance<VideoRewardPanel>("GameScene/UI", 
                gameObject.transform, 20, "VideoRewardPanel", false);
            // The offer is logged to analytics only after the panel is wired, so guard-clause
            // returns log nothing.
            videoRewardPanel.ButtonVideoRewardClicked += VideoRewardPanel_ButtonVideoRewardClicked;
            AnalyticsHelper.LogVideoRewardOffered("rewardedvideoingame", true);
        }

        /// <summary>
        /// Follows the same guards as InitRewardVideo, but is skipped entirely once the player has
        /// liked the page. It has no per-quest check and logs no analytics.
        /// </summary>
        private void InitRewardFacebook()
        {
            if(facebookRewardPanel != null || XQContext.PurchasedItems.HasLikedFacebook || ! IsBaseLocation()
                || XQContext.ActiveQuest == null || XQContext.ActiveQuest.Info == null || XQContext.ActiveQuest.Info.QuestType != XQConsts.QuestTypes.Primary)
                return;

            if(XQContext.ActiveQuest.QuestId == "Q1_01P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId <= 1) return; //TUTORIAL

            facebookRewardPanel = GetComponentInChildren<FacebookRewardPanel>(true);
            if (facebookRewardPanel == null) facebookRewardPanel = LevelPrefabs.CreateUIInstance<FacebookRewardPanel>("GameScene/UI", 
                gameObject.transform, 20, "FacebookRewardPanel", false);
            facebookRewardPanel.ButtonFacebookRewardClicked += FacebookRewardPanel_ButtonFacebookRewardClicked;
        }
        #endregion

        #region Ally

        private void CreateAlly(CharPlaceholder phAlly)
        {
            // The ally is raised to the location's ally level but never lowered: location level 8
            // lifts a level-5 ally to 8, while a level-10 ally stays 10.
            var lvl = LevelHelper.GetAllyLevel(SceneLocationId);
            if (lvl > XQContext.Ally.CharLevel) XQContext.Ally.SetAllyLevel(lvl);
            var type = EnemyStatsHelper.GetAllyController(XQContext.Ally.AllyType);

            // The ally is generated on the placeholder object itself; only its Placeholder marker
            // child is destroyed afterwards, so the placeholder object remains as the ally's host.
            allyController = AllyController.Generate(phAlly.gameObject, XQContext.Ally, type);
            allyController.Activate(heroController);
            allyInfoPanel.InitializeAlly(XQContext.Ally);
            Destroy(phAlly.Placeholder.gameObject);
        }

        /// <summary>
        /// With no ally, the whole placeholder object is destroyed and the ally panel hidden.
        /// </summary>
        private void RemoveAllyPlaceholder(CharPlaceholder phAlly)
        {
            Destroy(phAlly.gameObject);
            allyInfoPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Convenience overload that forwards null and false for the two extra parameters.
        /// </summary>
        protected AllyController InitQuestAllies(GameObject alliesGroup, Transform alliesPosition)
        {
            return InitQuestAllies(alliesGroup, alliesPosition, null, false);
        }

        #endregion
        #endregion
    }
}
