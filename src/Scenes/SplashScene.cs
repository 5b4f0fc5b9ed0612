/*
 * Shows a splash screen and then loads the main menu, first making sure on Android that the main
 * expansion file exists and downloading it if not. Start clears the log text and either starts
 * LoadMainScene at once or, when a download began, a polling coroutine that starts it once the
 * file appears and loads. LoadMainScene initializes the context and begins an async load with
 * activation held back. It then waits a minimum display time, fades the logo and activates the
 * scene; if the async load cannot start, it falls back to a synchronous load.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class SplashScene : BaseUIScene
    {
        protected override string SceneMusic => "main-menu-1";

        public UnityEngine.UI.Text txtLog;
        public Image logoImage;

        private const float MIN_SHOW_TIME_SEC = 3;
        private const float SPLASH_FADE_OUT_TIME = 0.6f;

        /// <summary>
        /// Set by CheckOBB and reused by the polling coroutine.
        /// </summary>
        private string expPath;

        /// <summary>
        /// Empty override, so the base Awake does not run; base Start runs later, from Initialize,
        /// after XQContext.Initialize.
        /// </summary>
        public override void Awake()
        {
        }

        public override void Start()
        {
            InitUI();
            // LoadMainScene starts here only when CheckOBB did not begin a download.
            if (CheckOBB()) StartCoroutine(LoadMainScene());
        }

        private void InitUI()
        {
            txtLog.text = string.Empty;
            SetActive(txtLog, true);
        }

        #region Events

        public override void ButtonBackClicked()
        {
        }

        #endregion

        #region Public methods

        private void Initialize()
        {
            XQContext.Initialize();

            base.Start();
        }

        /// <summary>
        /// Activation is held back so the main menu cannot replace the splash before 3 s of display
        /// and the 0.6 s fade have passed, about 3.6 s in all.
        /// </summary>
        IEnumerator LoadMainScene()
        {
            AsyncOperation async = null;

            Initialize();
            try
            {
                async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainMenuScene", UnityEngine.SceneManagement.LoadSceneMode.Single);
                async.allowSceneActivation = false;
            }
            catch (System.Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
                LoadMainSceneManually();
                yield break;
            }


            yield return new WaitForSeconds(MIN_SHOW_TIME_SEC);

            try
            {
                // A failed fade is ignored so the scene still activates.
                LeanTween.alpha(logoImage.rectTransform, 0, SPLASH_FADE_OUT_TIME);
            }
            catch
            {

            }

            yield return new WaitForSeconds(SPLASH_FADE_OUT_TIME);

            // If async is still null, the scene loads synchronously instead.
            if (async != null)
            {
                async.allowSceneActivation = true;
            }
            else
            {
                LoadMainSceneManually();
            }
        }

        private void LoadMainSceneManually()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenuScene", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }

        #region Check OBB

        /// <summary>
        /// Returns false only when the expansion download was started; missing external storage
        /// just shows a message, and errors are logged, and both of these return true.
        /// </summary>
        private bool CheckOBB()
        {
            try
            {
                if (GooglePlayDownloader.RunningOnAndroid())
                {
                    expPath = GooglePlayDownloader.GetExpansionFilePath();
                    if (expPath == null)
                    {
                        txtLog.text = "External storage not available.";
                    }
                    else
                    {
                        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                        if (mainPath == null)
                        {
                            txtLog.text = "Downloading extension file...";
                            GooglePlayDownloader.FetchOBB();
                            StartCoroutine(LoadSceneAfterObb());

                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error check OBB: " + ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Polls every 0.5 s, with no limit, until the main expansion path exists, then loads it;
        /// on error the message stays and the main menu is not loaded.
        /// </summary>
        IEnumerator LoadSceneAfterObb()
        {
            string mainPath = null;
            do
            {
                yield return new WaitForSeconds(0.5f);

                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            } while (mainPath == null);

            string fileUrl = "file://" + mainPath;
            WWW www = WWW.LoadFromCacheOrDownload(fileUrl, 0);

            yield return www;

            if (www.error != null)
            {
                txtLog.text = "Error: " + www.error;
            }
            else
            {
                StartCoroutine(LoadMainScene());
                txtLog.text = "Download OK...";
            }
        }

        #endregion

        #endregion
    }
}
