/*
 * Runs the main menu. On load it fades in from a black overlay and builds the saved-slot list; it
 * shows either a right-hand layout with the list and Continue, or a centred layout with New
 * Adventure when no slot exists. Start calls InitUI before InitSlots, so the list's selection
 * handler is already attached when InitSlots selects the first item. That handler sets
 * selectedSlot, which Continue and Delete then act on. Exit, delete and new-version confirm
 * dialogs are created on demand, kept in fields while open so ButtonBackClicked can ignore the
 * back key, and destroyed and cleared in their close handlers.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;

using Zenvodor.XQuestARPG1.Engine;
using UnityEngine.Analytics;

namespace Zenvodor.XQuestARPG1.Scenes
{
  public class MainMenuScene : BaseUIScene
  {
    /// <summary>
    /// Black overlay that Awake makes fully opaque and FixedUpdate fades out.
    /// </summary>
    public Image fadeOutImg;

    public Button btnSettings;
    public Button btnNewAdventure;
    public Button btnContinueAdventure;
    public Button btnMarketplace;
    public Button btnAchievements;
    public Button btnDeleteSlot;
    public Button btnQuitApp;

    public Text txtHeroName;
    public Text txtPlayTime;
    public Text txtVersion;

    public SettingsDialog settingsDlg;
    public ConfirmDialog exitDlg;
    public HelpDialog helpDlg;
    public MainReviewDialog reviewDlg;
    public TutorialConfirmDialog tutorialDlg;
    
    /// <summary>
    /// Created at runtime and non-null only while shown; the close handlers destroy them and set
    /// these fields back to null.
    /// </summary>
    ConfirmDialog newVersionDlg;
    ConfirmDialog deleteSlotDlg;

    /// <summary>
    /// Two alternative layouts: the Right objects are used when saved slots exist, the Center
    /// objects when there are none.
    /// </summary>
    public GameObject TitleRight, TitleCenter;
    public GameObject PanelButtonsRight, PanelButtonsCenter;
        
    public HeroDisplayEnv displayEnv;
    public SavedSlotsListPanel savedSlotsList;

    /// <summary>
    /// Slot picked in savedSlotsList, or null when nothing is selected;
    /// ContinueAdventureButtonClicked and DeleteSlotButtonClicked both read it.
    /// </summary>
    SaveSlotInfo selectedSlot;
    
    //
    // Gui
    //
    protected override string SceneMusic
    {
      get
      {
        return "main-menu-1";
      }
    }

    /// <summary>
    /// The same scaler is returned for every canvasName.
    /// </summary>
    protected override float GetHighRatioScaler(string canvasName)
    {
      return 0.75f;
    }
    
    public override void Awake()
    {
      base.Awake();
            
      // Each block has its own try, so a failure in the overlay setup does not stop the
      // remote-settings subscription.
      try
      {
        fadeCompleted = false;
        fadeOutImg.color = new Color(0, 0, 0, 1);
        fadeOutImg.gameObject.SetActive(true);
      }
      catch
      { }

      try
      { 
        // A later remote-settings refresh from the server runs the new-version check while the
        // menu is open.
        RemoteSettings.Updated += RemoteSettings_Updated;
      }
      catch
      { }
    }

    /// <summary>
    /// Set once the overlay is gone, so FixedUpdate stops touching it.
    /// </summary>
    bool fadeCompleted;
    void FixedUpdate()
    {
      try
      {
        if (!fadeCompleted)
        {
          Color c = fadeOutImg.color;
          // Alpha drops 0.04 per fixed step, so starting from 1 it reaches zero after roughly 25
          // steps, about half a second at Unity's default 0.02 s fixed timestep.
          c.a -= 0.04f;
          if (c.a <= 0.00f)
          {
            fadeCompleted = true;
            fadeOutImg.gameObject.SetActive(false);
          }
          else
          {
            fadeOutImg.color = c;
          }
        }
      }
      catch(Exception x)
      {
        LogHelper.LogDebug("Error: " + x);
        // On error the overlay is hidden so it cannot stay on screen.
        SetActive(fadeOutImg, false);
      }
    }

    public override void Start()
    {
      base.Start();

      // InitUI must run before InitSlots because InitSlots selects the first list item, and the
      // selection handler is attached in InitUI.
      InitUI();
      InitSlots();
      InitGameServices();
      InitAds();

      // The review prompt is a coroutine, so it is checked after this frame rather than during
      // Start.
      StartCoroutine(CheckPromptReview());

      XQHelper.CleanupMemory();
    }

    //
    // Settings
    //
    void CheckRemoteSettings()
    {
      try
      {
        // Values are only processed when the last update actually came from the server.
        if (RemoteSettings.WasLastUpdatedFromServer())
        {
          RemoteSettings_Updated();
        }
      }
      catch(Exception x)
      {
        UnityEngine.Debug.Log("Remote settings error: " + x);
      }
    }

    void RemoteSettings_Updated()
    {
      try
      {
        // Defaults to 0 when the key is absent. A prompt appears only when the remote number is
        // above 112 and above the number already stored as shown.
        int latestVersion = RemoteSettings.GetInt("AQL_VERSION_NUMBER_ANDROID", 0);
        if (latestVersion > 0 && latestVersion > 112)
        {
          int shownVersion = XQContext.Settings.NewVersionMessageNumber;
          if (shownVersion < latestVersion)
          {
            // Stored before the dialog opens, so each version prompts once: remote 115 with stored
            // 112 stores 115 and shows the dialog, and a later update still reporting 115 shows
            // nothing.
            XQContext.Settings.SetNewVersionMessageShown(latestVersion);

            newVersionDlg =
              CreateConfirmDialog(String.Empty,
                XRes.GetString("mainNewVersionAvailable"),
                BaseUIScene.ConfirmDialogSizes.Medium);

            newVersionDlg.ConfirmDialogClosed += NewVersionDlg_ConfirmDialogClosed;
            newVersionDlg.Show();
          }
        }
      }
      catch(Exception x)
      {
        UnityEngine.Debug.Log("Remote settings error: " + x);
      }
    }

    void NewVersionDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
    {
      try
      {
        if(result)
        {
          Application.OpenURL(XQContext.GetAppStoreUrl());
        }
      }
      catch(Exception x)
      {
        UnityEngine.Debug.Log("Remote settings error: " + x);
      }
      finally
      {
        // Runs even if opening the store URL throws, so the back key is no longer blocked by this
        // dialog.
        DestroyDialog(dlg);
        newVersionDlg = null;
      }
    }
        
    /// <summary>
    /// Waits 4 seconds and adds AutoModeMain. It then starts a new adventure without the tutorial
    /// when there are no saved slots, or continues the selected slot otherwise.
    /// </summary>
    private IEnumerator StartAutoMode()
    {
      yield return new WaitForSeconds(4);

      base.gameObject.AddComponent<AutoModeMain>();

      if (XQContext.Slots.SavedSlotsInfos.Count == 0)
      {
        BeginNewAdventure(false);
      }
      else
      {
        ContinueAdventureButtonClicked();
      }
    }
    
    //
    // Slots
    //
    void InitSlots()
    {
      try
      {
        // Clears the selection, the current context slot and the hero preview before the slots are
        // reloaded from storage.
        selectedSlot = null;
        this.SetActive(btnDeleteSlot, false);

        XQContext.Slot = null;
        this.SetActive(displayEnv, true);
        displayEnv.SetHero(null, false);

        XQContext.ReloadSlots();
        if (XQContext.Slots.SavedSlotsInfos.Count > 0)
        {
          this.SetActive(savedSlotsList, true);
          this.SetActive(btnContinueAdventure, true);
          this.SetActive(btnNewAdventure, false);
          this.SetActive(txtHeroName, true);
          this.SetActive(txtPlayTime, true);

          // With saved slots, the right-hand buttons and title stay in use, so the centred copies
          // are hidden.
          this.SetActive(PanelButtonsCenter, false);
          this.SetActive(TitleCenter, false);


          savedSlotsList.SetItems(XQContext.Slots.SavedSlotsInfos);
          savedSlotsList.SelectFirstItem();
        }
        else
        {
          this.SetActive(savedSlotsList, false);
          this.SetActive(btnContinueAdventure, false);
          this.SetActive(btnNewAdventure, true);
          this.SetActive(txtHeroName, false);
          this.SetActive(txtPlayTime, false);

          this.SetActive(TitleRight, false);
          this.SetActive(TitleCenter, true);
          // With no slots, the title is centred and the right-hand buttons are moved into the
          // centre panel.
          MoveButtonsToCenter();
          
        }
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    void MoveButtonsToCenter()
    {
      // The true argument also collects inactive buttons, and SetParent with false keeps each
      // button's local position, rotation and scale instead of its world position.
      Button[] buttons = PanelButtonsRight.GetComponentsInChildren<Button>(true);
      foreach(Button btn in buttons)
      {
        btn.transform.SetParent(PanelButtonsCenter.transform, false);
      }

      this.SetActive(PanelButtonsRight, false);
      this.SetActive(PanelButtonsCenter, true);
    }

    void SavedSlotsList_OnItemSelected(SaveSlotInfo item, int itemIdx)
    {
      try
      {
        selectedSlot = item;
        if (selectedSlot != null)
        {
          // Init runs before Hero, LocationId and TotalPlayTimeTicks are read.
          selectedSlot.Init();

          // The second argument is true only when the slot's location is "A0BASE".
          displayEnv.SetHero(selectedSlot.Hero, (selectedSlot.LocationId == "A0BASE"));

          txtHeroName.text = selectedSlot.Hero.Name;
          txtPlayTime.text = UIHelper.GetPlayTimeString(selectedSlot.TotalPlayTimeTicks);
          this.SetActive(btnDeleteSlot, true);
        }
        else
        {
          // A null selection clears the preview and texts and swaps Continue for New Adventure.
          displayEnv.SetHero(null, false);
          txtHeroName.text = String.Empty;
          txtPlayTime.text = String.Empty;
          this.SetActive(btnDeleteSlot, false);
          this.SetActive(btnContinueAdventure, false);
          this.SetActive(btnNewAdventure, true);
        }
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    //
    // Init ads
    void InitAds()
    {
    }

    //
    // Init Ui
    //
    void InitUI()
    {
      // Attached outside any try; the review, quit-button and version steps below each have their
      // own try, so one failure is logged and the later steps still run.
      tutorialDlg.TutorialDialogClosed += TutorialDlg_TutorialDialogClosed;

      try
      { reviewDlg.MainReviewDialogClosed += ReviewDlg_MainReviewDialogClosed; }
      catch (Exception x)
      { UnityEngine.Debug.LogError("Error:" + x); }

      try
      { this.SetActive(btnQuitApp, false); }
      catch (Exception x)
      { UnityEngine.Debug.LogError("Error:" + x); }
      
      try
      { txtVersion.text = "V 1.1.2"; }
      catch (Exception x)
      { UnityEngine.Debug.LogError("Error loading version:" + x); }

      savedSlotsList.OnItemSelected += SavedSlotsList_OnItemSelected;

      UIHelper.LoadCurrentSceneLanguageResources();
    }

    public override void ButtonBackClicked()
    {
      // The back key does nothing while any of these seven dialogs is open; otherwise it opens the
      // exit confirmation.
      if(exitDlg != null && exitDlg.IsOpen)
      {
        return;
      }
      else if (newVersionDlg != null && newVersionDlg.IsOpen)
      {
        return;
      }
      else if (deleteSlotDlg != null && deleteSlotDlg.IsOpen)
      {
        return;
      }
      else if(settingsDlg != null && settingsDlg.IsOpen)
      {
        return;
      }
      else if (helpDlg != null && helpDlg.IsOpen)
      {
        return;
      }
      else if (reviewDlg != null && reviewDlg.IsOpen)
      {
        return;
      }
      else if (tutorialDlg != null && tutorialDlg.IsOpen)
      {
        return;
      }
      
      
      ShowExitConfirmDialog();
      // Marks the Esc press as handled.
      XQContext.IsEscKeyConsumed = true;
    }

    void ShowExitConfirmDialog()
    {
      exitDlg = CreateConfirmDialog(String.Empty,
        XRes.GetString("mainConfirmExit"),
        BaseUIScene.ConfirmDialogSizes.Small);

      exitDlg.ConfirmDialogClosed += ExitDlg_ConfirmDialogClosed;
      exitDlg.Show();
    }
    
    void ExitDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
    {
      try
      {
        if (result)
        {
          // Confirming ends the whole process.
          Process.GetCurrentProcess().Kill();
        }
      }
      catch (Exception x)
      {
        HandleException(x);
      }
      finally
      {
        // Cleared so ButtonBackClicked stops treating the exit dialog as open.
        exitDlg = null;
        DestroyDialog(dlg);
      }
    }

    //
    // Button's clicked
    //
    public void ContinueAdventureButtonClicked()
    {
      try
      {
        // Loads the selected slot into XQContext.Slot. A slot saved as act completed, or one with
        // no location, goes to act selection; any other resumes the game scene.
        XQContext.LoadSavedSlot(selectedSlot);
        if (XQContext.Slot.SaveType == XQConsts.SlotSaveTypes.ActCompleted || String.IsNullOrEmpty(XQContext.Slot.LocationId))
        {
          NavigateTo("ActSelectionScene", true);
        }
        else
        {
          NavigateToGameScene(true);
        }
      }
      catch(Exception x)
      {
        HandleException(x);
      }
    }

    public void NewAdventureButtonClicked()
    {
      try
      {
        // Once the tutorial has been played, the player is asked whether to play it again; before
        // that, a new adventure always starts with the tutorial.
        if (XQContext.Settings.IsTutorialPlayed)
        {
          tutorialDlg.Show();
        }
        else
        {
          BeginNewAdventure(true);
        }
      }
      catch(Exception x)
      {
        HandleException(x);
      }
    }

    void TutorialDlg_TutorialDialogClosed()
    {
      try
      {
        // Yes starts with the tutorial, No goes to hero creation, and any other result leaves the
        // menu as it is.
        if(tutorialDlg.DialogResult == TutorialConfirmDialog.TutorialDialogResults.Yes)
        {
          BeginNewAdventure(true);
        }
        else if(tutorialDlg.DialogResult == TutorialConfirmDialog.TutorialDialogResults.No)
        {
          BeginNewAdventure(false);
        }
        // else (cancel), do nothing
      }
      catch(Exception x)
      {
        HandleException(x);
      }
    }

    void BeginNewAdventure(bool playTutorial)
    {
      // The new slot is created before navigating. The tutorial path goes straight to the game
      // scene, and the other path goes to HeroCreationScene.
      XQContext.CreateNewGameSlot(playTutorial);

      if(playTutorial)
      {
        NavigateToGameScene(true);
      }
      else
      {
        NavigateTo("HeroCreationScene", true);
      }

      // Analytics runs after navigation inside an empty catch, so a logging failure cannot affect
      // starting the adventure.
      try
      {
        if (!XQContext.Settings.IsTutorialPlayed)
        {
          String eventName = "NewAdventure";
          Dictionary<string, object> dict = new Dictionary<string, object>();
          dict.Add("PlayTutorial", playTutorial ? "YES" : "NO");
          AnalyticsHelper.LogEvent(eventName, dict);
        }
        else
        {
          AnalyticsHelper.LogTutorialStart();
        }
      }
      catch
      { }
    }

    public void MarketplaceButtonClicked()
    {
      OpenMarketplace();
    }

    public void AchievementsButtonClicked()
    {
      try
      {
        // Fixed 550 by 400 alert.
        ShowAlertDialog(string.Empty, "NOT AVAILABLE IN ALPHA VERSION", 550, 400);
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    public void InfoButtonClicked()
    {
      NavigateTo("AboutScene", true);
    }

    public void SettingsButtonClicked()
    {
      try
      {
        // Tells the settings dialog it was opened from the main menu before showing it.
        settingsDlg.SetFromMainMenu();
        settingsDlg.Show();
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    public void HelpButtonClicked()
    {
      try
      {
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    public void RateButtonClicked()
    {
      try
      {
        Application.OpenURL(XQContext.GetAppStoreUrl());
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    public void QuitButtonClicked()
    {
      try
      {
        ShowExitConfirmDialog();
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    //
    // Init Game Services
    //
    void InitGameServices()
    {
    }

    //
    // Check review prompt
    //
    IEnumerator CheckPromptReview()
    {
      // Defers the check until the end of the current frame.
      yield return new WaitForEndOfFrame();

      try
      {
        bool shouldPrompt = XQContext.Settings.ShouldPromptReview();
        if (shouldPrompt)
        {
          // The dialog object is activated before Show is called.
          reviewDlg.gameObject.SetActive(true);
          reviewDlg.Show();

          AnalyticsHelper.LogReviewAsked();
        }
      }
      catch(Exception x)
      {
        LogHelper.LogDebug("Error: " + x);
      }
    }

    void ReviewDlg_MainReviewDialogClosed()
    {
      try
      {
        // Yes stores 1 and opens the store page, No stores -1, and any other result stores nothing
        // and is logged as "later".
        MainReviewDialog.MainReviewDialogResults result = reviewDlg.DialogResult;
        if (result == MainReviewDialog.MainReviewDialogResults.Yes)
        {
          XQContext.Settings.SetReviewAnswer(1);
          RateButtonClicked();

          AnalyticsHelper.LogReviewAnwswered("yes");
        }
        else if (result == MainReviewDialog.MainReviewDialogResults.No)
        {
          XQContext.Settings.SetReviewAnswer(-1);
          AnalyticsHelper.LogReviewAnwswered("no");
        }
        else
        {
          AnalyticsHelper.LogReviewAnwswered("later");
        }
      }
      catch (Exception x)
      {
        LogHelper.LogDebug("Error: " + x);
      }
    }

    public void DeleteSlotButtonClicked()
    {
      // Without a selected slot the button does nothing.
      if(selectedSlot != null )
      {
        deleteSlotDlg =
          CreateConfirmDialog(String.Empty,
            XRes.GetString("mainDeleteHeroConfirm"),
            BaseUIScene.ConfirmDialogSizes.Medium);

        deleteSlotDlg.ConfirmDialogClosed += DeleteConfirmDlg_ConfirmDialogClosed;
        deleteSlotDlg.Show();
      }
    }

    void DeleteConfirmDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
    {
      try
      {
        // Deletes by SlotId, reloads the slots, clears the preview, then refills the list and
        // selects its first entry.
        if (result && selectedSlot != null)
        {
          XQContext.DeleteGameSlot(selectedSlot.SlotId);
          XQContext.ReloadSlots();

          this.SetActive(displayEnv, true);
          displayEnv.SetHero(null, false);

          XQContext.ReloadSlots();
          savedSlotsList.SetItems(XQContext.Slots.SavedSlotsInfos);
          savedSlotsList.SelectFirstItem();
        }

      }
      catch (Exception x)
      {
        HandleException(x);
      }
      finally
      {
        // The dialog is destroyed and the field cleared whether or not the deletion succeeded.
        DestroyDialog(dlg);
        deleteSlotDlg = null;
      }
    }
  }
}
