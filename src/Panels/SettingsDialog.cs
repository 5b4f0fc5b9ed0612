using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    /// <summary>
    /// The dialog that is open when the settings cog is tapped.
    /// </summary>
    public class SettingsDialog : Controls.BaseUIWindow
    {
        public delegate void SettingsDialogClosedDelegate(bool result);

        /// <summary>
        /// The event that will fire when the dialog is hidden.
        /// </summary>
        public event SettingsDialogClosedDelegate SettingsDialogClosed;

        /// <summary>
        /// The close button.
        /// </summary>
        public Button btnClose;

        /// <summary>
        /// The dialog result.
        /// </summary>
        private bool result = false;

        /// <summary>
        /// Indicates if the SFX was changed.
        /// </summary>
        public bool IsSfxChanged = false;

        /// <summary>
        /// Indicates if the Quality was changed
        /// </summary>
        public bool IsQualityChanged = false;

        /// <summary>
        /// Indicates if the Camera distance was changed.
        /// </summary>
        public bool IsCameraDistanceChanged = false;

        /// <summary>
        /// Indicates if the Blood changed.
        /// </summary>
        public bool IsBloodChanged = false;

        /// <summary>
        /// The music toggle.
        /// </summary>
        public Toggle chkMusic;

        /// <summary>
        /// The SFX toggle.
        /// </summary>
        public Toggle chkSfx;

        /// <summary>
        /// The low quality toggle.
        /// </summary>
        public Toggle chkQualityLow;

        /// <summary>
        /// The med quality toggle.
        /// </summary>
        public Toggle chkQualityMed;

        /// <summary>
        /// The high quality toggle.
        /// </summary>
        public Toggle chkQualityHigh;

        /// <summary>
        /// The AA none toggle
        /// </summary>
        public Toggle chkQualityAANone;

        /// <summary>
        /// The AA 2x toggle
        /// </summary>
        public Toggle chkQualityAA2X;

        /// <summary>
        /// The AA 4x toggle
        /// </summary>
        public Toggle chkQualityAA4x;

        /// <summary>
        /// The camera near toggle
        /// </summary>
        public Toggle chkCameraNear;

        /// <summary>
        /// The camera default toggle
        /// </summary>
        public Toggle chkCameraDefault;

        /// <summary>
        /// The camera far toggle
        /// </summary>
        public Toggle chkCameraFar;

        /// <summary>
        /// The remove blood toggle
        /// </summary>
        public Toggle chkRemoveBlood;

        /// <summary>
        /// The Limit FPS toggle
        /// </summary>
        public Toggle chkLimitFPS;

        /// <summary>
        /// Toggle options for language
        /// </summary>
        public Toggle chkLanguageEnglish;
        public Toggle chkLanguageItalian;
        public Toggle chkLanguageFrench;
        public Toggle chkLanguageGerman;
        public Toggle chkLanguageSpanish;
        public Toggle chkLanguageRussian;

        /// <summary>
        /// Group of language options
        /// </summary>
        public GameObject grpLanguage;

        /// <summary>
        /// Indicates when the dialog is visible from main menu
        /// </summary>
        private bool isFromMainMenu = false;

        /// <summary>
        /// Indicates when the dialog is open
        /// </summary>
        private bool isDialogOpen = false;

        #region base functions

        protected override void Start()
        {
            base.Start();

            // The settings context is initialized and the toggles are filled only while the game
            // is playing.
            if (Application.isPlaying)
            {
                XQContext.Initialize();
                InitGUI();
            }
        }

        /// <summary>
        /// Initializes the graphical user interface.
        /// </summary>
        private void InitGUI()
        {
            try
            {
                // Setting isOn below raises the toggles' change events. The handlers act only
                // while isDialogOpen is true, and only Show sets it.
                IsQualityChanged = false;
                IsCameraDistanceChanged = false;
                IsBloodChanged = false;

                chkMusic.isOn = XQContext.Settings.IsMusicOn;
                chkSfx.isOn = XQContext.Settings.IsSoundOn;
                // Quality codes are 0 low, 1 medium and 2 high. A stored value outside 0..2 leaves
                // all three toggles off.
                chkQualityLow.isOn = (XQContext.Settings.QualityLevel == 0);
                chkQualityMed.isOn = (XQContext.Settings.QualityLevel == 1);
                chkQualityHigh.isOn = (XQContext.Settings.QualityLevel == 2);
                // Camera codes are 0 default, 1 far and 2 near, which is not spatial order.
                // LoadUISettings must use the same mapping.
                chkCameraDefault.isOn = (XQContext.Settings.CameraDistance == 0);
                chkCameraNear.isOn = (XQContext.Settings.CameraDistance == 2);
                chkCameraFar.isOn = (XQContext.Settings.CameraDistance == 1);
                chkRemoveBlood.isOn = XQContext.Settings.IsBloodDisabled;
                chkLimitFPS.isOn = XQContext.Settings.IsFPSLimitEnabled;

                // These codes must match the ones written by LoadLanguageUI. An unknown code
                // leaves every language toggle off.
                chkLanguageEnglish.isOn = (XQContext.Settings.AppLanguage == "en");
                chkLanguageItalian.isOn = (XQContext.Settings.AppLanguage == "it");
                chkLanguageGerman.isOn = (XQContext.Settings.AppLanguage == "de");
                chkLanguageFrench.isOn = (XQContext.Settings.AppLanguage == "fr");
                chkLanguageSpanish.isOn = (XQContext.Settings.AppLanguage == "es");
                chkLanguageRussian.isOn = (XQContext.Settings.AppLanguage == "ru");

                // The language choice is hidden by default. Only SetFromMainMenu shows it.
                SetActive(grpLanguage, false);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        public override void Show()
        {
            base.Show();

            // The change flags are reset on each show, so they describe only the current session.
            IsQualityChanged = false;
            IsBloodChanged = false;
            IsCameraDistanceChanged = false;
            IsSfxChanged = false;

            // Set after base.Show. From here on, toggle events change settings live, and the next
            // Hidden transition saves them.
            isDialogOpen = true;
        }

        #endregion base functions

        /// <summary>
        /// Shows the language choice. When the dialog is opened from elsewhere, the group stays
        /// hidden.
        /// </summary>
        public void SetFromMainMenu()
        {
            isFromMainMenu = true;
            SetActive(grpLanguage, true);
        }


        #region controls

        /// <summary>
        /// Occurs when the visibility of the window has changed.
        /// </summary>
        /// <param name="win">The win.</param>
        /// <param name="state">The state.</param>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            // This guard makes the save and the close event happen once per open. A Hidden
            // transition while the dialog is not open is ignored.
            if (isDialogOpen)
            {
                if (state == UIWindow.VisualState.Hidden)
                {
                    isDialogOpen = false;
                    // Settings are saved before the event fires, so listeners see the stored
                    // values.
                    SaveSettings();

                    if (SettingsDialogClosed != null)
                    {
                        SettingsDialogClosed(result);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the toggles, persists them, then applies quality. Any exception is logged, and the
        /// close event still fires afterwards.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                //read values from gui to model
                LoadUISettings();

                //save settings
                XQContext.Settings.Save();

                XQContext.ApplyQualitySettings();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the toggles into the settings. Each change flag is raised only when the value
        /// actually differs.
        /// </summary>
        private void LoadUISettings()
        {
            int qualityLevel = XQContext.Settings.QualityLevel;
            // Low wins over High if both are on. Medium, or no toggle on, gives 1.
            if (chkQualityLow.isOn)
            {
                qualityLevel = 0;
            }
            else if (chkQualityHigh.isOn)
            {
                qualityLevel = 2;
            }
            else
            {
                qualityLevel = 1;
            }
            if (qualityLevel != XQContext.Settings.QualityLevel)
            {
                XQContext.Settings.QualityLevel = qualityLevel;
                IsQualityChanged = true;
            }

            int distance = XQContext.Settings.CameraDistance;
            // Far wins over Near. Default, or no toggle on, gives 0.
            if (chkCameraFar.isOn)
            {
                distance = 1;
            }
            else if (chkCameraNear.isOn)
            {
                distance = 2;
            }
            else
            {
                distance = 0;
            }
            if (distance != XQContext.Settings.CameraDistance)
            {
                XQContext.Settings.CameraDistance = distance;
                IsCameraDistanceChanged = true;
            }

            // The old value is captured before the assignment, so IsBloodChanged reflects a real
            // change.
            var isBloodDisabled = XQContext.Settings.IsBloodDisabled;
            XQContext.Settings.IsBloodDisabled = chkRemoveBlood.isOn;
            IsBloodChanged = (isBloodDisabled != XQContext.Settings.IsBloodDisabled);

            // The FPS limit has no change flag and is always overwritten.
            XQContext.Settings.IsFPSLimitEnabled = chkLimitFPS.isOn;
        }

        private void LoadLanguageUI()
        {
            // Checked in a fixed order, and the first toggle that is on wins. English is the
            // fallback when none of the others is on.
            if (chkLanguageItalian.isOn)
                XQContext.Settings.AppLanguage = "it";
            else if (chkLanguageFrench.isOn)
                XQContext.Settings.AppLanguage = "fr";
            else if (chkLanguageGerman.isOn)
                XQContext.Settings.AppLanguage = "de";
            else if (chkLanguageSpanish.isOn)
                XQContext.Settings.AppLanguage = "es";
            else if (chkLanguageRussian.isOn)
                XQContext.Settings.AppLanguage = "ru";
            else
                XQContext.Settings.AppLanguage = "en";
            // CurrentCulture always mirrors the setting just chosen.
            XQContext.CurrentCulture = XQContext.Settings.AppLanguage;
        }

        /// <summary>
        /// Occurs when Toggle is changed
        /// </summary>
        /// <param name="value"></param>
        public void ToggleMusicValueChanged(bool value)
        {
            try
            {
                if (isDialogOpen)
                {
                    XQContext.Settings.IsMusicOn = chkMusic.isOn;

                    if (!XQContext.Settings.IsMusicOn)
                    {
                        // Inside a game scene the scene controls its own music. Elsewhere
                        // MusicManager is used.
                        if (GameScene.Instance != null)
                        {
                            GameScene.Instance.StopGameMusic();
                        }
                        else
                        {
                            MusicManager.Instance.StopMusic();
                        }
                    }
                    else
                    {
                        if (GameScene.Instance != null)
                        {
                            GameScene.Instance.PlayCurrentMusic();
                        }
                        else
                        {
                            MusicManager.Instance.PlaySceneMusic();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Occurs when Toggle is changed
        /// </summary>
        /// <param name="value"></param>
        public void ToggleSfxValueChanged(bool value)
        {
            try
            {
                if (isDialogOpen)
                {
                    XQContext.Settings.IsSoundOn = chkSfx.isOn;
                    // Sound is applied immediately instead of on close.
                    UIHelper.InitSceneSfx();
                    IsSfxChanged = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Occurs when Toggle is changed
        /// </summary>
        /// <param name="value"></param>
        public void ToggleLanguageValueChanged(bool value)
        {
            try
            {
                if (isDialogOpen)
                {
                    //only react to the toggle that was switched on
                    if (value == true)
                    {
                        // Captured before LoadLanguageUI overwrites it. A null old culture always
                        // counts as a change.
                        var oldLanguage = XQContext.CurrentCulture;

                        //update language
                        LoadLanguageUI();

                        if (oldLanguage == null || oldLanguage != XQContext.CurrentCulture)
                        {
                            // The new language is applied at once. It is persisted with the other
                            // settings when the dialog closes.
                            XQContext.CultureChanged();

                            UIHelper.LoadCurrentSceneLanguageResources();

                            LogHelper.LogDebug("Culture changed to: " + XQContext.CurrentCulture);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        #endregion controls

        /// <summary>
        /// Occurs when the cancel button has been pressed
        /// </summary>
        public void ButtonCancelClicked()
        {
            // Closing through Cancel still saves, because SaveSettings runs on every Hidden
            // transition.
            result = false;
            Hide();
        }
    }
}
