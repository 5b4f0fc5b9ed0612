/*
 * Models the player's hero. Level, experience and unspent stat and spell points are saved, while
 * InitStats recomputes the stats through HeroStatsHelper. Gaining experience can raise the level
 * several times in one call, and each level grants points, refills HP and MP and reruns InitStats.
 * Equipping clears related slots, and saved equipment can be relinked to matching instances.
 * Inventory capacity comes from equipped items and is compared with the item list in XQContext.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Character;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Utilities;
using System.Linq;

namespace Zenvodor.XQuestARPG1.Domain.Chars
{
public class Hero : LevelCharacter
{
    [JsonProperty("cxp")]
    public long CurrentXP;
    
    [JsonProperty("skpa")]
    public int AvailableStatsPoints;
    
    [JsonProperty("svpa")]
    public int AvailableSpellPoints;
    
    [XmlIgnore]
    [JsonIgnore]
    public StdStats EditStats;
    
    [XmlIgnore]
    [JsonIgnore]
    public long StartLevelRequiredXP;

    [XmlIgnore]
    [JsonIgnore]
    public long NextLevelRequiredXP;
    
    /// <summary>
    /// Init new hero
    /// </summary>
    public Hero() : base()
    {
        // The normal constructor fully initializes the hero and starts it with full HP and MP.
        // Hero(bool) skips all of this and leaves fields at their defaults.
        Init();
        HPCurrent = GetMaxHealthPoints();
        MPCurrent = GetMaxMagicPoints();
    }
    
    /// <summary>
    /// Create hero skeleton but other fields not initialized (such as inventory)
    /// </summary>
    /// <param name="fake"></param>
    public Hero(bool fake) : base()
    {
    }
    
        #region Properties

    /// <summary>
    /// Character type property
    /// </summary>
    [XmlIgnore] [JsonIgnore]
    public override XQConsts.CharTypes CharType
    {
        get => XQConsts.CharTypes.Hero;
    }
    
        #endregion
        
    #region Methods
    
    /// <summary>
    /// Init new hero
    /// </summary>
    public override void Init()
    {
        base.Init();
        InitStats();
    }
    
    /// <summary>
    /// When equipment comes from save as JSON, the links to hero equip and registry equip are lost. Restore them
    /// </summary>
    /// <param name="slotEquipments"></param>
    public void RestoreEquipmentLink(List<GameCardEquipment> slotEquipments)
    {
        // Each non-null equipped item is replaced by the first entry in slotEquipments with the
        // same EquipmentType and AssignedCardId. Items with no match stay as they are and are
        // logged. Any exception, such as one from a null slotEquipments, is caught and logged, so
        // some items may already be replaced when it stops.
        try
        {
            List<GameCardEquipment> heroEquips = EquipmentSlots.equips;
            if (heroEquips != null && heroEquips.Count > 0)
            {
                for (int i = 0; i < heroEquips.Count; i++)
                {
                    GameCardEquipment heroEquip = heroEquips[i];
                    if (heroEquip != null)
                    {
                        GameCardEquipment slotEquipment = slotEquipments.Where(x => x.EquipmentType == heroEquip.EquipmentType && x.AssignedCardId == heroEquip.AssignedCardId).FirstOrDefault();
                        if (slotEquipment != null)
                        {
                            heroEquips[i] = slotEquipment;
                        }
                        else
                        {
                            LogHelper.LogDebug("WARNING: Hero equipped item not found in slot equipments: " + heroEquip.EquipmentType);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.LogDebug("Error restoring equipment link:" + ex);
        }
    }
    
    /// <summary>
    /// Set hero appearance.
    /// </summary>
    /// <param name="isFemale"></param>
    public void SetFemale(bool isFemale)
    {
        IsFemale = isFemale;
        InitStats();
    }
    
    /// <summary>
    /// Init new hero's stats
    /// </summary>
    public void InitStats()
    {
        // The item limit is reset to 6 and levels of zero or below are clamped to 1 before
        // HeroStatsHelper fills in the rest.
        BaseMaxItemsCount = 6;
        if (CharLevel <= 0)
        {
            CharLevel = 1;
        }
        HeroStatsHelper.InitHero(this);
    }
    
    /// <summary>
    /// Prepare object to be serialized - remove circular references
    /// </summary>
    public override void PrepareForSave()
    {
        // Do nothing for heroes
    }
    
    /// <summary>
    /// Gets default move speed
    /// </summary>
    /// <returns></returns>
    public override float GetBaseMoveSpeed()
    {
        return 6.6f;
    }
    
    /// <summary>
    /// Equip chosen item to character
    /// </summary>
    /// <param name="equip"></param>
    /// <param name="forceEquip"></param>
    public void EquipItem(GameCardEquipment equip, bool forceEquip)
    {
        XQConsts.EquipSlots slot = LevelHelper.GetEquipmentSlot(equip);
        
        // An occupied slot is replaced only when forceEquip is set; otherwise the call does
        // nothing. A two-handed item also clears the secondary weapon slot, and an item that
        // includes the lower part clears the Lower slot.
        if (EquipmentSlots.Get(slot) == null || forceEquip)
        {
            EquipmentSlots.Set(slot, equip);
            if (equip.IsTwoHanded)
            {
                EquipmentSlots.Remove(XQConsts.EquipSlots.WeaponSecondary);
            }
            if (equip.IsIncludingLower)
            {
                EquipmentSlots.Remove(XQConsts.EquipSlots.Lower);
            }
        }
    }
    
    /// <summary>
    /// Unequip chosen item from character
    /// </summary>
    /// <param name="equip"></param>
    public bool UnequipItem(GameCardEquipment equip)
    {
        // Returns true only when the item is the one currently in the slot computed for it;
        // otherwise nothing is removed.
        if (EquipmentSlots.Contains(equip))
        {
            XQConsts.EquipSlots slot = LevelHelper.GetEquipmentSlot(equip);
            GameCardEquipment currentEquipment = EquipmentSlots.Get(slot);
            if (currentEquipment != null && currentEquipment == equip)
            {
                EquipmentSlots.Remove(slot);
                return true;
            }
        }
        return false;
    }
    
    public float GetCurrentXpPct()
    {
        // Gives the percent of progress within the current level: with bounds of 1000 and 2000 and
        // 1500 XP, 500 of a 1000 step gives 50. If the next bound is not above the start, the
        // result is 0.
        long stepXP = NextLevelRequiredXP - StartLevelRequiredXP;
        long currentXP = CurrentXP - StartLevelRequiredXP;
        if (stepXP > 0)
        {
            return currentXP * 100f / (stepXP);
        }
        
        return 0;
    }
    
    public bool IncreaseCurrentXP(long xp)
    {
        bool hasIncreasedLevel = false;
        if (CharLevel < 100)
        {
            CurrentXP += xp;
            // "while" instead of "if" because a level up might also lead directly to another level up
            while (CurrentXP >= NextLevelRequiredXP && CharLevel < 100)
            {
                IncreaseLevel();
                InitStats();
                hasIncreasedLevel = true;
            }
            // Max
            if (CurrentXP > NextLevelRequiredXP)
            {
                CurrentXP = NextLevelRequiredXP;
            }
        }
        return hasIncreasedLevel;
    }
    
    public void IncreaseLevel()
    {
        CharLevel += 1;
        // Each level grants 5 stat points and 1 spell point. HP and MP are refilled here, before
        // IncreaseCurrentXP runs InitStats for the new level.
        AvailableStatsPoints += 5;
        AvailableSpellPoints += 1;
        HPCurrent = GetMaxHealthPoints();
        MPCurrent = GetMaxMagicPoints();
    }
    
    public bool CheckHeroesEquipment()
    {
        bool gameChanged = false;
        // Check equipments
        List<GameCardEquipment> heroEquipments = GetEquipments();
        // Walks the equipment list backward and unequips every item that CardsHelper rejects. A
        // change is reported for each rejected item, even if UnequipItem returns false.
        for (int i = heroEquipments.Count - 1; i >= 0; i--)
        {
            GameCardEquipment heroEquipment = heroEquipments[i];
            if (!CardsHelper.IsEquipmentEquippable(heroEquipment, this))
            {
                UnequipItem(heroEquipment);
                gameChanged = true;
            }
        }
        return gameChanged;
    }
    
    public int GetCurrentInventorySize()
    {
        // Capacity is a base of 10 plus each equipped item's bonus: bonuses of 2 and 3 give 15.
        int result = 10;
        List<GameCardEquipment> equipments = GetEquipments();
        if (equipments != null)
        {
            result += equipments.Sum(x => x.Effects.IncreaseInventorySize);
        }
        return result;
    }
    
    public int GetInventorySpace()
    {
        // Free space never goes below 0: a capacity of 15 with 17 items held gives 0.
        return Math.Max(GetCurrentInventorySize() - XQContext.Items.Count, 0);
    }
    
    public bool HasInventorySpace()
    {
        return XQContext.Items.Count < GetCurrentInventorySize();
    }
    
    /// <summary>
    /// Gets the character's name
    /// </summary>
    /// <returns></returns>
    protected override string GetCharacterName()
    {
        return Name;
    }
    
    #endregion
}
}
