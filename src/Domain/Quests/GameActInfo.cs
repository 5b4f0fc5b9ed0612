using System.Collections.Generic;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
  /// <summary>
  /// It identifies the game act main info
  /// </summary>
  public class GameActInfo
  {
    /// <summary>
    /// All quest id lists start empty, so callers can add ids without null checks.
    /// </summary>
    public GameActInfo()
    {
      this.PrimaryQuestIds = new List<string>();
      this.SideQuestIds = new List<string>();
      this.FightQuestIds = new List<string>();
      this.HorseQuestIds = new List<string>();
      this.MercenaryQuestIds = new List<string>();
    }

    /// <summary>
    /// Shows/hides act for later updates or future versions (i.e. if act number 4 was not created in the game)
    /// </summary>
    public bool IsNotAvailableInGame { get; set; }

    /// <summary>
    /// Shows/hides act
    /// </summary>
    public bool IsEnabled { get; set; }

    public bool IsCurrent { get; set; }

    public bool IsCompleted { get; set; }

    /// <summary>
    /// Completed totals for the act. They are plain fields and are set apart from IsCompleted.
    /// </summary>
    public long CompletedPlayTimeTicks;

    public int EnemiesKilled;

    public int Number { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// The Completed* counters are set separately from these id lists. Nothing here keeps a counter
    /// within its list's count.
    /// </summary>
    public List<string> PrimaryQuestIds { get; set; }

    /// <summary>
    /// The completed number of primary quests
    /// </summary>
    public int CompletedPrimaryQuests;

    public List<string> SideQuestIds { get; set; }

    /// <summary>
    /// The completed number of side quests
    /// </summary>
    public int CompletedSideQuests;

    public List<string> FightQuestIds { get; set; }

    /// <summary>
    /// The completed number of fight quests
    /// </summary>
    public int CompletedFightQuests;

    public List<string> HorseQuestIds { get; set; }

    public List<string> MercenaryQuestIds { get; set; }

    /// <summary>
    /// The completed number of mercenary quests
    /// </summary>
    public int CompletedMercenaryQuests;
  }
}
