/*
 * Per-quest statistics, kept as JSON in the settings folder: deaths, the hero's level, max health
 * and damage per second when a quest starts, and the level when it ends. The Store methods read
 * the active quest and hero from XQContext, find or create the record for that quest id, update it
 * and save the whole file. They return quietly when context is missing and swallow any error. Load
 * always hands back an instance whose Quests list is non-null.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Zenvodor.XQuestARPG1.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class GameStats
  {
    //JsonProperty CHANGE MUST BE AVOIDED
    private const string PREF_FOLDER = "settings";
    private const string PREF_NAME = "stssher";

    /// <summary>
    /// Serialized under its field name, since it has no JsonProperty attribute.
    /// </summary>
    public List<GameStatsQuest> Quests;

    public GameStats()
    {
      this.Quests = new List<GameStatsQuest>();
    }

    public static GameStats Load()
    {
      GameStats item = new GameStats();
      try
      {
        if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
        {
          string json = StorageEngine.ReadFile(PREF_FOLDER, PREF_NAME);

          item = ObjectHelper<GameStats>.JSonDeserialize(json, true);
        }
      }
      catch (Exception ex)
      {
        LogHelper.LogDebug("Settings Load Error: " + ex);
      }
      if (item == null)
      {
        item = new GameStats();
      }
      item.InitAfterLoad();
      return item;
    }

    private void InitAfterLoad()
    {
      if (this.Quests == null) this.Quests = new List<GameStatsQuest>();
    }

    public void Save()
    {
      try
      {
        string json = ObjectHelper<GameStats>.JSonSerialize(this);
        StorageEngine.WriteFile(PREF_FOLDER, PREF_NAME, json);
      }
      catch (Exception ex)
      {
        LogHelper.LogDebug("GameStats Save Error: " + ex);
      }
    }

    /// <summary>
    /// Each call adds one death to the active quest's record and rewrites the file.
    /// </summary>
    public void StoreHeroDeath()
    {
      try
      {
        if (XQContext.ActiveQuest == null)
          return;

        var quest = this.GetOrCreateQuest(XQContext.ActiveQuest.QuestId);
        quest.DeathsCount += 1;

        this.Save();
      }
      catch
      {
      }
    }

    public void StoreQuestStarted()
    {
      try
      {
        if (XQContext.ActiveQuest == null || XQContext.Hero == null)
          return;

        // Starting the same quest again overwrites the start values stored earlier.
        var quest = this.GetOrCreateQuest(XQContext.ActiveQuest.QuestId);
        quest.HeroLevelStart = XQContext.Hero.CharLevel;
        quest.HeroHpStart = XQContext.Hero.GetMaxHealthPoints();
        // If the DPS value is fractional, Convert.ToInt32 rounds it to the nearest integer with
        // halves going to even, e.g. 12.5 gives 12 and 13.5 gives 14.
        quest.HeroDpsStart = System.Convert.ToInt32(XQContext.Hero.GetCurrentDamagePerSecond(excludeActiveSpells: true));

        this.Save();
      }
      catch
      {
      }
    }

    public void StoreQuestCompleted()
    {
      try
      {
        if (XQContext.ActiveQuest == null || XQContext.Hero == null)
          return;

        var quest = this.GetOrCreateQuest(XQContext.ActiveQuest.QuestId);
        // Only the end level is written; the start values stay as StoreQuestStarted left them.
        quest.HeroLevelEnd = XQContext.Hero.CharLevel;

        this.Save();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns the first record for the id and adds a new one only when none exists. A null Quests
    /// list is rebuilt first.
    /// </summary>
    public GameStatsQuest GetOrCreateQuest(string questId)
    {
      if (this.Quests == null) this.Quests = new List<GameStatsQuest>();

      var item = this.Quests.Where(x => x.QuestId == questId).FirstOrDefault();
      if (item == null)
      {
        item = new GameStatsQuest();
        item.QuestId = questId;
        this.Quests.Add(item);
      }
      return item;
    }
    /// <summary>
    /// Lookup only: returns null when the id is unknown or Quests is null, and never adds a record.
    /// </summary>
    public GameStatsQuest GetQuest(string questId)
    {
      if (this.Quests != null)
      {
        return this.Quests.Where(x => x.QuestId == questId).FirstOrDefault();
      }
      return null;
    }
  }

  public class GameStatsQuest
  {
    public GameStatsQuest()
    {
    }

    [JsonProperty("qid")]
    public string QuestId
    { get; set; }

    [JsonProperty("xa")]
    public int DeathsCount
    { get; set; }

    [JsonProperty("xb")]
    public int HeroLevelStart
    { get; set; }

    [JsonProperty("xc")]
    public int HeroLevelEnd
    { get; set; }

    [JsonProperty("xd")]
    public int HeroDpsStart
    { get; set; }

    [JsonProperty("xe")]
    public int HeroHpStart
    { get; set; }
  }
}
