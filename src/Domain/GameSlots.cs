/*
 * Index of save slots, stored as JSON in its own folder, with lookup and deletion by slot id. Load
 * drops entries that lack a hero and orders the rest newest first. DeleteSlotById removes an
 * entry, rewrites the index, then asks SaveSlotStatus to delete that slot's own data.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Zenvodor.XQuestARPG1.Domain.Status;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class GameSlots
  {
    public const string PREF_FOLDER = "svs";
    public const string PREF_NAME = "xvsfis";

    public GameSlots()
    {
      this.SavedSlotsInfos = new List<SaveSlotInfo>();
    }

    [JsonProperty("sgxss")]
    public List<SaveSlotInfo> SavedSlotsInfos { get; set; }

    public SaveSlotInfo GetSlotById(string slotId)
    {
      // Returns the first entry with a matching id, or null when none matches.
      return this.SavedSlotsInfos.Where(x => x.SlotId == slotId).FirstOrDefault();
    }

    public void DeleteSlotById(string slotId)
    {
      // Only the first entry with this id is removed. The index is saved even when no entry
      // matched, and slot data is deleted only after that save.
      SaveSlotInfo slot = null;
      for (int i = 0; i < this.SavedSlotsInfos.Count; i++)
      {
        if (this.SavedSlotsInfos[i].SlotId == slotId)
        {
          slot = this.SavedSlotsInfos[i];
          this.SavedSlotsInfos.RemoveAt(i);
          break;
        }
      }

      this.Save();

      //Delete physical files and data
      try
      {
        if (slot != null)
        {
          SaveSlotStatus.Delete(slot);
        }
      }
      catch
      {
      }
    }

    public void DeleteAll()
    {
    }

    public static GameSlots Load()
    {
      GameSlots item = new GameSlots();
      try
      {
        if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
        {
          string json = StorageEngine.ReadFile(PREF_FOLDER, PREF_NAME);
          item = ObjectHelper<GameSlots>.JSonDeserialize(json);
          // If deserialization returned null, this call throws; the catch logs it and the null
          // check below replaces it with an empty index.
          item.SortAndCleanup();
        }
      }
      catch (Exception ex)
      {
        Debug.LogError("Error loading slots: " + ex);
      }

      //If still null, create new
      if (item == null)
      {
        item = new GameSlots();
      }
      return item;
    }

    private void SortAndCleanup()
    {
      // Walks backwards so that RemoveAt does not shift entries that are still to be checked.
      for (int i = this.SavedSlotsInfos.Count - 1; i >= 0; i--)
      {
        if (this.SavedSlotsInfos[i] == null || this.SavedSlotsInfos[i].Hero == null)
        {
          this.SavedSlotsInfos.RemoveAt(i);
        }
      }
      // Newest SaveTime first, so index 0 is the most recent save.
      this.SavedSlotsInfos = this.SavedSlotsInfos.OrderByDescending(x => x.SaveTime).ToList();
    }

    public virtual void Save()
    {
      try
      {
        string json = ObjectHelper<GameSlots>.JSonSerialize(this);
        StorageEngine.WriteFile(PREF_FOLDER, PREF_NAME, json);
      }
      catch (Exception ex)
      {
        Debug.LogError("Error saving slots: " + ex);
      }
    }
  }

}
