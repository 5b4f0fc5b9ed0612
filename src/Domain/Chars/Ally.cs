/*
 * Represents an ally that reuses the Enemy type but takes its stats from
 * EnemyStatsHelper.InitAllyStats instead of the enemy tables. Building it with a type and a level
 * runs the inherited InitFirstTime. Its Init calls the InitStats override here, so ally stats are
 * filled and HP and MP start at their maxima. Hire costs and ratings are skipped by both
 * serializers, so a save does not restore them.
 */
using Newtonsoft.Json;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Stats;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Chars
{
public class Ally : Enemy
{
    /// <summary>
    /// StringEnumConverter saves the type as its enum name rather than as a number.
    /// </summary>
    [JsonProperty("at")]
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public XQConsts.AllyTypes AllyType;
    
    [XmlIgnore]
    [JsonIgnore]
    public int HireGoldCost;
    
    [XmlIgnore]
    [JsonIgnore]
    public int HireArcanesCost;
    
    [XmlIgnore]
    [JsonIgnore]
    public int RatingOffense;
    
    [XmlIgnore]
    [JsonIgnore]
    public int RatingDefense;
    
    [XmlIgnore]
    [JsonIgnore]
    public int RatingSupport;
    
    public Ally() : base()
    {
    }
    
    public Ally(XQConsts.AllyTypes allyType, int charLevel) : base()
    {
        AllyType = allyType;
        CharLevel = charLevel;
        InitFirstTime();
    }

        #region Properties
        
        /// <summary>
    /// Character type property
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public override XQConsts.CharTypes CharType
    {
        get => XQConsts.CharTypes.Ally;
    }
        
        #endregion
        
    #region Methods
    
    /// <summary>
    /// Init new ally's stats
    /// </summary>
    protected override void InitStats()
    {
        // A level of zero or below is raised to 1 before the ally tables are read.
        if (CharLevel <= 0)
        {
            CharLevel = 1;
        }

        EnemyStatsHelper.InitAllyStats(this);
    }
    
    /// <summary>
    /// Set the ally level
    /// </summary>
    /// <param name="allyLevel"></param>
    public void SetAllyLevel(int allyLevel)
    {
        // Changing the level reruns the full initialization, which also swaps in empty equipment
        // slots and refills HP and MP.
        CharLevel = allyLevel;
        InitFirstTime();
    }
    
    /// <summary>
    /// Gets the character's name
    /// </summary>
    /// <returns></returns>
    protected override string GetCharacterName()
    {
        // Use desc[0] as name
        return EnemyStatsHelper.GetAllyDescs(AllyType)[0];
    }
    
    #endregion
}
}
