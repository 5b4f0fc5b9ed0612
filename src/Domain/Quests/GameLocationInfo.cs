namespace Zenvodor.XQuestARPG1.Domain.Quests
{
  /// <summary>
  /// It identifies the game locations main info
  /// </summary>
  public class GameLocationInfo
  {
    /// <summary>
    /// Used when deserializing. Properties keep their default values until they are set.
    /// </summary>
    public GameLocationInfo()
    {
      //for Json serialize
    }
    /// <summary>
    /// Values are stored as given. Min/max pairs are not checked, so a min above its max is
    /// accepted.
    /// </summary>
    public GameLocationInfo(int actNumber, string id, string name, bool isBaseLocation, 
      int monsterMinAreaLevel, int monsterMaxAreaLevel,
      int allyLevel,
      int rewardMinAreaLevel, int rewardMaxAreaLevel )
    {
      this.ActNumber = actNumber;
      this.Id = id;
      this.Name = name;
      this.IsBaseLocation = isBaseLocation;
      this.MonsterMinAreaLevel = monsterMinAreaLevel;
      this.MonsterMaxAreaLevel = monsterMaxAreaLevel;
      this.AllyLevel = allyLevel;
      this.RewardMinAreaLevel = rewardMinAreaLevel;
      this.RewardMaxAreaLevel = rewardMaxAreaLevel;
    }

    public int ActNumber { get; set; }

    public string Id { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// It is a location in which the player can regenerate life and reload
    /// </summary>
    public bool IsBaseLocation { get; set; }

    /// <summary>
    /// The minimum monster level that can be encountered at this location
    /// </summary>
    public int MonsterMinAreaLevel { get; set; }

    /// <summary>
    /// The maximum monster level that can be encountered at this location
    /// </summary>
    public int MonsterMaxAreaLevel { get; set; }

    /// <summary>
    /// The ally level that joins the hero at this location
    /// </summary>
    public int AllyLevel { get; set; }

    /// <summary>
    /// The minimum level reward for the player at this location
    /// </summary>
    public int RewardMinAreaLevel { get; set; }

    /// <summary>
    /// The maximum level reward for the player at this location
    /// </summary>
    public int RewardMaxAreaLevel { get; set; }
  }
}
