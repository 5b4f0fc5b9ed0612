/*
 * Holds the player's options and prompt bookkeeping, stored as plain JSON text in the settings
 * folder. Load returns the saved settings, or a fresh instance with the constructor defaults when
 * the file is missing, reading fails or the result is null. The mutating helpers persist at once
 * by calling Save. With no JsonProperty attributes here, the property names themselves are the
 * JSON keys.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Zenvodor.XQuestARPG1.Utilities;
using Newtonsoft.Json;
using System;

namespace Zenvodor.XQuestARPG1.Domain
{
  //Be very careful to change var names or json properties!
  public class GameSettings
  {
    //JsonProperty CHANGE MUST BE AVOIDED
    private const string PREF_FOLDER = "settings";
    private const string PREF_NAME = "usrsettx";

    /// <summary>
    /// These defaults apply on first runs and after any failed load: music and sound on, quality
    /// level 2, AA level 0, camera distance 0, and tutorial and memory check not yet done.
    /// </summary>
    public GameSettings()
    {
      this.IsMusicOn = true;
      this.IsSoundOn = true;
      this.IsAchievementsSynched = false;
      this.ReviewRunCounter = 0;
      this.ReviewAnswer = 0;
      this.IsTutorialPlayed = false;
      this.IsDeviceMemoryChecked = false;
      this.QualityLevel = 2;
      this.QualityAALevel = 0;
      this.CameraDistance = 0;
    }

    public bool IsMusicOn { get; set; }

    public bool IsSoundOn { get; set; }

    public bool IsTutorialPlayed { get; set; }

    public int ReviewRunCounter { get; set; }

    public int ReviewAnswer { get; set; }

    public int NewVersionMessageNumber { get; set; }

    public string AppLanguage { get; set; }

    public bool IsAchievementsSynched { get; set; }

    public int QualityLevel { get; set; }

    public int QualityAALevel { get; set; }

    public bool IsBloodDisabled { get; set; }

    public bool IsFPSLimitEnabled { get; set; }

    public int CameraDistance { get; set; }

    public bool IsDeviceMemoryChecked { get; set; }

    public static GameSettings Load()
    {
      GameSettings item = new GameSettings();
      try
      {
        if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
        {
          string json = StorageEngine.ReadFile(PREF_FOLDER, PREF_NAME);

          item = ObjectHelper<GameSettings>.JSonDeserialize(json, true);
        }
      }
      catch (Exception ex)
      {
        LogHelper.LogDebug("Settings Load Error: " + ex);
      }

      //If still null, create new
      if (item == null)
      {
        item = new GameSettings();
      }

      return item;
    }

    public void Save()
    {
      try
      {
        string json = ObjectHelper<GameSettings>.JSonSerialize(this);
        StorageEngine.WriteFile(PREF_FOLDER, PREF_NAME, json);
      }
      catch (Exception ex)
      {
        LogHelper.LogDebug("Settings Save Error: " + ex);
      }
    }

    /// <summary>
    /// A run counts only while the tutorial has been played and no review answer is stored, and the
    /// counter is saved every time. Returns true on every tenth counted run: counter 9 becoming 10
    /// prompts, 11 through 19 do not, and 20 prompts again. Any exception yields false.
    /// </summary>
    public bool ShouldPromptReview()
    {
      try
      {
        if (this.IsTutorialPlayed && this.ReviewAnswer == 0)
        {
          this.ReviewRunCounter += 1;
          this.Save();
          if (ReviewRunCounter % 10 == 0)
          {
            return true;
          }
        }
      }
      catch
      {
      }
      return false;
    }

    /// <summary>
    /// Zero is ignored because ShouldPromptReview treats it as unanswered; once a non-zero answer
    /// is stored, counting stops.
    /// </summary>
    public void SetReviewAnswer(int reviewAnswer)
    {
      try
      {
        if (reviewAnswer != 0)
        {
          this.ReviewAnswer = reviewAnswer;
          this.Save();
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Zero is ignored; any other number replaces the stored one and is saved at once.
    /// </summary>
    public void SetNewVersionMessageShown(int versionNumber)
    {
      try
      {
        if (versionNumber != 0)
        {
          this.NewVersionMessageNumber = versionNumber;
          this.Save();
        }
      }
      catch
      {
      }
    }

    public void SetAchievementsSynched()
    {
      try
      {
        this.IsAchievementsSynched = true;
        this.Save();
      }
      catch
      {
      }
    }
  }
}
