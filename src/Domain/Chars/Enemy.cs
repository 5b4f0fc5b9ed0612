/*
 * Models an enemy character whose type, grade and variant are saved, while speed, attack and
 * lookup data are rebuilt whenever Init runs. Init first swaps in empty equipment slots and three
 * empty dictionaries, then runs the base initialization, then the virtual InitStats that Ally
 * overrides. InitFirstTime adds a refill of HP and MP, and the typed constructor calls it.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Character;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Utilities;
using System.Linq;

namespace Zenvodor.XQuestARPG1.Domain.Chars
{
public class Enemy : LevelCharacter
{
    [JsonProperty("et")]
    public XQConsts.EnemiesTypes EnemyType;
    
    [JsonProperty("eg")]
    public XQConsts.EnemiesGrades EnemyGrade;
    
    [JsonProperty("ev")]
    public XQConsts.EnemiesVariants EnemyVariant;
    
    [JsonProperty("iip")]
    public bool IsInPlay;
    
    [XmlIgnore] [JsonIgnore]
    public float MoveSpeed;
    
    [XmlIgnore] [JsonIgnore]
    public int AvailableAttacksCount;
    
    [XmlIgnore] [JsonIgnore]
    public float AttackCooldown;
    
    [XmlIgnore] [JsonIgnore]
    public int AiFallbackChances;

    [XmlIgnore] [JsonIgnore]
    public int AiFallbackAggressive;
    
    [XmlIgnore] [JsonIgnore]
    public Dictionary<string, float> TargetLengths;
    
    [XmlIgnore] [JsonIgnore]
    public Dictionary<string, string> TrailDirections;
    
    [XmlIgnore] [JsonIgnore]
    public Dictionary<string, string> SfxTypes;
    
    /// <summary>
    /// Leaves every field at its default, so unsaved fields such as MoveSpeed stay zero and the
    /// dictionaries stay null until Init is called.
    /// </summary>
    public Enemy() : base()
    {
    }
    
    public Enemy(XQConsts.EnemiesTypes enemyType, XQConsts.EnemiesVariants enemyVariant, XQConsts.EnemiesGrades enemyGrade, int charLevel)
    {
        EnemyType = enemyType;
        EnemyVariant = enemyVariant;
        EnemyGrade = enemyGrade;
        CharLevel = charLevel;
        
        // A random variant is turned into a concrete one before initialization, so stats and name
        // are looked up for a real variant.
        if (EnemyVariant == XQConsts.EnemiesVariants.random)
        {
            EnemyVariant = EnemyStatsHelper.GetEnemyRandomVariant(EnemyType);
        }
        
        InitFirstTime();
    }
    
        #region Properties
    
    /// <summary>
    /// Character type property
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public override XQConsts.CharTypes CharType
    {
        get => XQConsts.CharTypes.Enemy;
    }
    
        #endregion
        
    #region Methods
    
    public void InitFirstTime()
    {
        Init();
        HPCurrent = GetMaxHealthPoints();
        MPCurrent = GetMaxMagicPoints();
    }
    
    /// <summary>
    /// Init new enemy
    /// </summary>
    public override void Init()
    {
        // Fresh containers are created before base.Init and InitStats run, which discards anything
        // equipped or recorded earlier.
        EquipmentSlots = new CharEquipmentSlots();
        TargetLengths = new Dictionary<string, float>();
        TrailDirections = new Dictionary<string, string>();
        SfxTypes = new Dictionary<string, string>();
        
        base.Init();
        InitStats();
    }
    
    protected virtual void InitStats()
    {
        // Levels of zero or below are clamped to 1 before the enemy tables are read.
        if (CharLevel <= 0)
        {
            CharLevel = 1;
        }

        EnemyStatsHelper.InitEnemyStats(this);
    }
    
    public override float GetBaseMoveSpeed()
    {
        return MoveSpeed;
    }
    
    /// <summary>
    /// Prepare object to be serialized - remove circular references
    /// </summary>
    public override void PrepareForSave()
    {
        // Swaps in empty slots so that no equipment is written. The enemy then stays without
        // equipment afterwards.
        EquipmentSlots = new CharEquipmentSlots();
    }
    
    /// <summary>
    /// Gets the character's name
    /// </summary>
    /// <returns></returns>
    protected override string GetCharacterName()
    {
        return EnemyStatsHelper.GetEnemyName(EnemyType, EnemyVariant);
    }
    
    /// <summary>
    /// Gets attack cooldown time based on equipped items
    /// </summary>
    /// <returns></returns>
    public virtual float GetAttackCooldown()
    {
        // The stored cooldown is divided by the attack speed factor: a cooldown of 1.5 with factor
        // 1.25 gives 1.2, and factor 2 halves it. A factor of exactly 0 leaves the cooldown
        // unchanged instead of dividing by zero.
        float attackSpeedFactor = GetAttackSpeedFactor();
        if (attackSpeedFactor != 0)
        {
            attackSpeedFactor = 1 / attackSpeedFactor;
        }
        else
        {
            attackSpeedFactor = 1;
        }
        
        return AttackCooldown * attackSpeedFactor;
    }
    
    public override List<GameCardSpell> GetSpellsCastableInGame()
    {
        // Passive spells are filtered out of the castable list.
        return Spells.Where(x => !x.IsPassive).ToList();
    }
    
    #endregion
}
}
