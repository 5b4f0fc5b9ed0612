/*
 * Save-data records for quest progress. ActStatus carries the running counters of an act, and the
 * Completed types are snapshots taken when an act, quest or task finishes, each stamped with
 * DateTime.Now in local time. Equality in these types compares a single identifier, act number or
 * quest id, so list searches match on that identifier alone.
 */
using Newtonsoft.Json;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using System.Collections.Generic;
using System;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
  public class ActStatus
  {
    public ActStatus()
    {
    }

    [JsonProperty("an")]
    public int ActNumber
    {
      get;
      set;
    }

    [JsonProperty("enn")]
    public int EnemiesKilled
    {
      get;
      set;
    }

    [JsonProperty("apt")]
    public long TotalPlayTimeTicks
    {
      get;
      set;
    }
  }

  public class CompletedActStatus
  {
    public CompletedActStatus()
    {
    }

    /// <summary>
    /// Copies the act's counters at this moment; later changes to the ActStatus do not reach this
    /// snapshot.
    /// </summary>
    public CompletedActStatus(ActStatus act)
    {
      this.ActNumber = act.ActNumber;
      this.TotalPlayTimeTicks = act.TotalPlayTimeTicks;
      this.EnemiesKilled = act.EnemiesKilled;
      this.CompletedTime = DateTime.Now;
    }

    [JsonProperty("an")]
    public int ActNumber;

    [JsonProperty("enk")]
    public int EnemiesKilled;

    [JsonProperty("atc")]
    public long TotalPlayTimeTicks;

    [JsonProperty("acct")]
    public DateTime CompletedTime;

    public override bool Equals(object obj)
    {
      // Two completions of the same act number compare equal, whatever their times or counters.
      return obj != null && obj is CompletedActStatus && (((CompletedActStatus)obj).ActNumber == this.ActNumber);
    }
  }

  public class CompletedQuestStatus
  {
    public CompletedQuestStatus()
    {
      this.Tasks = new List<CompletedQuestTaskStatus>();
    }
    public CompletedQuestStatus(QuestStatus quest)
    {
      this.QuestId = quest.QuestId;
      this.Tasks = quest.CompletedTasks;
      this.CompletedTime = DateTime.Now;
    }

    [JsonProperty("qcid")]
    public string QuestId;

    [JsonProperty("qctss")]
    public List<CompletedQuestTaskStatus> Tasks;

    [JsonProperty("qcdt")]
    public DateTime CompletedTime;

    public override bool Equals(object obj)
    {
      // Matches on QuestId only, so a repeated completion of the same quest counts as equal.
      return obj != null && obj is CompletedQuestStatus && (((CompletedQuestStatus)obj).QuestId == this.QuestId);
    }
  }

  public class CompletedQuestTaskStatus
  {
    public CompletedQuestTaskStatus()
    {
    }
    /// <summary>
    /// Only the task id and the completion time are kept from the task.
    /// </summary>
    public CompletedQuestTaskStatus(QuestTaskStatus task)
    {
      this.TaskId = task.TaskId;
      this.CompletedTime = DateTime.Now;
    }

    [JsonProperty("tcid")]
    public int TaskId
    {
      get;
      set;
    }

    [JsonProperty("tcdt")]
    public DateTime CompletedTime;
  }
}
