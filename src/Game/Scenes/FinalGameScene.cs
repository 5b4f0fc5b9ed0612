/*
 * Runs an end-of-game scene. Awake sets the time scale, the camera, a music object, fog and hidden
 * UI; Start plays a non-looping track and fades a black overlay out. Update counts scaled time
 * and, after 100 seconds, fades the overlay back to opaque and reveals the first text. A coroutine
 * then shows the second text and the exit button three seconds later. Exit works only after that
 * point, while skip works at any time; both tear down music, coroutines and tweens before
 * navigating back, and a flag stops this from running twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class FinalGameScene : BaseUIScene
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null whenever no live instance of this
        /// scene exists.
        /// </summary>
        public static FinalGameScene Instance = null;

        [HideInInspector]
        public Camera mainCamera;

        [HideInInspector]
        public MusicController music;

        protected ConfirmDialog confirmUnpauseDlg;

        public Text txtFinal1;
        public Text txtFinal2;

        public GameObject exitButton;
        public GameObject skipButton;

        public Image blackImage;

        Pegasus.PegasusManager pgManager;

        /// <summary>
        /// Alpha of blackImage, shared by the opening fade-out and the closing fade-in; each fade
        /// moves it from its start value until it crosses 0 or 1.
        /// </summary>
        float introAlpha;
        bool fadingOut;
        bool fadingFinal;
        bool flythoughCompleted;
        bool sceneCompleted;

        /// <summary>
        /// Seconds of scaled time, counted in timeCounter, before the closing fade begins.
        /// </summary>
        const float TIME_BEFORE_FADE_SECS = 100;
        float timeCounter;

        /// <summary>
        /// Set by the first exit or skip so that ExitGame runs at most once.
        /// </summary>
        bool exiting;

        public FinalGameScene() : base()
        {

        }

		protected override bool IsSceneMusicManaged
		{
			get
			{
				return true;
			}
		}

        protected string AutoGameMusicName
        {
            get
            {
                return "end-game";
            }
        }

        public override void Awake()
        {
            base.Awake();

            Instance = this;

            // Initialize scene objects
            InitSceneObjects();
        }

        /// <summary>
        /// The time scale is forced to 1 because timeCounter and the WaitForSeconds in FadeInFinal2
        /// both run on scaled time and would stall or race otherwise.
        /// </summary>
        void InitSceneObjects()
        {
            // Force timescale = 1
            Time.timeScale = 1;

            // Set reference to the main camera
            mainCamera = Camera.main;

            // Setup new GameMusic
            GameObject musicObj = new GameObject("GameMusic");
            // The music object is parented beside this scene object, not under it, so the
            // child-component sweeps in ExitGame do not reach it; StopGameMusic handles it
            // instead.
            musicObj.transform.parent = this.gameObject.transform.parent;
            music = musicObj.AddComponent<MusicController>();

            // Initialize game quality settings
            InitQualitySettings();

            pgManager = GetComponentInChildren<Pegasus.PegasusManager>();

            // Hide dialogs...
            SetActive (txtFinal1, false);
            SetActive (txtFinal2, false);
            SetActive (exitButton, false);
            // The skip button is visible only when the context flag allows the final scene to be
            // cancelled.
            SetActive (skipButton, XQContext.TmpEnableCancelFinalScene);
        }

        void OnDestroy()
        {
            // Resets the time scale again so that a changed scale does not carry into the next
            // scene.
            Instance = null;
            Time.timeScale = 1;

            XQHelper.CleanupMemory();
        }

        public override void Start()
        {
            base.Start();

            // Play automatic battle music...
            PlayAutoGameMusic();

            // Fade out intro...
            FadeOutIntro ();
        }

        void FadeOutIntro()
        {
            introAlpha = 1;
            fadingOut = true;
            // The overlay starts fully opaque, and Update lowers its alpha from here.
            SetActive (blackImage, true);
            blackImage.color = new Color (0, 0, 0, introAlpha);
        }

        void FadeInFinal()
        {
            introAlpha = 0;
            fadingFinal = true;
            SetActive (blackImage, true);
            blackImage.color = new Color (0, 0, 0, introAlpha);
        }

        public override void ButtonBackClicked()
        {
            // Back behaves like exit, so it does nothing until sceneCompleted is set, yet the Esc
            // key is still marked consumed.
            ButtonExitClicked();
            XQContext.IsEscKeyConsumed = true;
        }

        /// <summary>
        /// Initializes the quality settings... e.g. fog enabled/disabled
        /// </summary>
        void InitQualitySettings ()
        {
            try {

                bool fogEnabled = XQContext.IsFogEnabled ();
                if (! fogEnabled) {
                    RenderSettings.fog = false;
                }
                else {
                    RenderSettings.fog = true;
                }

            }
            catch (Exception e) {
                // On failure the fog setting is left as it was and only a debug log is written.
                LogHelper.LogDebug ("Error init quality: " + e);
            }
        }

        /// <summary>
        /// On click exit, go back to main menu...
        /// </summary>
        public void ButtonExitClicked()
        {
            // Exit is ignored until FadeInFinal2 has set sceneCompleted; skip below has no such
            // check.
            if ((sceneCompleted) && (! exiting)) {
                exiting = true;
                ExitGame ();
            }            
        }

        public void ButtonSkipClicked()
        {
            if (! exiting) {
                exiting = true;
                ExitGame ();
            }
        }

        void ExitGame ()
        {
            // Each cleanup step has its own try block, so one failure cannot prevent NavigateBack;
            // anything thrown outside them goes to HandleException.
            try {
                // Stop all game music...
                StopGameMusic ();

                // Disable script components on all children...
                try {
                    StopAllCoroutines ();
                    MonoBehaviour[] childrenMBs = GetComponentsInChildren<MonoBehaviour>(); 
                    foreach (MonoBehaviour childMB in childrenMBs) {
                        childMB.StopAllCoroutines ();
                    }
                }
                catch {
                }

                // Cleanup all pausable coroutines in child pausable behavior objects
                try {
                    CoroutineBehavior[] childrenCBs = GetComponentsInChildren<CoroutineBehavior>();
                    foreach (CoroutineBehavior childCB in childrenCBs) {
                        childCB.Clear ();
                    }
                }
                catch {
                }

                // Stop all iTweens...
                try {
                    iTween.Stop ();
                }
                catch {
                }

                NavigateBack ();
            } 
            catch (Exception ex) {
                HandleException (ex);
            }
        }

        protected override void Update ()
        {
            base.Update ();

            // Example: at 60 fps, about 6000 frames of 1/60 s each push the counter past 100 and
            // start the closing fade.
            timeCounter += Time.deltaTime;

            if ((!flythoughCompleted) && (timeCounter >= TIME_BEFORE_FADE_SECS)) {
                flythoughCompleted = true;
                FadeInFinal ();
            }

            if ((fadingOut) && (introAlpha > 0)) {
                // The step uses fixedDeltaTime once per rendered frame. With 0.02 the alpha drops
                // 0.01 per frame, so the fade-out takes about 100 frames.
                introAlpha -= Time.fixedDeltaTime * 0.5f;
                if (introAlpha <= 0) {
                    introAlpha = 0;
                    fadingOut = false;
                    SetActive (blackImage, false);
                } else {
                    blackImage.color = new Color (0, 0, 0, introAlpha);
                }
            }

            if ((fadingFinal) && (introAlpha < 1)) {
                // With a fixedDeltaTime of 0.02 the alpha rises 0.008 per frame, so the fade-in
                // takes about 125 frames.
                introAlpha += Time.fixedDeltaTime * 0.4f;
                if (introAlpha >= 1) {
                    introAlpha = 1;
                    fadingFinal = false;
                    // The alpha is clamped to exactly 1 so any overshoot does not reach the image.
                    blackImage.color = new Color (0, 0, 0, 1);
                    SetActive (txtFinal1, true);
                    FadeIn(txtFinal1, 2);
                    // Starts the second reveal stage. It runs once, because fadingFinal is cleared
                    // just above.
                    StartPausableCoroutine(FadeInFinal2());
                } else {
                    blackImage.color = new Color (0, 0, 0, introAlpha);
                }
            }
        }

        IEnumerator FadeInFinal2()
        {
            yield return new WaitForSeconds (3);
            // sceneCompleted is set before the exit button appears, so the first click on it is
            // accepted.
            sceneCompleted = true;
            SetActive (txtFinal2, true);
            SetActive (exitButton, true);
            FadeIn(txtFinal2, 1.5f);    
        }

        #region GameMusic

        public void StopGameMusic()
        {
            try
            {
                // Every music call is wrapped in a try block, so a missing or failing controller
                // only logs an error.
                music.Stop();
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        public void PauseGameMusic()
        {
            try
            {
                music.Pause();
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        public void ResumeGameMusic()
        {
            try
            {
                music.Resume();
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

		/// <summary>
		/// Starts the end-game track without a fade-out of the previous track, then turns off
		/// looping so the track plays once.
		/// </summary>
		void PlayAutoGameMusic()
		{
			SetCurrentMusic (AutoGameMusicName, true);
            music.SetNoLoop ();
		}

        public void SetCurrentMusic(string musicName, bool skipFadeOut = false)
        {
            try
            {
                music.Play(musicName, skipFadeOut, false);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("=== Error set current music: " + ex);
            }
        }            

        #endregion
    }
}
