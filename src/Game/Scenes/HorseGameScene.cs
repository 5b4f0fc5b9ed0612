/*
 * Runs one round of the horse game. Awake makes sure the scene's quest is active, then finds or
 * creates the camera controller, the player and enemy controllers and the UI panels, and wires
 * their events. Start initialises them with the save slot's hero. GameStatus starts at Intro,
 * which the intro countdown ends, and moves through Normal and Paused to GameOver.
 * NotifyCharacterDeath ends the round, works out score and gold, and after a delay shows the
 * game-over panel, whose buttons pay the gold and move on or reload. The pause flow sets time
 * scale to 0 through SetGamePaused, and closing its dialogs resumes play unless the player exits.
 */
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.Horse;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Controllers;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    /// <summary>
    /// Базовый класс для сцен-игр XQuest.
    /// </summary>
    public abstract class HorseGameScene : BaseUIScene
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it refers to this scene only while the scene
        /// is alive; a later scene's Awake replaces it.
        /// </summary>
        public static HorseGameScene Instance;

        /// <summary>
        /// ID местоположения сцены.
        /// </summary>
        public abstract string SceneLocationId { get; }

        /// <summary>
        /// ID квеста в который входит сцена.
        /// </summary>
        public abstract string SceneQuestId { get; }

        /// <summary>
        /// Сцена управляет музыкой?
        /// </summary>
        protected override bool IsSceneMusicManaged { get { return true; } }

        /// <summary>
        /// Статус игры.
        /// </summary>
        [HideInInspector]
        public GameStatuses GameStatus;

        /// <summary>
        /// Статусы игры.
        /// </summary>
        public enum GameStatuses
        {
            /// <summary>
            /// Вступительный эпизод.
            /// </summary>
            Intro,

            /// <summary>
            /// Обычное течение игры.
            /// </summary>
            Normal,

            /// <summary>
            /// Пауза.
            /// </summary>
            Paused,

            /// <summary>
            /// Финал игры.
            /// </summary>
            GameOver
        };

        /// <summary>
        /// Игра завершилась успешно.
        /// </summary>
        [HideInInspector]
        public bool GameOverIsSuccess;

        /// <summary>
        /// Счет игрока.
        /// </summary>
        int GameOverScore;

        /// <summary>
        /// Количество монет.
        /// </summary>
        int GameOverGold;

        /// <summary>
        /// Камера сцены.
        /// </summary>
        [HideInInspector]
        public Camera mainCamera;

        /// <summary>
        /// Taken from the main camera, or added to it, in InitSceneObjects; game over uses it to
        /// shake the view or stop following.
        /// </summary>
        [HideInInspector]
        public HorseCameraController cameraController;

        /// <summary>
        /// Герой управляемый игроком.
        /// </summary>
        [HideInInspector]
        public Hero hero;

        /// <summary>
        /// Контроллер главного героя.
        /// </summary>
        [HideInInspector]
        public HorsePlayerController playerController;

        /// <summary>
        /// Контроллер врага.
        /// </summary>
        [HideInInspector]
        public HorseEnemyController enemyController;

        /// <summary>
        /// Управление разрешено?
        /// </summary>
        [HideInInspector]
        public bool IsInputEnabled;

        /// <summary>
        /// Controller of sounds in scene.
        /// </summary>
        [HideInInspector]
        public SoundsController sounds;

        /// <summary>
        /// Контроллер музыки.
        /// </summary>
        [HideInInspector]
        public MusicController music;

        /// <summary>
        /// Its PauseClicked event opens the pause window, and DisableUserIteraction switches its
        /// controls off when the round ends or the game exits.
        /// </summary>
        protected HorseGameActionsPanel actionsPanel;

        /// <summary>
        /// These fields are filled in InitSceneObjects by finding an instance under the scene or
        /// building one from a prefab. The two confirm dialogs are the exception: they are created
        /// on demand and set back to null when closed. ButtonBackClicked ignores the key while the
        /// game-over panel or any of these dialogs is open.
        /// </summary>
        protected GamePauseWindow pauseDlg;
        protected SettingsDialog settingsDlg;
        protected HorseGameOverPanel gameOverPanel;
        protected ConfirmDialog confirmExitDlg;
        protected ConfirmDialog confirmAbandonDlg;
        protected HorseGameIntroCanvas canvasIntro;
        protected HorseGameScorePanel scorePanel;

        /// <summary>
        /// Название музыки по умолчанию при входе в сцену.
        /// </summary>
        protected virtual string AutoGameMusicName
        {
            // Played by PlayAutoGameMusic from Start; an override that returns null or an empty
            // name makes that call do nothing.
            get { return "game_hunt"; }
        }

        /// <summary>
        /// Created fresh in InitSceneObjects as a child of the scene object.
        /// </summary>
        [HideInInspector]
        public GameObject PatchesContainer;

        /// <summary>
        /// Read every frame by CheckGameComplete, which ends the round as a win once its
        /// CurrentPatchIdx reaches 8. It must sit on the scene object, since InitPlayer calls it
        /// without a null check.
        /// </summary>
        [HideInInspector]
        public PatchesRandomizerCS PatchesRandomizer;

        [HideInInspector]
        public CheckPointsMainCS CheckPointsMain;

        /// <summary>
        /// Its counts of spawned currency and obstacles raise the maximum score that CalculateScore
        /// divides by.
        /// </summary>
        [HideInInspector]
        public ElementsGeneratorCS ElementsGenerator;

        /// <summary>
        /// Base setup runs first, then Instance is published and the status starts at Intro. The
        /// quest check comes before InitSceneObjects, so the scene's quest is begun before any
        /// object is built.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Instance = this;

            // set "intro" status by default
            GameStatus = GameStatuses.Intro;

            // проверяем, что сцена вызвана с правильным заданием
            CheckActiveQuest();
            InitSceneObjects();
        }

        /// <summary>
        /// Restarts this scene's quest as the primary quest unless the context already has that
        /// quest active with an active task whose TaskId is 0 or below. For example, a matching
        /// quest sitting at task 2 is begun again.
        /// </summary>
        private void CheckActiveQuest()
        {
            if (XQContext.ActiveQuest == null || XQContext.ActiveQuest.QuestId != SceneQuestId
                || XQContext.ActiveTask == null || XQContext.ActiveTask.TaskId > 0)
            {
                XQContext.BeginPrimaryQuest(SceneQuestId);
            }
        }

        /// <summary>
        /// Time.timeScale is global and SetGamePaused sets it to 0, so it is reset to 1 before the
        /// round is built.
        /// </summary>
        private void InitSceneObjects()
        {
            // Time scale
            Time.timeScale = 1f;

            // Allow input in Update()
            IsInputEnabled = true;

            // Init objects:
            mainCamera = Camera.main;
            // Camera.main must exist here; a HorseCameraController already on it is reused,
            // otherwise one is added.
            cameraController = mainCamera.gameObject.GetComponent<HorseCameraController>();
            if (cameraController == null)
            {
                cameraController = mainCamera.gameObject.AddComponent<HorseCameraController>();
            }

            // Пополнятель уровней.
            PatchesRandomizer = this.GetComponent<PatchesRandomizerCS>();

            // Чек-поинты.
            CheckPointsMain = this.GetComponent<CheckPointsMainCS>();

            // Генератор обьектов.
            ElementsGenerator = this.GetComponent<ElementsGeneratorCS>();

            // Контейнер патчей.
            PatchesContainer = new GameObject("PATCHES");
            // Parented to the scene object, so it is destroyed along with it.
            PatchesContainer.transform.parent = base.transform;

            // Sounds controller.
            sounds = new SoundsController(base.gameObject);

            // Music controller.
            var musicGO = new GameObject("GameMusic");
            // The music object goes under the scene object's parent, not under the scene itself;
            // if the scene object is a root, the music object becomes a root too.
            musicGO.transform.parent = base.gameObject.transform.parent;
            music = musicGO.AddComponent<MusicController>();

            // Init players
            var heroControllers = base.GetComponentsInChildren<HorseHeroController>();
            // Every child carrying a HorseHeroController is removed together with its whole
            // GameObject; Unity finishes such destruction at the end of the frame.
            if (heroControllers != null && heroControllers.Length > 0)
            {
                foreach (var heroController in heroControllers)
                {
                    UnityEngine.Object.Destroy(heroController.gameObject);
                }
            }

            // A missing controller is only logged here; InitPlayer and the countdown handler then
            // call it without checks and would throw.
            playerController = GetComponentInChildren<HorsePlayerController>();
            if (playerController == null)
            {
                Debug.LogError("HorsePlayerController is MISSING!");
            }

            // The same rule as for the player controller applies; on a win, NotifyCharacterDeath
            // destroys the enemy and sets this field to null.
            enemyController = GetComponentInChildren<HorseEnemyController>();
            if (enemyController == null)
            {
                Debug.LogError("HorseEnemyController is MISSING!");
            }

            // init game-mode specific panels:
            actionsPanel = GetComponentInChildren<HorseGameActionsPanel>();
            // Each panel follows the same rule: an instance already under the scene wins,
            // otherwise a prefab is instantiated under this transform. The events are wired on
            // whichever instance is used.
            if (actionsPanel == null)
            {
                actionsPanel = LevelPrefabs.CreateInstance<HorseGameActionsPanel>(
                    "GameScene", "FIGHT_CONTROLS", gameObject.transform);
            }
            actionsPanel.PauseClicked += ActionsPanel_PauseClicked;

            scorePanel = GetComponentInChildren<HorseGameScorePanel>();
            if (scorePanel == null)
            {
                scorePanel = LevelPrefabs.CreateInstance<HorseGameScorePanel>(
                    "GameScene/HorseGame", "HorseGameScorePanel", gameObject.transform);
            }

            canvasIntro = GetComponentInChildren<HorseGameIntroCanvas>();
            if (canvasIntro == null)
            {
                canvasIntro = LevelPrefabs.CreateInstance<HorseGameIntroCanvas>(
                    "GameScene/HorseGame", "HorseGameCanvasIntro", gameObject.transform);
            }
            // The intro canvas is shown at once; its CountdownCompleted event starts both
            // controllers and sets the status to Normal.
            canvasIntro.gameObject.SetActive(true);
            canvasIntro.CountdownCompleted += CanvasIntro_CountdownCompleted;

            // Searched including inactive objects, then activated so that ShowGameOver can be
            // called on it later. Retry leads to ReloadGameScene, and Accept pays the gold first.
            gameOverPanel = GetComponentInChildren<HorseGameOverPanel>(true);
            if (gameOverPanel == null)
            {
                gameOverPanel = LevelPrefabs.CreateInstance<HorseGameOverPanel>(
                    "GameScene/HorseGame", "HorseGameGameOver", gameObject.transform);
            }
            gameOverPanel.gameObject.SetActive(true);
            gameOverPanel.RetryClicked += GameOverPanel_RetryClicked;
            gameOverPanel.AcceptClicked += GameOverPanel_AcceptClicked;

            // Looked up including inactive objects; its close event decides whether play resumes
            // or a follow-up dialog opens.
            pauseDlg = GetComponentInChildren<GamePauseWindow>(true);
            if (pauseDlg == null)
            {
                pauseDlg = LevelPrefabs.CreateUIInstance<GamePauseWindow>(
                    "GameScene/UI", gameObject.transform, 999, "CanvasPauseDlg", false);
            }
            pauseDlg.GamePauseWindowClosed += PauseDlg_GamePauseWindowClosed;

            settingsDlg = GetComponentInChildren<SettingsDialog>(true);
            if (settingsDlg == null)
            {
                settingsDlg = LevelPrefabs.CreateUIInstance<SettingsDialog>(
                    "GameScene/UI", gameObject.transform, 800, "CanvasSettingsDlg", false);
            }
            // Closing settings always unpauses the game, after fog is reapplied if the quality
            // setting changed.
            settingsDlg.SettingsDialogClosed += SettingsDlg_SettingsDialogClosed;

            InitQualitySettings();
        }

        /// <summary>
        /// Time.timeScale survives scene changes, so without the reset to 1 a scene destroyed while
        /// paused would leave the next one frozen.
        /// </summary>
        private void OnDestroy()
        {
            Instance = null;

            // Restore time scale
            Time.timeScale = 1f;

            XQHelper.CleanupMemory();
        }

        /// <summary>
        /// Runs after every Awake, so InitPlayer can rely on the controllers found or created
        /// there. The saved-progress notice shows only when requested, and then music starts.
        /// </summary>
        public override void Start()
        {
            base.Start();
            InitPlayer();

            if (XQContext.RequestShowProgressSaved)
            {
                DisplayGameSavedNotification();
            }

            // Music
            PlayAutoGameMusic();
        }

        private IEnumerator AutoModeWin()
        {
            CanvasIntro_CountdownCompleted();
            yield return new WaitForSeconds(1f);
            NotifyCharacterDeath(true);
        }

        /// <summary>
        /// Ends the intro: hides the canvas, sets Normal, then starts the player before launching
        /// the enemy.
        /// </summary>
        private void CanvasIntro_CountdownCompleted()
        {
            canvasIntro.gameObject.SetActive(false);
            GameStatus = GameStatuses.Normal;
            playerController.StartGame();
            enemyController.LaunchEnemy();
        }

        /// <summary>
        /// While any dialog or the game-over panel is open, the key is ignored and not marked
        /// consumed. Otherwise, unless the round is over, the game is paused to show the exit
        /// menus, and the key is marked consumed.
        /// </summary>
        public override void ButtonBackClicked()
        {
            if (gameOverPanel != null && gameOverPanel.IsOpen) { return; }
            if (pauseDlg != null && pauseDlg.IsOpen) { return; }
            if (settingsDlg != null && settingsDlg.IsOpen) { return; }
            if (confirmExitDlg != null && confirmExitDlg.IsOpen) { return; }
            if (confirmAbandonDlg != null && confirmAbandonDlg.IsOpen) { return; }

            if (GameStatus != GameStatuses.GameOver)
            {
                ActionsPanel_PauseClicked(); // pause to show exit menus
            }

            // отмечаем, что дальше по цепочке эту команду обрабатывать не нужно
            XQContext.IsEscKeyConsumed = true;
        }

        /// <summary>
        /// Copies the context's fog setting into RenderSettings.fog; failures go to LogDebug, which
        /// writes nothing, so they pass silently.
        /// </summary>
        private void InitQualitySettings()
        {
            try
            {
                bool isFogEnabled = XQContext.IsFogEnabled();
                if (!isFogEnabled)
                {
                    RenderSettings.fog = false;
                }
                else
                {
                    RenderSettings.fog = true;
                }
            }
            catch (Exception ex)
            {
                // игнорим ошибки инитализации, не критично
                LogHelper.LogDebug("Error init quality: " + ex);
            }
        }

        /// <summary>
        /// Инициализация главного героя.
        /// </summary>
        private void InitPlayer()
        {
            // Each component below is used without a null check, so the scene must carry
            // CheckPointsMainCS, PatchesRandomizerCS and both controllers; the player controller
            // receives the save slot's hero.
            hero = XQContext.Slot.Hero;

            CheckPointsMain.Initialize();

            PatchesRandomizer.Initialize();

            playerController.Initialize(hero);

            enemyController.Initialize();
        }

        /// <summary>
        /// Запрещает пользователю доступ к JoyStick-у и к ControlLayout-у.
        /// </summary>
        protected void DisableUserIteraction()
        {
            // IsInputEnabled is set back to true only by InitSceneObjects.
            IsInputEnabled = false;
            actionsPanel.SetControlsEnabled(false);
        }

        /// <summary>
        /// Спотыкания игрока.
        /// </summary>
        public void ProcessStumble()
        {
            // A stumble makes the enemy chase and gives the camera the shake called with false; a
            // loss uses the one called with true.
            enemyController.ChasePlayer();
            cameraController.Shake(false);
        }

        /// <summary>
        /// Умер персонаж и сцена обрабатывает это событие.
        /// </summary>
        /// <param name="isSuccess">Игрок выиграл или проиграл?</param>
        public void NotifyCharacterDeath(bool isSuccess)
        {
            // The GameOver check makes this take effect once per round: CheckGameComplete calls it
            // every frame after the last patch, and later calls do nothing.
            try
            {
                if (GameStatus != GameStatuses.GameOver)
                {
                    if (!isSuccess)
                    {
                        // On a loss the enemy handles the player's death; on a win the enemy is
                        // destroyed and nulled, which is why later code checks enemyController for
                        // null.
                        enemyController.PlayerDead();

                        cameraController.Shake(true);
                    }
                    else
                    {
                        playerController.PlaySuccessSfx();

                        cameraController.StopFollowing();
                        Destroy(enemyController.gameObject);
                        enemyController = null;
                    }

                    // GameOverIsSuccess must be set before CalculateScore, which reads it to add
                    // the win bonus.
                    GameStatus = GameStatuses.GameOver;
                    GameOverIsSuccess = isSuccess;
                    CalculateScore();
                    DisableUserIteraction();

                    // запускаем корутинные процессы
                    StartCoroutine(ShowGameOverPanel());
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private IEnumerator PlayGameCompleteSfx(bool isGameOver)
        {
            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Переключение игровой сцены в режим паузы. 
        /// </summary>
        /// <param name="paused">TRUE -- сцена на паузе, FALSE -- сцена возвращается в обычный режим.</param>
        public void SetGamePaused(bool paused)
        {
            // Time scale 0 freezes scaled time, including WaitForSeconds coroutines. Once the
            // round is over the status stays GameOver, so ShowGameOverPanel can pause without
            // changing it.
            Time.timeScale = paused ? 0 : 1;
            if (GameStatus != GameStatuses.GameOver)
            {
                GameStatus = paused ? GameStatuses.Paused : GameStatuses.Normal;
            }

            // music ctrl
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
        /// The dialog result is reset to None before the window is shown; if showing fails, the
        /// game is unpaused so play does not stay frozen.
        /// </summary>
        private void ActionsPanel_PauseClicked()
        {
            try
            {
                SetGamePaused(true);

                pauseDlg.gameObject.SetActive(true);
                pauseDlg.DialogResult = GamePauseWindow.GamePausedDialogResults.None;
                pauseDlg.Show();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                SetGamePaused(false);
            }
        }

        private void PauseDlg_GamePauseWindowClosed(GamePauseWindow dlg, GamePauseWindow.GamePausedDialogResults result)
        {
            // Closing the window while the status is still Intro changes nothing here.
            if (GameStatus == GameStatuses.Intro)
            {
                return;
            }

            // Choosing abandon, exit or settings opens another dialog and leaves the game paused
            // for that dialog's own close handler to resume. Any other result, or an exception,
            // resumes play in finally, which also runs after the return below.
            bool doResume = true;

            try
            {
                if (result == GamePauseWindow.GamePausedDialogResults.AbandonQuest)
                {
                    ShowAbandonQuestDialog();
                    doResume = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.ExitGame)
                {
                    ShowConfirmExitDialog();
                    doResume = false;
                }
                else if (result == GamePauseWindow.GamePausedDialogResults.Settings)
                {
                    ShowSettings();
                    doResume = false;
                }

                // восстанавливаем режим игры
                return;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                if (doResume)
                {
                    SetGamePaused(false);
                }
            }
        }

        private void ShowSettings()
        {
            settingsDlg.Show();
        }

        private void SettingsDlg_SettingsDialogClosed(bool result)
        {
            try
            {
                if (settingsDlg.IsQualityChanged)
                {
                    InitQualitySettings();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                SetGamePaused(false);
            }
        }

        /// <summary>
        /// A new confirm dialog is built each time and destroyed by its close handler.
        /// </summary>
        private void ShowAbandonQuestDialog()
        {
            confirmAbandonDlg = CreateConfirmDialog(
                string.Empty,
                XRes.GetString("gameHorseSkip"),
                ConfirmDialogSizes.Medium);

            confirmAbandonDlg.ConfirmDialogClosed += ConfirmAbandonDlg_ConfirmDialogClosed;
            confirmAbandonDlg.Show();
        }

        /// <summary>
        /// Confirming abandon counts the round as a loss. The game is then unpaused either way,
        /// which ShowGameOverPanel needs, because its WaitForSeconds counts scaled time and would
        /// not finish at time scale 0.
        /// </summary>
        private void ConfirmAbandonDlg_ConfirmDialogClosed(global::Zenvodor.XQuestARPG1.Controls.ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                AbandonQuest();
            }

            SetGamePaused(false);
            DestroyDialog(confirmAbandonDlg);
            confirmAbandonDlg = null;
        }

        private void ShowConfirmExitDialog()
        {
            confirmExitDlg = CreateConfirmDialog(
                string.Empty,
                XRes.GetString("gameExitConfirm"),
                ConfirmDialogSizes.Medium);

            confirmExitDlg.ConfirmDialogClosed += ConfirmExitDlg_ConfirmDialogClosed;
            confirmExitDlg.Show();
        }

        /// <summary>
        /// Confirming exit leaves time paused and navigates back with an interstitial request, and
        /// OnDestroy later restores the time scale. Cancelling resumes play, and the dialog is
        /// destroyed either way.
        /// </summary>
        private void ConfirmExitDlg_ConfirmDialogClosed(global::Zenvodor.XQuestARPG1.Controls.ConfirmDialog dlg, bool result)
        {
            if (result)
            {
                ExitGame(true, true);
            }
            else
            {
                SetGamePaused(false);
            }

            DestroyDialog(confirmExitDlg);
            confirmExitDlg = null;
        }

        private void AbandonQuest()
        {
            try
            {
                NotifyCharacterDeath(false);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Выходим из игры.
        /// </summary>
        private void ExitGame(bool doNavigateBack, bool requestInterstitial = true)
        {
            // Each cleanup step sits in its own swallowed try, so one failure cannot skip the
            // rest. Retry calls this with false, false to clean up without navigating back or
            // requesting an interstitial.
            try
            {
                // stop music
                StopGameMusic();

                // запрещаем доступ к эф. Joystick и эф. Jump
                DisableUserIteraction();

                // Preventive: Stop running coroutines.
                try
                {
                    this.StopAllCoroutines();
                    // GetComponentsInChildren also returns this scene component and, by default,
                    // only active behaviours.
                    var monoBehaviours = this.GetComponentsInChildren<MonoBehaviour>();
                    foreach (var mb in monoBehaviours)
                    {
                        mb.StopAllCoroutines();
                    }
                }
                catch { }

                // clean pending coroutines
                try
                {
                    var cbehaviours = this.GetComponentsInChildren<CoroutineBehavior>();
                    foreach (var cb in cbehaviours)
                    {
                        cb.Clear();
                    } 
                }
                catch { }

                // clean running tween
                try
                {
                    // iTween.Stop with no arguments stops every iTween in the scene, not just
                    // those under this object.
                    iTween.Stop();
                }
                catch { }

                // запрашиваем показ interstitial
                if (requestInterstitial)
                {
                    XQContext.RequestStandardInterstitial = true;
                }

                // возвращаемся в локацию
                if (doNavigateBack)
                {
                    NavigateBack();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Score becomes a percentage of a maximum: maxScore = 2130 + currency*30*0.95 +
        /// obstacles*100*0.2, with each part rounded by Convert.ToInt32. With 40 currency items and
        /// 10 obstacles, maxScore is 2130 + 1140 + 200 = 3470, so a score of 1735 gives 50, or 60
        /// after the win bonus. That value goes to GetHorseQuestReward, whose result becomes
        /// GameOverGold.
        /// </summary>
        private void CalculateScore()
        {
            GameOverScore = playerController.CurrentScore;

            int maxScore = 2130;
            maxScore += Convert.ToInt32(ElementsGenerator.CurrencySpawned * 30 * 0.95f);
            maxScore += Convert.ToInt32(ElementsGenerator.ObstaclesSpawned * 100 * 0.2f);

            float rewardScore = (float)(GameOverScore * 100) / maxScore;

            // если уровень пройден, то добавляем бонус
            if (GameOverIsSuccess)
            {
                rewardScore = rewardScore + 10;
            }

            GameOverGold = QuestsHelper.GetHorseQuestReward(XQContext.Hero, XQContext.ActiveQuest.Info, rewardScore);
        }

        /// <summary>
        /// The 3.5 second wait runs in scaled time, so it stalls while the game is paused. Both
        /// controllers are then disabled, the enemy only if it still exists, and the game is paused
        /// under the panel.
        /// </summary>
        private IEnumerator ShowGameOverPanel()
        {
            yield return new WaitForSeconds(3.5f);

            if (playerController != null) { playerController.enabled = false; }
            if (enemyController != null) { enemyController.enabled = false; }

            SetGamePaused(true);
            playerController.PlayCompleteSfx();
            gameOverPanel.ShowGameOver(GameOverIsSuccess, GameOverScore, GameOverGold);
        }

        /// <summary>
        /// Gold is credited only here, not on retry. If completing the task also completes the act,
        /// the result is stored in the context and ActCompleteScene opens; otherwise the scene
        /// reloads.
        /// </summary>
        private void GameOverPanel_AcceptClicked()
        {
            try
            {
                // Gold
                XQContext.Slot.PlayerGold += GameOverGold;

                // Проверяем, не выполнены ли все задания в акте
                XQConsts.TaskCompletedResult result = XQContext.ActiveTaskCompleted();

                if (result != null && result.IsActCompleted)
                {
                    // отмечаем результат завершения акта
                    XQContext.ActCompletedResult = result;

                    NavigateTo("ActCompleteScene", false);
                }
                else
                {
                    ReloadGameScene();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Retry reloads without crediting GameOverGold.
        /// </summary>
        private void GameOverPanel_RetryClicked()
        {
            try
            {
                ReloadGameScene();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// ExitGame runs with both flags false, so it only stops music, input, coroutines and
        /// tweens, and NavigateToGameScene does the navigation.
        /// </summary>
        private void ReloadGameScene()
        {
            ExitGame(false, false);
            NavigateToGameScene(false);
        }

        /// <summary>
        /// Each frame checks for the win threshold before refreshing the score label.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckGameComplete();
            UpdateCurrentScore();
        }

        private void CheckGameComplete()
        {
            try
            {
                // Reaching patch 8 or beyond is a win; errors go to LogDebug, which writes
                // nothing.
                if (PatchesRandomizer.CurrentPatchIdx >= 8)
                {
                    NotifyCharacterDeath(true);    
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Запрашивает увеличение надписи счета.
        /// </summary>
        public void ZoomCurrentScore()
        {
            scorePanel.RequestZoom();
        }

        /// <summary>
        /// After game over the label shows GameOverScore, fixed at the end of the round, instead of
        /// the player's live score.
        /// </summary>
        private void UpdateCurrentScore()
        {
            if (GameStatus == GameStatuses.GameOver)
            {
                scorePanel.SetScore(GameOverScore);
            }
            else
            {
                scorePanel.SetScore(playerController.CurrentScore);
            }
        }

        // Sounds & Music controls.

        /// <summary>
        /// Воспроизводит стандартный звуковой эффект во время игры.
        /// </summary>
        /// <param name="sfxName">Имя звукового эффекта.</param>
        public override void PlaySfx(string sfxName)
        {
            // Sound failures are swallowed so that gameplay calls never fail because of audio.
            try
            {
                sounds.PlaySfx(sfxName);
            }
            catch { }
        }

        /// <summary>
        /// Воспроизводит стандартный звуковой эффект во время игры с задержкой.
        /// </summary>
        /// <param name="sfxName">Имя звукового эффекта.</param>
        /// <param name="delay">Задержка в секундах.</param>
        public IEnumerator PlaySfxDelayed(string sfxName, float delay)
        {
            // Must be started with StartCoroutine to run; the delay counts scaled time, so a pause
            // stretches it.
            yield return new WaitForSeconds(delay);
            try
            {
                sounds.PlaySfx(sfxName);
            }
            catch { }
        }

        /// <summary>
        /// Останавливает воспроизведение музыки текущей сцены.
        /// </summary>
        public void StopGameMusic()
        {
            // These music wrappers log errors instead of throwing, so pause, resume and exit carry
            // on even when the music controller fails.
            try
            {
                music.Stop();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Приостановка воспроизведения музыки сцены.
        /// </summary>
        public void PauseGameMusic()
        {
            try
            {
                music.Pause();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Возобновление приостановленного воспроизведения музыки сцены.
        /// </summary>
        public void ResumeGameMusic()
        {
            try
            {
                music.Resume();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Воспроизведение музыки с затиханием предыдущей (auto-mode).
        /// </summary>
        private void PlayAutoGameMusic()
        {
            if (!String.IsNullOrEmpty(AutoGameMusicName))
            {
                SetCurrentMusic(AutoGameMusicName);
            }
        }

        /// <summary>
        /// Воспроизведение текущей музыки.
        /// </summary>
        public void PlayCurrentMusic()
        {
            try
            {
                music.Play();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Смена и воспроизведение музыки.
        /// </summary>
        public void SetCurrentMusic(string musicName, bool skipFadeOut = false)
        {
            try
            {
                music.Play(musicName, skipFadeOut, false);
            }
            catch (Exception ex)
            {
                Debug.LogError("=== Error set current music: " + ex);
            }
        }

        /// <summary>
        /// Подготавливаем игровой уровень для для записи видео.
        /// </summary>
        private void PrepareRecordMode()
        {
            // Globals
            Application.targetFrameRate = 240;
            QualitySettings.SetQualityLevel(6, true);
            QualitySettings.antiAliasing = 8;

            // Cameras
            var mainCam = Camera.main;
            var beauty = mainCam.gameObject.GetComponent<BeautifyEffect.Beautify>();
            if (beauty != null)
            {
                beauty.enabled = true;

                var cameras = gameObject.GetComponentsInChildren<Camera>(true);
                foreach (var cam in cameras)
                {
                    var beauty2 = cam.gameObject.GetComponent<BeautifyEffect.Beautify>();
                    if (beauty2 == null)
                    {
                        beauty2 = cam.gameObject.AddComponent<BeautifyEffect.Beautify>();
                        beauty2.profile = beauty.profile;
                    }
                }
            }

            // Controls
            var drs = gameObject.GetComponentsInChildren<ControlFreak2.DynamicRegion>(true);
            foreach (var dr in drs)
            {
                dr.disablingConditions.disableWhenCursorIsUnlocked = false;
                dr.disablingConditions.disableWhenTouchScreenInactive = false;
                dr.disablingConditions.mobileModeRelation = ControlFreak2.Internal.DisablingConditionSet.MobileModeRelation.InEither;
            }

            var ttbs = gameObject.GetComponentsInChildren<ControlFreak2.TouchButton>(true);
            foreach (var ttb in ttbs)
            {
                ttb.disablingConditions.disableWhenCursorIsUnlocked = false;
                ttb.disablingConditions.disableWhenTouchScreenInactive = false;
                ttb.disablingConditions.mobileModeRelation = ControlFreak2.Internal.DisablingConditionSet.MobileModeRelation.InEither;
            }

            var irs = gameObject.GetComponentsInChildren<ControlFreak2.InputRig>(true);
            foreach (var ir in irs)
            {
                ir.rigSwitches.changed = true;
                ir.ApplySwitches(true);
            }
        }
    }
}
