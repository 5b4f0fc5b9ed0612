/*
 * Remembers which help message codes have been shown, stored as JSON in the settings folder. Load
 * falls back to an empty list when the file is missing, reading fails or the result is null. Clear
 * resets the list and saves an empty one, while the static Delete removes the file without
 * touching any instance already loaded.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using System;
using System.Collections.Generic;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class HelpMessages
  {
    //JsonProperty CHANGE MUST BE AVOIDED
    private const string PREF_FOLDER = "settings";
    private const string PREF_NAME = "xqlhlpmsgs";

    public HelpMessages()
    {
      this.DisplayedMessagesCodes = new List<string>();
    }

    public List<string> DisplayedMessagesCodes
    {
      get;
      set;
    }

    public static void Delete()
    {
      if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
      {
        StorageEngine.DeleteFile(PREF_FOLDER, PREF_NAME);
      }
    }

    public void Clear()
    {
      try
      {
        this.DisplayedMessagesCodes = new List<string>();
        this.Save();
      }
      catch
      {
      }
    }

    public static HelpMessages Load()
    {
      HelpMessages item = new HelpMessages();
      try
      {
        if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
        {
          string json = StorageEngine.ReadFile(PREF_FOLDER, PREF_NAME);
          item = Common.ObjectHelper<HelpMessages>.JSonDeserialize(json);
        }
      }
      catch (Exception ex)
      {
        UnityEngine.Debug.LogError("Error: " + ex);
      }

      //If still null, create new
      if (item == null)
      {
        item = new HelpMessages();
      }

      // Covers stored data without the list, so callers can add codes to any loaded instance.
      item.Init();

      return item;
    }

    private void Init()
    {
      if (this.DisplayedMessagesCodes == null)
        this.DisplayedMessagesCodes = new List<string>();
    }

    public void Save()
    {
      try
      {
        string json = ObjectHelper<HelpMessages>.JSonSerialize(this);
        StorageEngine.WriteFile(PREF_FOLDER, PREF_NAME, json);
      }
      catch (Exception ex)
      {
        UnityEngine.Debug.LogError("Error: " + ex);
      }
    }
  }
}
