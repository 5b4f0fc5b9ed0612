/*
 * Base behaviour for UI scenes. Awake resets time, adds a sound source and initializes the game
 * context; Start then adjusts canvas scaling on tall screens, starts or stops music, sets up scene
 * UI and may show a queued interstitial ad. Navigation keeps a stack of scene names in XQContext,
 * guards each load with isInTransition and undoes stack changes when a load fails. Confirm, alert
 * and purchase dialogs come from lazily loaded prefabs and are held in fields, and Update checks
 * those fields so that Escape triggers back navigation only while no dialog is open.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Items.Base
{
    public class BaseUIScene : BaseUI
    {
        /// <summary>
        /// Set when a scene load starts and cleared only if the load returns false or throws. After
        /// a successful start it stays set, so further navigation and Escape handling are ignored
        /// while the scene changes.
        /// </summary>
        protected bool isInTransition = false;

        public enum ConfirmDialogSizes { Small, Medium, Large };

        /// <summary>
        /// Update checks these references to suppress Escape. They are cleared by
        /// DestroyConfirmDialog and by the close handlers below.
        /// </summary>
        protected ConfirmDialog baseConfirmDlg = null;
        protected ConfirmDialog baseAlertDlg = null;
        protected IAPDialog iapDlg = null;

        protected AudioSource sfx = null;

        /// <summary>
        /// Prefab caches, filled on first use by the matching properties.
        /// </summary>
        private GameObject _winConfirmPrefab = null;
        private GameObject _winAlertPrefab = null;
        private GameObject _iapDialogPrefab = null;

        /* START - Methods to be overrided by child scenes */

        #region Scene Music

        protected virtual bool IsSceneMusicManaged
        {
            // When this is false, Start plays SceneMusic at SceneMusicVolume. A child returning
            // true makes Start stop whatever music is playing instead.
            get { return false; }
        }

        protected virtual string SceneMusic
        {
            // A null or empty name leaves current playback untouched when IsSceneMusicManaged is
            // false.
            get { return null; }
        }

        protected virtual float SceneMusicVolume
        {
            get { return 0.85f; }
        }

        #endregion

        /// <summary>
        /// The value is assigned to CanvasScaler.matchWidthOrHeight, where 0 matches width and 1
        /// matches height, but only for scalers that lean toward width on high-ratio screens. 0.9
        /// makes those canvases follow screen height almost fully, and a child can return a
        /// different value per canvas name.
        /// </summary>
        protected virtual float GetHighRatioScaler(string canvasName)
        {
            return 0.9f;
        }

        /* END - Methods to be overrided by child scenes */

        /* START - MonoBehaviour methods */

        public virtual void Awake()
        {
            InitSceneObjects();

            //Init game context
            XQContext.Initialize();
        }

        private void InitSceneObjects()
        {
            // Restores normal speed in case an earlier scene left time paused or slowed, because
            // timeScale persists across scene loads.
            Time.timeScale = 1.0f;

            sfx = GameUtils.AddSfxSource(gameObject);
        }

        public virtual void Start()
        {
            InitBaseUI();

            CheckScreenRatio();

            // Music failures are logged and swallowed so that scene UI setup and the ad check
            // still run.
            try
            {
                InitMusicManager();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }

            UIHelper.InitSceneUI();

            CheckInterstitials();
        }

        private void InitBaseUI()
        {
        }

        private void CheckScreenRatio()
        {
            try
            {
                // Only scalers below 0.5 are changed, inactive canvases included. With the default
                // value, a scaler at 0 becomes 0.9, while one at 0.5 or 1 stays as it is.
                if (XQContext.IsScreenHighRatio)
                {
                    CanvasScaler[] scalers = gameObject.GetComponentsInChildren<CanvasScaler>(true);
                    foreach(var scaler in scalers)
                    {
                        if(scaler.matchWidthOrHeight < 0.5f)
                        {
                            scaler.matchWidthOrHeight = GetHighRatioScaler(scaler.gameObject.name);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        private void CheckInterstitials()
        {
            try
            {
                // The finally block clears the request whatever happens, so a queued interstitial
                // is attempted at most once even if showing it throws.
                if (XQContext.RequestStandardInterstitial && XQContext.IsAdsEnabled)
                {
                    AdShowNonRewarded("video", 0.3f);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
            finally
            {
                XQContext.RequestStandardInterstitial = false;
            }
        }

        private void InitMusicManager()
        {
            if(!IsSceneMusicManaged)
            {
                if (!string.IsNullOrEmpty(SceneMusic))
                {
                    // A missing music manager is logged rather than thrown, so Start carries on.
                    if(MusicManager.Instance != null)
                    {
                        MusicManager.Instance.PlayMusic(SceneMusic, SceneMusicVolume);
                    }
                    else
                    {
                        Debug.LogError("Music manager is NULL?!");
                    }
                    
                }
            }
            else
            {
                MusicStop();
            }

        }

        protected GameObject WinConfirmPrefab
        {
            get
            {
                // Resources.Load returns null for a missing path, so a failed load is retried on
                // each access instead of being cached.
                if(_winConfirmPrefab == null) {
                    _winConfirmPrefab = Resources.Load("UI/CanvasWindowConfirmAlt") as GameObject;
                }
                return _winConfirmPrefab;
            }
        }

        protected GameObject WinAlertPrefab
        {
            get
            {
                if(_winAlertPrefab == null) {
                    _winAlertPrefab = Resources.Load("UI/CanvasWindowAlertAlt") as GameObject;
                }
                return _winAlertPrefab;
            }
        }

        protected GameObject IAPDialogPrefab
        {
            get {
                if (_iapDialogPrefab == null) {
                    _iapDialogPrefab = Resources.Load("GameScene/UI/Canvas_WindowIAPConsumables") as GameObject;
                }
                return _iapDialogPrefab;
            }
        }

        protected string GetSceneName()
        {
            // Runtime name of the concrete scene class. NavigateTo pushes this name onto the
            // stack, and NavigateBack later passes it to LoadLevel.
            return GetType().Name;
        }

        /// <summary>
        /// Default checking for currently raised ESC key status and/or open confirmation dialog prior to any hit on CLOSE/BACK button in each scene
        /// </summary>
        protected virtual void Update()
        {
            // Reset every frame before any early return, so the flag never carries over from the
            // previous frame.
            XQContext.IsEscKeyConsumed = false;

            // While any tracked dialog is open, Escape is ignored here and no back navigation
            // happens.
            if (baseConfirmDlg != null && baseConfirmDlg.IsOpen)
            {
                return;
            }

            if(baseAlertDlg != null && baseAlertDlg.IsOpen)
            {
                return;
            }

            if (iapDlg != null && iapDlg.IsOpen)
            {
                return;
            }

            if (!isInTransition)
            {
                // GetKeyUp fires once, on release, so holding Escape down triggers a single back
                // navigation.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    ButtonBackClicked();
                }
            }
            
        }

        public virtual void ButtonBackClicked()
        {
            NavigateBack();
        }

        #region Navigation Methods

        public void NavigateBack()
        {
            try
            {
                if(!isInTransition)
                {
                    if (XQContext.ScenesStack.Count > 0)
                    {
                        // The name is popped before loading. NavigateBack(string) pushes it again
                        // if the load fails.
                        string previousSceneName = XQContext.ScenesStack.Pop();
                        NavigateBack(previousSceneName);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Example: with the stack holding Main then Map, NavigateBack pops Map. If LoadLevel
        /// returns false or throws, Map is pushed again, so the stack is unchanged and
        /// isInTransition is cleared for a retry. The name passed in is pushed back even when it
        /// did not come from the stack.
        /// </summary>
        public void NavigateBack(string sceneName)
        {
            try
            {
                if (!isInTransition)
                {
                    isInTransition = true;

                    Time.timeScale = 1.0f;
                    
                    if(!Zenvodor.XQuestARPG1.Engine.UI.SceneFaderHelper.LoadLevel(sceneName, true))
                    {
                        XQContext.ScenesStack.Push(sceneName);

                        isInTransition = false;
                    }
                }
            }
            catch (Exception ex)
            {
                isInTransition = false;
                XQContext.ScenesStack.Push(sceneName);
                HandleException(ex);
            }
        }

        public void NavigateTo(string sceneName)
        {
            NavigateTo(sceneName, false);
        }

        /// <summary>
        /// With keepCurrentScene set, the current class name is pushed first so NavigateBack can
        /// return here. A load that returns false pops that name again and clears isInTransition. A
        /// thrown exception clears the flag and shows an error alert.
        /// </summary>
        public void NavigateTo(string sceneName, bool keepCurrentScene)
        {
            try
            {
                if (!isInTransition)
                {
                    isInTransition = true;

                    if (keepCurrentScene)
                    {
                        // Save current scene for first since we want to navigate back to it
                        XQContext.ScenesStack.Push(GetSceneName());
                    }

                    Time.timeScale = 1.0f;

                    if (!Zenvodor.XQuestARPG1.Engine.UI.SceneFaderHelper.LoadLevel(sceneName, false))
                    {
                        if (keepCurrentScene)
                        {
                            XQContext.ScenesStack.Pop();
                        }

                        isInTransition = false;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
                isInTransition = false;
            }
        }

        public void RemoveScenesFromStack(string sceneName)
        {
            XQContext.ScenesStack.Remove(sceneName);
        }

        #endregion

        #region Confirm Dialog
        public ConfirmDialog CreateConfirmDialog(string title, string body, ConfirmDialogSizes size)
        {
            return CreateConfirmDialog(title, body, size, false);
        }

        public ConfirmDialog CreateConfirmDialog(string title, string body, ConfirmDialogSizes size, bool storeReference)
        {
            return CreateConfirmDialog(title, body, size, storeReference, false);
        }

        /// <summary>
        /// Each call instantiates a new dialog canvas. Only with storeReference is it kept in
        /// baseConfirmDlg, which makes Update suppress Escape while it is open and lets
        /// DestroyConfirmDialog remove it. The dialog is not shown here, so the caller calls Show.
        /// Its size is fixed at 600 by 400, and an empty title falls back to the localized standard
        /// title.
        /// </summary>
        public ConfirmDialog CreateConfirmDialog(string title, string body, ConfirmDialogSizes size, bool storeReference, bool isYesNo)
        {
            ConfirmDialog confirmDlg = Instantiate(WinConfirmPrefab).GetComponentInChildren<ConfirmDialog>();

            if(storeReference)
            {
                this.baseConfirmDlg = confirmDlg;
            }

            float width = 600;
            float height = 400;

            RectTransform currentRt = confirmDlg.gameObject.GetComponent<RectTransform>();
            // Scale and position are reset so the dialog sits at its natural size on its parent's
            // origin.
            currentRt.localScale = new Vector3(1f, 1f, 1f);
            currentRt.localPosition = new Vector3(0f, 0f, 0f);

            currentRt.sizeDelta = new Vector2(width, height);

            if (string.IsNullOrEmpty(title))
            {
                title = XRes.GetString("stdDialogTitle");
            }
            
            confirmDlg.SetTitle(title);
            confirmDlg.SetBody(body);

            confirmDlg.SetYesNo(isYesNo);

            return confirmDlg;
        }
        #endregion Confirm Dialog

        #region Alert Dialog

        public void ShowAlertDialog(string title, string body, float w, float h)
        {
            ConfirmDialog alertDialog = CreateAlertDialog(title, body, w, h);
            alertDialog.Show();
        }

        public void ShowAlertDialog(string title, string body, float w, float h, bool playSfx)
        {
            ConfirmDialog alertDialog = CreateAlertDialog(title, body, w, h);
            alertDialog.Show(false, playSfx);
        }

        public ConfirmDialog CreateAlertDialog(string title, string body)
        {
            return CreateAlertDialog(title, body, 650, 400);
        }

        /// <summary>
        /// Always stores the new dialog in baseAlertDlg, replacing any earlier reference, and hooks
        /// the close handler that destroys it and clears the field. An empty title falls back to a
        /// fixed literal rather than a localized string. The two-argument overload uses 650 by 400.
        /// </summary>
        public ConfirmDialog CreateAlertDialog(string title, string body, float w, float h)
        {
            this.baseAlertDlg = Instantiate(WinAlertPrefab).GetComponentInChildren<ConfirmDialog>();

            RectTransform currentRt = this.baseAlertDlg.gameObject.GetComponent<RectTransform>();
            currentRt.localScale = new Vector3(1f, 1f, 1f);
            currentRt.localPosition = new Vector3(0f, 0f, 0f);

            currentRt.sizeDelta = new Vector2(w, h);

            if (string.IsNullOrEmpty(title))
            {
                title = "Arcane Quest Legends";
            }

            this.baseAlertDlg.SetTitle(title);
            this.baseAlertDlg.SetBody(body);

            this.baseAlertDlg.ConfirmDialogClosed += AlertDialog_ConfirmDialogClosed;

            return baseAlertDlg;
        }

        /// <summary>
        /// Runs when the alert closes: it destroys the alert's canvas and clears the field so
        /// Update no longer treats an alert as open.
        /// </summary>
        private void AlertDialog_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            DestroyDialog(dlg);
            baseAlertDlg = null;
        }

        #endregion Alert Dialog

        #region Helper Dialog Methods

        public void DestroyConfirmDialog()
        {
            if (baseConfirmDlg != null)
            {
                DestroyDialog(baseConfirmDlg);
                baseConfirmDlg = null;
            }
        }

        /// <summary>
        /// Hides the dialog first. It then destroys the whole window canvas when the nearest Canvas
        /// on or above the dialog has a name starting with CanvasWindow or Canvas_Window; otherwise
        /// it destroys only the dialog's own object. A null dialog does nothing, and any exception
        /// is swallowed.
        /// </summary>
        public void DestroyDialog(Component dlg)
        {
            try
            {
                if (dlg != null)
                {
                    dlg.gameObject.SetActive(false);

                    Canvas rootCanvas = dlg.GetComponentInParent<Canvas>();
                    if (rootCanvas != null && 
                        (rootCanvas.name.StartsWith("CanvasWindow") || rootCanvas.name.StartsWith("Canvas_Window")))
                    {
                        Destroy(rootCanvas.gameObject);
                    }
                    else
                    {
                        Destroy(dlg.gameObject);
                    }
                }
            }
            catch
            {

            }
         }

        #endregion Helper Dialog Methods

        #region IAP DIALOG

        public void OpenMarketplace()
        {
            try
            {
                // Keeping the current scene on the stack lets back navigation from the marketplace
                // return here.
                NavigateTo("MarketplaceScene", true);
            }
            catch(Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// The dialog is parented under this scene, and the close and purchase handlers are
        /// attached before Initialize and Show run. On any exception an error alert is shown and
        /// null is returned.
        /// </summary>
        public IAPDialog OpenIAPDialog(Action marketplaceItemPurchasedHandler)
        {
            try
            {
                iapDlg = Instantiate(IAPDialogPrefab, gameObject.transform).GetComponent<IAPDialog>();
                iapDlg.WindowClosed += IapDlg_WindowClosed;
                iapDlg.OnMarketplaceItemPurchased += marketplaceItemPurchasedHandler;
                iapDlg.Initialize(this);
                
                iapDlg.Show();

                return iapDlg;
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return null;
        }

        /// <summary>
        /// Destroys the dialog held in iapDlg rather than the one passed in. The finally block
        /// clears the field even if destruction throws, so Update stops suppressing Escape.
        /// </summary>
        private void IapDlg_WindowClosed(IAPDialog dlg)
        {
            try
            {
                DestroyDialog(iapDlg);
            }
            catch
            {

            }
            finally
            {
                iapDlg = null;
            }
        }

        #endregion IAP Dialog

        public void ShowIAPTransactionCompletedMessage()
        {
            // Shows a 600 by 450 alert with the sound effect turned off.
            ShowAlertDialog(XRes.GetString("stdDialogTitle"), XRes.GetString("marketplaceIAPComplete"), 600, 450, false);
        }

        #region Music Methods

        public void MusicStop()
        {
            if(MusicManager.Instance != null)
            {
                MusicManager.Instance.StopMusic();
            }
        }

        public void MusicPause()
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.PauseMusic();
            }
        }

        public void MusicResume()
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.ResumeMusic();
            }
        }

        protected void MusicFadeOut()
        {
            MusicFadeOut(3.0f);
        }

        protected void MusicFadeOut(float length)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.FadeOutMusic(length);
            }
        }

        #endregion Music Methods

        #region Exceptions Helpers

        public void HandleException(Exception ex)
        {
            HandleException(ex, null);
        }

        public void HandleException(Exception ex, string message)
        {
            HandleException(ex, message, false);
        }

        /// <summary>
        /// Always logs the exception. Unless logOnly is set, it also shows a 700 by 500 alert with
        /// the given message, or with the localized generic error text when the message is null or
        /// empty. The shorter overloads never set logOnly.
        /// </summary>
        public void HandleException(Exception ex, string message, bool logOnly)
        {
            LogHelper.LogException(ex);

            if (!logOnly)
            {
                ShowAlertDialog(XRes.GetString("stdErrorTitle"), !string.IsNullOrEmpty(message) ? message : XRes.GetString("stdErrorMessage"), 700, 500, false);
            }
        }

        #endregion Exceptions Helpers
        
        protected void NavigateToGameScene(bool keepCurrentScene)
        {
            XQContext.TmpGameScene = LevelHelper.GetCurrentGameScene();

            NavigateTo("LoadingGameScene", keepCurrentScene);
        }

        #region Set Active Methods

        protected void Activate(params GameObject[] objs)
        {
            SetActive(true, objs);
        }

        protected void Deactivate(params GameObject[] objs)
        {
            SetActive(false, objs);
        }

        /// <summary>
        /// An empty array does nothing. Objects are switched in the order given.
        /// </summary>
        protected void SetActive(bool active, params GameObject[] objs)
        {
            foreach (GameObject obj in objs)
            {
                obj.SetActive(active);
            }
        }

        #endregion Set Active Methods

        public void DisplayGameSavedNotification()
        {
            // The request flag is cleared before the panel is created, so the request is consumed
            // even if creation fails.
            XQContext.RequestShowProgressSaved = false;
            var instance = LevelPrefabs.CreateUIInstance<GameSaveNotificationPanel>("GameScene/UI", this.gameObject.transform, 500, "CanvasSaveNotification", true);
            instance.ShowAndDestroy();
        }

        public IEnumerator DisplayGameSavedNotificationDelayed(float delay)
        {
            // Cleared at once, before the wait, so the request already counts as handled during
            // the delay. Nothing runs unless the method is started with StartCoroutine.
            XQContext.RequestShowProgressSaved = false;

            yield return new WaitForSeconds(delay);

            var saveNotificationPanel = LevelPrefabs.CreateUIInstance<GameSaveNotificationPanel>("GameScene/UI", this.gameObject.transform, 500, "CanvasSaveNotification", true);
            saveNotificationPanel.ShowAndDestroy();
        }

        #region Show Help methods

        protected void CheckGameHelp(float delayTime, params string[] helpCodes)
        {
            try
            {
                // Only the first code decides whether help appears, but all codes are recorded and
                // saved as soon as the panel is scheduled. Example: with codes a and b, and a not
                // yet displayed, the panel is scheduled and both codes are stored, so later calls
                // starting with either code are skipped. A delay of zero or less becomes 0.1
                // seconds. An empty code list throws inside the try and is only logged.
                if (!XQContext.HelpMsgs.DisplayedMessagesCodes.Contains(helpCodes[0]))
                {
                    if (delayTime <= 0)
                    {
                        delayTime = 0.1f;
                    }

                    StartCoroutine(ShowHelpPanel(delayTime, helpCodes));
                    XQContext.HelpMsgs.DisplayedMessagesCodes.AddRange(helpCodes);
                    XQContext.HelpMsgs.Save();
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogDebug("Error showing help: " + ex);
            }
        }

        /// <summary>
        /// Shows the panel after 0.1 seconds whatever was displayed before, and records nothing.
        /// </summary>
        protected void ShowGameHelp(params string[] helpCodes)
        {
            try
            {
                // The try covers only starting the coroutine; errors after its wait are caught
                // inside ShowHelpPanel.
                StartCoroutine(ShowHelpPanel(0.1f, helpCodes));
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error showing help: " + ex);
            }
        }

        private IEnumerator ShowHelpPanel(float delayTime, string[] helpCodes)
        {
            yield return new WaitForSeconds(delayTime);

            try
            {
                // Inactive children are searched too, so a hidden panel from an earlier call is
                // reused instead of a second one being created.
                HelpPanel noobHelp = GetComponentInChildren<HelpPanel>(true);
                if (noobHelp == null)
                {
                    noobHelp = Engine.LevelPrefabs.CreateInstance<HelpPanel>(
                        "GameScene/UI",
                        "Canvas_Help",
                        this.gameObject.transform); //parent object
                }

                noobHelp.gameObject.SetActive(true);
                noobHelp.Show(helpCodes);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error showing help: " + ex);
            }
        }

        #endregion Show Help methods

        #region Common Functionality

        public virtual void PlaySfx(string sfxName)
        {
            GameUtils.PlaySfx(sfx, sfxName);
        }

        #endregion Common Functionality
    }
}
