using System.Collections.Generic;
using static Zenvodor.XQuestARPG1.Common.XQConsts;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
  /// <summary>
  /// Main info of quest.
  /// </summary>
  public class QuestInfo
  {
    /// <summary>
    /// Tasks starts empty, so quest data can add tasks without a null check.
    /// </summary>
    public QuestInfo()
    {
      this.Tasks = new List<QuestTaskInfo>();
    }

    public string Id { get; set; }

    /// <summary>
    /// Next quest id of same type.
    /// </summary>
    public string NextQuestId { get; set; }

    public int ActNumber { get; set; }

    public int QuestNumber { get; set; }

    public int QuestSequence { get; set; }

    public string LocationId { get; set; }

    public QuestTypes QuestType { get; set; }

    public string QuestTitle { get; set; }

    public List<QuestTaskInfo> Tasks { get; set; }

    /// <summary>
    /// The gold awarded to the player
    /// </summary>
    public int RewardGold { get; set; }

    /// <summary>
    /// The items awarded to the player
    /// </summary>
    public object[] RewardItems { get; set; }
  }

  public class QuestTaskInfo
  {
    /// <summary>
    /// Quest task default constructor.
    /// </summary>
    public QuestTaskInfo()
    {
      this.Lines = new List<QuestDialogueLine>();
      // Defaults to Normal, so GetTaskDescription returns the text unformatted unless Counter is
      // set.
      this.TaskType = QuestTaskTypes.Normal;
    }

    public int Id
    {
      get;
      set;
    }

    public string TaskCode
    {
      get;
      set;
    }

    /// <summary>
    /// The getter is private. Read the text through GetTaskDescription so Counter tasks get their
    /// quantity filled in.
    /// </summary>
    public string TaskDescription
    {
      private get;
      set;
    }

    public string TaskLocationId
    {
      get;
      set;
    }

    public List<QuestDialogueLine> Lines;

    public TaskSpecials TaskSpecial
    {
      get;
      set;
    }

    public int ValueQuantity
    {
      get;
      set;
    }

    public ItemCardTypes ValueItemType
    {
      get;
      set;
    }

    public float TimeLimit
    {
      get;
      set;
    }

    public bool IsStartTask
    {
      get;
      set;
    }

    public bool IsEndTask
    {
      get;
      set;
    }

    public bool IsFinal
    {
      get;
      set;
    }

    /// <summary>
    /// A public field, unlike the other members.
    /// </summary>
    public QuestTaskTypes TaskType;

    public bool IsCompleted
    {
      get;
      set;
    }

    /// <summary>
    /// Used for task of type Counter
    /// </summary>
    /// <returns></returns>
    public string GetTaskDescription()
    {
      // The description is a format string. For example, "Kill {0} wolves" with ValueQuantity 5
      // gives "Kill 5 wolves". A null description throws ArgumentNullException.
      if (this.TaskType == QuestTaskTypes.Counter)
      {
        return string.Format(this.TaskDescription, this.ValueQuantity);
      }
      return this.TaskDescription;
    }
  }

  public class QuestDialogueLine
  {
    public QuestDialogueLine()
    {
      //default constructor for Json serialization
    }

    public string CharId
    { get; set; }

    public string CharName
    { get; set; }

    public string LineText
    { get; set; }
  }
}
