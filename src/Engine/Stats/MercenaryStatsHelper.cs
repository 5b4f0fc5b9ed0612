/*
 * Builds the mercenary quest list of one act anew on each call. GetMercenaryQuestsInfo picks the
 * act's fixed entries and passes each to CreateQuest. CreateQuest looks up the entry's location
 * through QuestsHelper and copies into a new MercenaryQuestInfo that location's act base location
 * and its monster, ally and reward levels. No state is kept between calls, so a value set later on
 * a returned object, Info included, is not seen by the next call.
 */
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;

namespace Zenvodor.XQuestARPG1.Engine.Stats
{
  /// <summary>
  /// The mercenary quests of each act. Their levels are the levels of the location where they are played.
  /// </summary>
  public class MercenaryStatsHelper
  {
    /// <summary>
    /// Written into every quest's BossRegionCode, including the CollectItems quests, whose BossType
    /// is none.
    /// </summary>
    public const string BossRegionCode = "BOSS";

    /// <summary>
    /// An actNumber other than 1, 2 or 3 falls through the switch and gives an empty list, not
    /// null. Within each act the entries form one chain in list order: the first has no
    /// DependOnQuestId, and each later one depends on the entry just before it. For example, in act
    /// 2 Q2_12M needs Q2_11M, which needs Q2_10M.
    /// </summary>
    public static List<MercenaryQuestInfo> GetMercenaryQuestsInfo(int actNumber)
    {
      var quests = new List<MercenaryQuestInfo>();
      switch (actNumber)
      {
        case 1:
          // The fourth argument becomes MinQuestSeq. In act 1 the two quests at each location
          // share a value: 5 for A1O1, 7 for A1O2 and 9 for A1O3.
          quests.Add(CreateQuest("Q1_09M", XQConsts.QuestMercenaryTypes.CollectItems, "A1O1", 5, null,
            XQConsts.EnemiesTypes.spider, XQConsts.EnemiesTypes.zombie, XQConsts.EnemiesTypes.zombie_leader, XQConsts.EnemiesTypes.none));
          quests.Add(CreateQuest("Q1_10M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A1O1", 5, "Q1_09M",
            XQConsts.EnemiesTypes.skeleton, XQConsts.EnemiesTypes.zombie, XQConsts.EnemiesTypes.zombie_leader, XQConsts.EnemiesTypes.merc_knight));
          quests.Add(CreateQuest("Q1_11M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A1O2", 7, "Q1_10M",
            XQConsts.EnemiesTypes.orc, XQConsts.EnemiesTypes.skeleton, XQConsts.EnemiesTypes.zombie_leader, XQConsts.EnemiesTypes.merc_golem1));
          quests.Add(CreateQuest("Q1_12M", XQConsts.QuestMercenaryTypes.CollectItems, "A1O2", 7, "Q1_11M",
            XQConsts.EnemiesTypes.zombie, XQConsts.EnemiesTypes.orc, XQConsts.EnemiesTypes.zombie_leader, XQConsts.EnemiesTypes.none));
          quests.Add(CreateQuest("Q1_13M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A1O3", 9, "Q1_12M",
            XQConsts.EnemiesTypes.orc, XQConsts.EnemiesTypes.ogre, XQConsts.EnemiesTypes.troll, XQConsts.EnemiesTypes.merc_evil_priest));
          quests.Add(CreateQuest("Q1_14M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A1O3", 9, "Q1_13M",
            XQConsts.EnemiesTypes.ogre, XQConsts.EnemiesTypes.orc, XQConsts.EnemiesTypes.troll, XQConsts.EnemiesTypes.merc_golem2));
          break;
        case 2:
          quests.Add(CreateQuest("Q2_10M", XQConsts.QuestMercenaryTypes.CollectItems, "A2O1", 18, null,
            XQConsts.EnemiesTypes.wraith, XQConsts.EnemiesTypes.skeleton, XQConsts.EnemiesTypes.undead_guard, XQConsts.EnemiesTypes.none));
          quests.Add(CreateQuest("Q2_11M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A2O2", 18, "Q2_10M",
            XQConsts.EnemiesTypes.undead_guard, XQConsts.EnemiesTypes.wraith, XQConsts.EnemiesTypes.undead_mage, XQConsts.EnemiesTypes.merc_fallen_angel));
          quests.Add(CreateQuest("Q2_12M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A2O3", 24, "Q2_11M",
            XQConsts.EnemiesTypes.bone_fighter, XQConsts.EnemiesTypes.undead_guard, XQConsts.EnemiesTypes.troll_giant, XQConsts.EnemiesTypes.merc_golem3));
          break;
        case 3:
          quests.Add(CreateQuest("Q3_10M", XQConsts.QuestMercenaryTypes.CollectItems, "A3O1", 30, null,
            XQConsts.EnemiesTypes.lizard, XQConsts.EnemiesTypes.beasts, XQConsts.EnemiesTypes.lizard_leader, XQConsts.EnemiesTypes.none));
          quests.Add(CreateQuest("Q3_11M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A3O1", 30, "Q3_10M",
            XQConsts.EnemiesTypes.beasts, XQConsts.EnemiesTypes.lizard, XQConsts.EnemiesTypes.lizard_leader, XQConsts.EnemiesTypes.merc_knight));
          quests.Add(CreateQuest("Q3_12M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A3O2", 31, "Q3_11M",
            XQConsts.EnemiesTypes.ratkin, XQConsts.EnemiesTypes.pighead, XQConsts.EnemiesTypes.ratkin_leader, XQConsts.EnemiesTypes.merc_golem4));
          quests.Add(CreateQuest("Q3_13M", XQConsts.QuestMercenaryTypes.CollectItems, "A3O2", 31, "Q3_12M",
            XQConsts.EnemiesTypes.pighead, XQConsts.EnemiesTypes.ratkin, XQConsts.EnemiesTypes.ratkin_leader, XQConsts.EnemiesTypes.none));
          quests.Add(CreateQuest("Q3_14M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A3O3", 31, "Q3_13M",
            XQConsts.EnemiesTypes.centaur, XQConsts.EnemiesTypes.armor_fighter, XQConsts.EnemiesTypes.lizard_leader, XQConsts.EnemiesTypes.merc_evil_priest));
          quests.Add(CreateQuest("Q3_15M", XQConsts.QuestMercenaryTypes.DefeatBoss, "A3O3", 31, "Q3_14M",
            XQConsts.EnemiesTypes.armor_fighter, XQConsts.EnemiesTypes.centaur, XQConsts.EnemiesTypes.lizard_leader, XQConsts.EnemiesTypes.merc_fallen_angel));
          break;
      }
      // A new list is made on each call, so a caller may change it without affecting later calls.
      return quests;
    }

