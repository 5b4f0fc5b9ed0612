using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;

namespace Zenvodor.XQuestARPG1.Engine.Stats
{
  /// <summary>
  /// A mercenary quest offered on the act's mercenary board: where it is played, its enemies and its levels.
  /// The quest and task texts are in Info (the quest database).
  /// </summary>
  public class MercenaryQuestInfo
  {
    public string QuestId;

    public XQConsts.QuestMercenaryTypes QuestType;

    /// <summary>
    /// Quest data, set from the quest database when the quest is offered
    /// </summary>
    public QuestInfo Info;

    /// <summary>
    /// Sequence of the primary quest from which this quest is offered (0: always)
    /// </summary>
    public int MinQuestSeq;

    /// <summary>
    /// Quest that must be completed before this one is offered
    /// </summary>
    public string DependOnQuestId;

    /// <summary>
    /// The only exit location left enabled while playing the quest; entering it completes the return task
    /// </summary>
    public string EnabledLocationId;

    public string BossRegionCode;

    public XQConsts.EnemiesTypes BossType;

    public XQConsts.EnemiesTypes EnemyPrimary;

    public XQConsts.EnemiesTypes EnemySecondary;

    public XQConsts.EnemiesTypes EnemyLeader;

    public int MonsterMinAreaLevel;

    public int MonsterMaxAreaLevel;

    public int AllyLevel;

    public int RewardMinAreaLevel;

    public int RewardMaxAreaLevel;
  }
}
