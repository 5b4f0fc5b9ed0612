/*
 * Runs a one-on-one fight between the player's hero and a single enemy: Awake publishes the scene
 * through Instance and finds or creates every scene object under this one (camera controller,
 * fighters, info panels, controls, intro, game-over, pause and settings windows) and wires their
 * events. Start then binds the hero from the save slot and the enemy to their stats and places
 * them. The fighters are activated only when the intro countdown ends. The first death reported
 * through NotifyCharacterDeath ends the fight: input is shut down, and either the game-over panel
 * appears or the active task is completed and the game scene reloads. Pausing freezes
 * Time.timeScale and the music together, and each dialog's close handler decides whether play
 * resumes.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    using BeautifyEffect;
    using ControlFreak2;
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Controllers;
    using Zenvodor.XQuestARPG1.Controllers.Enemies;
    using Zenvodor.XQuestARPG1.Controls;
    using Zenvodor.XQuestARPG1.Domain.Chars;
    using Zenvodor.XQuestARPG1.Engine;
    using Zenvodor.XQuestARPG1.Engine.Language;
    using Zenvodor.XQuestARPG1.Engine.Stats;
    using Zenvodor.XQuestARPG1.Game.Controllers.Player;
    using Zenvodor.XQuestARPG1.Game.Items.GameCamera;
    using Zenvodor.XQuestARPG1.Items.Base;
    using Zenvodor.XQuestARPG1.Panels;
    using System;
    using System.Collections;
    using System.Linq;
    using UnityEngine;

    public abstract class FightingGameScene : BaseUIScene
    {
        /// <summary>
        /// Assigned in Awake and set back to null in OnDestroy, so other components can reach the
        /// running fight scene only while it exists.
        /// </summary>
        public static FightingGameScene Instance;
        public enum GameStatuses { Normal, GameOver };

        [HideInInspector]
        public GameStatuses GameStatus;

        protected FightingGameCharacterInfoPanel heroInfoPanel;
        protected FightingGameCharacterInfoPanel enemyInfoPanel;

        [HideInInspector]
        public Camera mainCamera;
        [HideInInspector]
        public SimpleCameraController cameraController;

        [HideInInspector]
        public Hero hero;
        [HideInInspector]
        public FightingHeroController heroController;
        [HideInInspector]
        public FightingEnemyController enemyController;

        [HideInInspector]
        public bool IsInputEnabled;

        /// <summary>
        /// Replaced in InitSceneObjects by a new SoundsController on this game object, so any
        /// inspector value is overwritten.
        /// </summary>
        public SoundsController sounds;
        [HideInInspector]
        public MusicController music;

        protected FightingGameActionsPanel actionsPanel;
        protected GamePauseWindow pauseDlg;
        protected SettingsDialog settingsDlg;
        protected GameOverPanel gameOverPanel;
        /// <summary>
        /// Both confirm dialogs are created on demand, destroyed on close and set back to null;
        /// ButtonBackClicked relies on that null check to know whether one is open.
        /// </summary>
        protected ConfirmDialog confirmExitDlg;
        protected ConfirmDialog confirmAbandonDlg;
        protected FightingGameIntroCanvas fightingCanvasIntro;

        [HideInInspector]
        public ScoreFlash ScoreFlashCharacter;

        protected override bool IsSceneMusicManaged
        {
            get { return true; }
        }

        /// <summary>
        /// Null by default, so PlayAutoGameMusic starts nothing unless a subclass returns a
        /// non-empty name.
        /// </summary>
        protected virtual string AutoGameMusicName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Written to XQContext.MovingFromLocationId when the hero wins, before the active task is
        /// completed.
        /// </summary>
        public abstract string SceneLocationId { get; }

        /// <summary>
        /// Instance is assigned and the AI context initialized before any scene object is found or
        /// created, so objects created during InitSceneObjects can already reach the scene.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            Instance = this;

            AIContext.Initialize();

            InitSceneObjects();

            GameStatus = GameStatuses.Normal;
        }

        /// <summary>
        /// Each element follows the same pattern: use an existing child component if there is one,
        /// otherwise instantiate a prefab under this object. Event handlers are attached in both
        /// cases.
        /// </summary>
        private void InitSceneObjects()
        {
            // Pausing and the game-over panel set timeScale to 0, so it is reset here to make sure
            // the fight starts running.
            Time.timeScale = 1;
            IsInputEnabled = true;

            mainCamera = Camera.main;
            cameraController = mainCamera.gameObject.GetComponent<SimpleCameraController>();
            if (cameraController == null)
            {
                cameraController = mainCamera.gameObject.AddComponent<SimpleCameraController>();
            }

            ScoreFlashCharacter = GetComponentInChildren<ScoreFlash>();
            if (ScoreFlashCharacter == null)
            {
                ScoreFlashCharacter = LevelPrefabs.CreateInstance<ScoreFlash>("GameScene", "ScoreFlashCharacter", gameObject.transform);
            }

            sounds = new SoundsController(gameObject);

            GameObject musicRoot = new GameObject("GameMusic");
            musicRoot.transform.parent = this.gameObject.transform.parent;
            music = musicRoot.AddComponent<MusicController>();

            // Placeholders mark positions in the scene; their meshes, including those on inactive
            // children, are hidden so they never render. Any failure here is swallowed so the rest
            // of setup still runs.
            try
            {
                CharPlaceholder[] characterPlaceholders = GetComponentsInChildren<CharPlaceholder>(true);
                foreach (CharPlaceholder ch in characterPlaceholders)
                {
                    if (ch.Placeholder != null)
                    {
                        MeshRenderer[] renderers = ch.Placeholder.gameObject.GetComponentsInChildren<MeshRenderer>(true);
                        foreach (MeshRenderer mesh in renderers)
                        {
                            mesh.enabled = false;
                        }
                    }
                }
            }
            catch
            {
            }

            CharPlaceholder heroPlaceholder = gameObject.FindByName<CharPlaceholder>("Hero");

            // When no hero controller is present, one is spawned at the placeholder's position and
            // rotation, or at the origin with an error logged if the placeholder is absent. The
            // placeholder is destroyed in either branch, so it never coexists with the hero.
            heroController = GetComponentInChildren<FightingHeroController>();
            if (heroController == null)
            {
                Vector3 pos = Vector3.zero;
                Quaternion rot = Quaternion.identity;
                if (heroPlaceholder != null)
                {
                    pos = heroPlaceholder.gameObject.transform.position;
                    rot = heroPlaceholder.gameObject.transform.rotation;
                    Destroy(heroPlaceholder.gameObject);
                }
                else
                {
                    Debug.LogError("HeroPlaceholder is MISSING!");
                }

                heroController = (FightingHeroController)LevelPrefabs.CreateHeroFightController(gameObject.transform, pos, rot);
                heroController.gameObject.name = "Hero";
            }
            else if (heroPlaceholder != null)
            {
                Destroy(heroPlaceholder.gameObject);
            }

            // Unlike the hero, the enemy is never spawned here; a missing one is only logged.
            enemyController = GetComponentInChildren<FightingEnemyController>();
            if (enemyController == null)
            {
                Debug.LogError("Enemy Controller is MISSING!");
            }

            // Each fighter targets the other.
            heroController.TargetController = enemyController;
            enemyController.TargetController = heroController;

            // The two info panels are told apart by their IsEnemy flag; the search includes
            // inactive children so a hidden panel is reused instead of duplicated.
            heroInfoPanel = GetComponentsInChildren<FightingGameCharacterInfoPanel>(true).Where(x => !x.IsEnemy).FirstOrDefault();
            if (heroInfoPanel == null)
            {
                heroInfoPanel = LevelPrefabs.CreateUIInstance<FightingGameCharacterInfoPanel>("GameScene/Fighting", "GameFightingHeroInfoPanel", gameObject.transform, 10, "CanvasHeroInfo", true);
            }

            enemyInfoPanel = GetComponentsInChildren<FightingGameCharacterInfoPanel>(true).Where(x => x.IsEnemy == true).FirstOrDefault();
            if (enemyInfoPanel == null)
            {
                enemyInfoPanel = LevelPrefabs.CreateUIInstance<FightingGameCharacterInfoPanel>("GameScene/Fighting", "GameFightingEnemyInfoPanel", gameObject.transform, 10, "CanvasEnemyInfo", true);
            }

            actionsPanel = GetComponentInChildren<FightingGameActionsPanel>();
            if (actionsPanel == null)
            {
                actionsPanel = LevelPrefabs.CreateInstance<FightingGameActionsPanel>("GameScene", "FIGHT_CONTROLS", gameObject.transform);
            }

            actionsPanel.PauseClicked += new FightingGameActionsPanel.ActionDelegate(ActionsPanel_PauseClicked);

            fightingCanvasIntro = GetComponentInChildren<FightingGameIntroCanvas>();
            if (fightingCanvasIntro == null)
            {
                fightingCanvasIntro = LevelPrefabs.CreateInstance<FightingGameIntroCanvas>("GameScene/Fighting", "FightingCanvasIntro", gameObject.transform);
            }

            // The intro canvas is activated and its countdown is what later activates both
            // fighters.
            fightingCanvasIntro.gameObject.SetActive(true);
            fightingCanvasIntro.CountdownCompleted += new Action(FightingCanvasIntro_CountdownCompleted);

            gameOverPanel = GetComponentInChildren<GameOverPanel>(true);
            if (gameOverPanel == null)
            {
                gameOverPanel = LevelPrefabs.CreateInstance<GameOverPanel>("GameScene/UI", "Canvas_GameOver", gameObject.transform);
            }

            // Activated here; the game-over message is shown later through ShowGameOver.
            gameOverPanel.gameObject.SetActive(true);
            gameOverPanel.ExitGameClicked += new Action(GameOverPanel_ExitGameClicked);
            gameOverPanel.ReloadLastSaveClicked += new Action(GameOverPanel_ReloadLastSaveClicked);
            gameOverPanel.AbandonQuestClicked += new Action(GameOverPanel_AbandonQuestClicked);

            pauseDlg = GetComponentInChildren<GamePauseWindow>(true);
            if (pauseDlg == null)
            {
                pauseDlg = LevelPrefabs.CreateUIInstance<GamePauseWindow>("GameScene/UI", gameObject.transform, 999, "CanvasPauseDlg", false);
            }

            // Closing the pause window drives the resume, settings, exit and abandon flows in
            // PauseDlg_GamePauseWindowClosed.
            pauseDlg.GamePauseWindowClosed += PauseDlg_GamePauseWindowClosed;

            settingsDlg = GetComponentInChildren<SettingsDialog>(true);
            if (settingsDlg == null)
            {
                settingsDlg = LevelPrefabs.CreateUIInstance<SettingsDialog>("GameScene/UI", gameObject.transform, 800, "CanvasSettingsDlg", false);
            }

            settingsDlg.SettingsDialogClosed += new SettingsDialog.SettingsDialogClosedDelegate(SettingsDlg_SettingsDialogClosed);

            InitQualitySettings();
        }

        /// <summary>
        /// Restores timeScale to 1 so that a scene destroyed while paused or on the game-over panel
        /// does not leave the next scene frozen.
        /// </summary>
        void OnDestroy()
        {
            Instance = null;
            Time.timeScale = 1;

            XQHelper.CleanupMemory();
        }

        /// <summary>
        /// Fighters are bound to their data only here, after Awake has found or created their
        /// controllers.
        /// </summary>
        public override void Start()
        {
            base.Start();

            InitHero();
            InitEnemy();

            if (XQContext.RequestShowProgressSaved)
                DisplayGameSavedNotification();

            PlayAutoGameMusic();
        }

        /// <summary>
        /// Hides the intro, waits one second of scaled time, then reports the enemy's death, which
        /// sends the fight down the hero-wins path.
        /// </summary>
        private IEnumerator AutoModeWin()
        {
            fightingCanvasIntro.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.0f);
            this.NotifyCharacterDeath(this.enemyController);
        }

        /// <summary>
        /// The fighters stay inactive until this fires, so nothing moves during the countdown.
        /// </summary>
        private void FightingCanvasIntro_CountdownCompleted()
        {
            fightingCanvasIntro.gameObject.SetActive(false);
            heroController.Activate();
            enemyController.Activate();
        }

        /// <summary>
        /// The camera is recentred after the base update on every frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            this.UpdateCamera();
        }


        /// <summary>
        /// Does nothing while any modal window is open, and then also leaves IsEscKeyConsumed
        /// untouched. Otherwise it opens the pause window unless the fight is over, and marks the
        /// key consumed in both of those cases.
        /// </summary>
        public override void ButtonBackClicked()
        {
            if (this.gameOverPanel != null && gameOverPanel.IsOpen)
                return;

            if (this.pauseDlg != null && this.pauseDlg.IsOpen)
            {
                return;
            }

            if (this.settingsDlg != null && this.settingsDlg.IsOpen)
                return;

            if (this.confirmExitDlg != null && this.confirmExitDlg.IsOpen)
                return;

            if (this.confirmAbandonDlg != null && this.confirmAbandonDlg.IsOpen)
                return;

            if (GameStatus != GameStatuses.GameOver)
            {
                ActionsPanel_PauseClicked();
            }

            XQContext.IsEscKeyConsumed = true;
        }

        private void InitQualitySettings()
        {
        }

        /// <summary>
        /// The hero comes from the current save slot. Quest-based stats are applied before
        /// InitForNewGame, and only the local x is moved to -3, keeping y and z.
        /// </summary>
        private void InitHero()
        {
            hero = XQContext.Slot.Hero;
            this.heroController.SetHero(hero);

            FightingStatsHelper.InitHero(XQContext.ActiveQuest.QuestId, heroController);
            this.heroController.InitForNewGame();

            var pos = this.heroController.transform.localPosition;
            pos.x = -3;
            this.heroController.transform.localPosition = pos;

            heroInfoPanel.Init(this.heroController);
        }

        /// <summary>
        /// Mirrors InitHero: the enemy is initialized, given quest stats, reset, and placed at
        /// local x = 3, so the two start 6 local units apart.
        /// </summary>
        private void InitEnemy()
        {
            this.enemyController.Initialize();
            FightingStatsHelper.InitEnemy(XQContext.ActiveQuest.QuestId, this.enemyController);
            this.enemyController.InitForNewGame();

            var pos = this.enemyController.transform.localPosition;
            pos.x = 3;
            this.enemyController.transform.localPosition = pos;

            this.enemyInfoPanel.Init(this.enemyController);
        }

        /// <summary>
        /// StopMoving is called while the controllers are still enabled; disabling the behaviours
        /// afterwards stops their Update calls. The info panels are hidden as well.
        /// </summary>
        protected void DisableUserIteraction()
        {
            this.IsInputEnabled = false;
            this.actionsPanel.SetControlsEnabled(false);

            this.heroController.StopMoving();
            this.enemyController.StopMoving();

            this.heroController.enabled = false;
            this.enemyController.enabled = false;

            this.heroInfoPanel.gameObject.SetActive(false);
            this.enemyInfoPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only the first death while the status is Normal counts. A hero death means game over;
        /// any other death means the hero has won.
        /// </summary>
        public void NotifyCharacterDeath(FightingBaseController controller)
        {
            if (this.GameStatus == GameStatuses.Normal)
            {
                this.FightCompleted(controller.IsHero);
            }
        }

        /// <summary>
        /// The status is switched first so that a second death arriving during this handling is
        /// ignored. For example, when the enemy dies, IsHero is false and isGameOver is false: the
        /// hero plays WinTrigger, the enemy plays DeathTrigger, and HandleGameComplete runs.
        /// </summary>
        void FightCompleted(bool isGameOver)
        {
            try
            {
                this.GameStatus = GameStatuses.GameOver;

                if (isGameOver)
                {
                    this.heroController.animatorSetTrigger("DeathTrigger");
                    this.enemyController.animatorSetTrigger("WinTrigger");
                }
                else
                {
                    this.heroController.animatorSetTrigger("WinTrigger");
                    this.enemyController.animatorSetTrigger("DeathTrigger");
                }

                this.DisableUserIteraction();

                if (isGameOver)
                {
                    ShowGameOver(XRes.GetString("gameFightGameOver"));
                }
                else
                {
                    HandleGameComplete();
                }

                // Started last because ShowGameOver and HandleGameComplete call ExitGame, which
                // stops every coroutine on this object and its children. A coroutine started
                // earlier would be cancelled.
                StartCoroutine(PlayGameCompleteSfx(isGameOver));
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// The loser's death sound plays first and the winner's sound one second of scaled time
        /// later.
        /// </summary>
        private IEnumerator PlayGameCompleteSfx(bool isGameOver)
        {
            if (isGameOver)
            {
                this.heroController.PlayDeathSfx();
            }
            else
            {
                this.enemyController.PlayDeathSfx();
            }

            yield return new WaitForSeconds(1.0f);

            if (isGameOver)
            {
                this.enemyController.PlayWinSfx();
            }
            else
            {
                this.heroController.PlayWinSfx();
            }
        }

        /// <summary>
        /// Time and music are paused or resumed together so that they never drift out of step.
        /// </summary>
        public void SetGamePaused(bool paused)
        {
            SetGameTimePaused(paused);

            if (paused)
            {
                PauseGameMusic();
            }
            else
            {
                ResumeGameMusic();
            }
        }

        /// <summary>
        /// The default freezes or restores Time.timeScale; subclasses may override how time is
        /// stopped.
        /// </summary>
        protected virtual void SetGameTimePaused(bool paused)
        {
            Time.timeScale = paused ? 0 : 1;
        }

        /// <summary>
        /// The game is paused before the window opens, and the result is reset to None before each
        /// show. If showing fails, the error is handled and the game is unpaused so it does not
        /// stay frozen with no window.
        /// </summary>
        private void ActionsPanel_PauseClicked()
        {
            try
            {
                this.SetGamePaused(true);

                this.pauseDlg.gameObject.SetActive(true);
                this.pauseDlg.DialogResult = GamePauseWindow.GamePausedDialogResults.None;
                this.pauseDlg.Show();
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
                this.SetGamePaused(false);
            }
        }

        /// <summary>
        /// Abandon, exit and settings each open another dialog and keep the game paused, leaving
        /// that dialog's close handler to unpause. Any other result, or an exception, unpauses in
        /// the finally block.
        /// </summary>
        private void PauseDlg_GamePauseWindowClosed(GamePauseWindow dlg, GamePauseWindow.GamePausedDialogResults result)
        {
            bool doUnpause = true;

            try
            {
                if (result == GamePauseWindow.GamePausedDialogResults.AbandonQuest)
                {
                    this.ShowAbandonQuestDialog();
                    doUnpause = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.ExitGame)
                {
                    ShowConfirmExitDialog();
                    doUnpause = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.Settings)
                {
                    this.ShowSettings();
                    doUnpause = false;
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
            finally
            {
                if (doUnpause)
                    this.SetGamePaused(false);
            }
        }

        private void ShowSettings()
        {
            this.settingsDlg.Show();
        }

        /// <summary>
        /// The return inside try still runs the finally block, so the game resumes whether or not
        /// quality changed or an error occurred.
        /// </summary>
        private void SettingsDlg_SettingsDialogClosed(bool result)
        {
            try
            {
                if (this.settingsDlg.IsQualityChanged)
                {
                    InitQualitySettings();
                }
                return;
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
            finally
            {
                this.SetGamePaused(false);
            }
        }

        /// <summary>
        /// A fresh dialog is built each time; it is destroyed and cleared in its close handler.
        /// </summary>
        private void ShowAbandonQuestDialog()
        {
            this.confirmAbandonDlg = CreateConfirmDialog(String.Empty, XRes.GetString("gameFightGiveUp"), ConfirmDialogSizes.Medium);
            this.confirmAbandonDlg.ConfirmDialogClosed += this.ConfirmAbandonDlg_ConfirmDialogClosed;
            this.confirmAbandonDlg.Show();
        }

        /// <summary>
        /// Play resumes whichever answer is chosen. On confirm, AbandonQuest runs first and may
        /// already have started a scene reload.
        /// </summary>
        void ConfirmAbandonDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                this.AbandonQuest();
            }

            this.SetGamePaused(false);

            DestroyDialog(confirmAbandonDlg);
            this.confirmAbandonDlg = null;
        }

        private void ShowConfirmExitDialog()
        {
            this.confirmExitDlg = CreateConfirmDialog(String.Empty, XRes.GetString("gameExitConfirm"), ConfirmDialogSizes.Medium);
            this.confirmExitDlg.ConfirmDialogClosed += this.ConfirmExitDlg_ConfirmDialogClosed;
            this.confirmExitDlg.Show();
        }

        /// <summary>
        /// On confirm the scene is left without unpausing, and OnDestroy restores timeScale. On
        /// cancel, play resumes.
        /// </summary>
        void ConfirmExitDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                this.ExitGame(true, true);
            }
            else
            {
                this.SetGamePaused(false);
            }

            DestroyDialog(confirmExitDlg);
            this.confirmExitDlg = null;
        }

        /// <summary>
        /// Acts only while a side quest is being played: the quest is abandoned and the fight scene
        /// reloaded. Otherwise nothing happens, from either the pause window or the game-over
        /// panel.
        /// </summary>
        private void AbandonQuest()
        {
            try
            {
                if (XQContext.IsPlayingSideQuest())
                {
                    XQContext.AbandonSideQuest(false);
                    this.ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Shuts down all running activity: music, input, coroutines on this object and its active
        /// children, CoroutineBehavior queues and every iTween animation. Each cleanup step has its
        /// own empty catch so that one failure cannot skip the later steps or the navigation. The
        /// two flags choose whether an interstitial is requested and whether the scene navigates
        /// back.
        /// </summary>
        private void ExitGame(bool doNavigateBack, bool requestInterstitial)
        {
            try
            {
                this.StopGameMusic();

                this.DisableUserIteraction();

                try
                {
                    StopAllCoroutines();
                    var mbs = GetComponentsInChildren<MonoBehaviour>();
                    foreach (var x in mbs)
                    {
                        x.StopAllCoroutines();
                    }
                }
                catch
                { }

                try
                {
                    CoroutineBehavior[] components = GetComponentsInChildren<CoroutineBehavior>();
                    foreach (CoroutineBehavior x in components)
                    {
                        x.Clear();
                    }
                }
                catch { }

                try
                {
                    iTween.Stop();
                }
                catch
                { }

                if (requestInterstitial)
                {
                    XQContext.RequestStandardInterstitial = true;
                }

                if (doNavigateBack)
                {
                    this.NavigateBack();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// Activity is stopped without leaving the scene, and the delayed coroutine is started
        /// afterwards so ExitGame does not cancel it.
        /// </summary>
        private void HandleGameComplete()
        {
            try
            {
                this.ExitGame(false, false);
                StartCoroutine(HandleGameCompleteDelayed());
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// After 3.5 s of scaled time, the leaving location is recorded, the active task is marked
        /// completed and the game scene is reloaded.
        /// </summary>
        private IEnumerator HandleGameCompleteDelayed()
        {
            yield return new WaitForSeconds(3.5f);

            try
            {
                XQContext.MovingFromLocationId = this.SceneLocationId;

                XQContext.ActiveTaskCompleted();

                ReloadGameScene();
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// The game-over state is saved and the death is recorded in stats and analytics
        /// immediately; the panel itself appears after the delay in ShowGameOverPanel.
        /// </summary>
        protected void ShowGameOver(string gameOverMessage)
        {
            try
            {
                ExitGame(false, false);

                XQContext.SaveGameOver();

                XQContext.Stats.StoreHeroDeath();
                AnalyticsHelper.LogGameOver();

                StartCoroutine(ShowGameOverPanel(gameOverMessage));
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        /// <summary>
        /// The 3.5 s wait runs while time is still unpaused. Only then are time and music paused,
        /// and the sound plays through the sound controller rather than the paused music.
        /// </summary>
        private IEnumerator ShowGameOverPanel(string gameOverMessage)
        {
            yield return new WaitForSeconds(3.5f);

            SetGamePaused(true);

            PlaySfx("Game/GameOver");
            gameOverPanel.ShowGameOver(gameOverMessage, false);
        }

        private void GameOverPanel_AbandonQuestClicked()
        {
            this.AbandonQuest();
        }

        /// <summary>
        /// When the slot's last save marks an act as completed, the player goes to act selection
        /// instead of replaying this fight. Otherwise the game scene is reloaded.
        /// </summary>
        private void GameOverPanel_ReloadLastSaveClicked()
        {
            try
            {

                if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.ActCompleted)
                {
                    this.ExitGame(false, false);
                    this.NavigateTo("ActSelectionScene", false);
                }
                else
                {
                    ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex);
            }
        }

        private void GameOverPanel_ExitGameClicked()
        {
            this.ExitGame(true, true);
        }

        /// <summary>
        /// Everything is stopped before navigating, so no coroutine or tween from this fight keeps
        /// running into the next scene.
        /// </summary>
        private void ReloadGameScene()
        {
            ExitGame(false, false);
            NavigateToGameScene(false);
        }

        /// <summary>
        /// Only x changes: the camera sits at the midpoint of the fighters' world x, and y and z
        /// are kept. For example, hero at -1 and enemy at 5 put the camera at x = 2.
        /// </summary>
        private void UpdateCamera()
        {
            var pos = this.mainCamera.transform.position;
            Vector3 heroPos = this.heroController.transform.position;
            Vector3 enemyPos = this.enemyController.transform.position;
            pos.x = (heroPos.x + enemyPos.x) / 2;
            this.mainCamera.transform.position = pos;
        }

        /// <summary>
        /// Sound failures are swallowed so that gameplay continues without the effect.
        /// </summary>
        public override void PlaySfx(string sfxName)
        {
            try
            {
                sounds.PlaySfx(sfxName);
            }
            catch
            { }
        }

        /// <summary>
        /// Must be run with StartCoroutine. The delay is in scaled time, so it does not elapse
        /// while the game is paused.
        /// </summary>
        public IEnumerator PlaySfxDelayed(string sfxName, float delay)
        {
            yield return new WaitForSeconds(delay);

            try
            {
                this.sounds.PlaySfx(sfxName);
            }
            catch
            { }
        }

        /// <summary>
        /// This and the other music wrappers log errors instead of throwing, so the pause, resume
        /// and exit paths continue even if music fails.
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

        private void PlayAutoGameMusic()
        {
            if (!string.IsNullOrEmpty(AutoGameMusicName))
            {
                this.SetCurrentMusic(AutoGameMusicName);
            }
        }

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
        /// skipFadeOut is passed through to the music controller, while the third argument is
        /// always false here.
        /// </summary>
        public void SetCurrentMusic(string musicName, bool skipFadeOut = false)
        {
            try
            {
                this.music.Play(musicName, skipFadeOut, false);
            }
            catch (Exception ex)
            {
                Debug.LogError("=== Error set current music: " + ex);
            }
        }

        /// <summary>
        /// Sets a 240 fps target, switches to quality level 6 with expensive changes applied, and
        /// turns on 8x multisample anti-aliasing.
        /// </summary>
        private void PrepareRecordMode()
        {
            Application.targetFrameRate = 240;
            QualitySettings.SetQualityLevel(6, true);
            QualitySettings.antiAliasing = 8;

            var camera = Camera.main;

            var beautify = camera.gameObject.GetComponent<Beautify>();
            // Child cameras get Beautify only when the main camera has it, and new instances copy
            // the main camera's profile; cameras that already have Beautify are left unchanged.
            if (beautify != null)
            {
                beautify.enabled = true;

                var cameras = this.gameObject.GetComponentsInChildren<Camera>(true);
                foreach (var cm in cameras)
                {
                    var cmBeautify = cm.gameObject.GetComponent<Beautify>();
                    if (cmBeautify == null)
                    {
                        var newScript = cm.gameObject.AddComponent<Beautify>();
                        newScript.profile = beautify.profile;
                    }
                }
            }

            // Touch regions and buttons are set so they no longer disable themselves when the
            // cursor is unlocked or the touch screen is inactive.
            var drs = this.gameObject.GetComponentsInChildren<DynamicRegion>(true);
            foreach (var x in drs)
            {
                x.disablingConditions.disableWhenCursorIsUnlocked = false;
                x.disablingConditions.disableWhenTouchScreenInactive = false;
                x.disablingConditions.mobileModeRelation = ControlFreak2.Internal.DisablingConditionSet.MobileModeRelation.ConditionlessOnMobileAndDisableOnPC;
            }

            var btns = this.gameObject.GetComponentsInChildren<TouchButton>(true);
            foreach (var x in btns)
            {
                x.disablingConditions.disableWhenCursorIsUnlocked = false;
                x.disablingConditions.disableWhenTouchScreenInactive = false;
                x.disablingConditions.mobileModeRelation = ControlFreak2.Internal.DisablingConditionSet.MobileModeRelation.ConditionlessOnMobileAndDisableOnPC;
            }

            // Each rig's switches are flagged as changed and reapplied so that the new disabling
            // conditions take effect.
            var rigs = this.gameObject.GetComponentsInChildren<InputRig>(true);
            foreach (var x in rigs)
            {
                x.rigSwitches.changed = true;
                x.ApplySwitches(true);
            }
        }
    }
}