    /// <summary>
    /// The last four parameters come in the order primary, secondary, leader, boss, not in the
    /// field order of MercenaryQuestInfo, so the boss type is the final argument of each call
    /// above.
    /// </summary>
    private static MercenaryQuestInfo CreateQuest(string questId, XQConsts.QuestMercenaryTypes questType, string locationId,
      int minQuestSeq, string dependOnQuestId,
      XQConsts.EnemiesTypes enemyPrimary, XQConsts.EnemiesTypes enemySecondary, XQConsts.EnemiesTypes enemyLeader, XQConsts.EnemiesTypes bossType)
    {
      // Every level and the enabled location come from this location; locationId itself is not
      // stored. If the lookup returns null, reading location.ActNumber below throws a
      // NullReferenceException.
      GameLocationInfo location = QuestsHelper.GetLocationById(locationId);
      // EnabledLocationId is the base location of the act stored on the location, not of the
      // actNumber given to GetMercenaryQuestsInfo. Info stays null here.
      return new MercenaryQuestInfo()
      {
        QuestId = questId,
        QuestType = questType,
        MinQuestSeq = minQuestSeq,
        DependOnQuestId = dependOnQuestId,
        EnabledLocationId = QuestsHelper.GetBaseLocationByAct(location.ActNumber),
        BossRegionCode = BossRegionCode,
        BossType = bossType,
        EnemyPrimary = enemyPrimary,
        EnemySecondary = enemySecondary,
        EnemyLeader = enemyLeader,
        MonsterMinAreaLevel = location.MonsterMinAreaLevel,
        MonsterMaxAreaLevel = location.MonsterMaxAreaLevel,
        AllyLevel = location.AllyLevel,
        RewardMinAreaLevel = location.RewardMinAreaLevel,
        RewardMaxAreaLevel = location.RewardMaxAreaLevel
      };
    }
  }
}
