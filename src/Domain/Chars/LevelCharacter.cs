using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Common;
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Engine;
using System.Linq;
using Zenvodor.XQuestARPG1.Domain.Character;
using UnityEngine;
using System.Xml.Serialization;
using static Zenvodor.XQuestARPG1.Domain.Cards.GameCardSpell;
using Newtonsoft.Json;

namespace Zenvodor.XQuestARPG1.Domain.Chars
{
    public abstract partial class LevelCharacter
    {

        #region ---------- Character properties ----------
        [JsonProperty("sts")]
        /// <summary>
        /// Current status
        /// </summary>
        public XQConsts.CharStatuses Status;
        [JsonProperty("cid")]
        /// <summary>
        /// Unique character ID
        /// </summary>
        public string CharId;
        [JsonProperty("eci")]
        /// <summary>
        /// The unique ID of the last character to attack this one
        /// </summary>
        public string EvokerCharId;
        [JsonProperty("chl")]
        /// <summary>
        /// The current level of the character
        /// </summary>
        public int CharLevel;
        [JsonProperty("cnm")]
        /// <summary>
        /// The name of the character
        /// </summary>
        public string Name;
        /// <summary>
        /// Fields marked JsonIgnore and XmlIgnore are not written to saves and come back with
        /// default values after loading unless something sets them again.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Total experience points (XP) earned per kill
        /// </summary>
        public int XPPerKill;
        [JsonProperty("stts")]
        /// <summary>
        /// The initial & current character statistics
        /// </summary>
        public CharStats Stats;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// How many spell points each character receives per level up
        /// </summary>
        public float SpellPtsPerLevel;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Name of the death sound effect file that is played on enemy counter hit kill (special hit attack)
        /// </summary>
        public string SfxDeathName;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Name of the pain sound effect file that is played, when a character is getting hit
        /// </summary>
        public string SfxHurtName;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Name of the attack sound effect file that is played, when an attack hits the target
        /// </summary>
        public string SfxAttackName;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Name of the taunt sound effect file that is randomly/occasionally played
        /// </summary>
        public string SfxTaunt;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Name of the step sound effect file that is played, when a character moves
        /// </summary>
        public string SfxSteps;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The particle color of the bloodsplashing effect, when a character is getting hit
        /// </summary>
        public Color BloodColor;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The size scale of the bloodsplashing effect, when a character is getting hit
        /// </summary>
        public float BloodScale;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The area of height where an attack hits this character
        /// </summary>
        public float[] HitYRange;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The verticale center where an attack hits this character
        /// </summary>
        public float HitCenterOffset;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The maximum health points given to this character
        /// </summary>
        public int HPMax;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// The maximum magic points given to this character
        /// </summary>
        public int MPMax;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// How many inventory slots of items an avatar has to begin with (Lvl. 1)
        /// This does not refer to equiped or enabled equipment.
        /// </summary>
        public int BaseMaxItemsCount;
        [JsonProperty("ixff")]
        /// <summary>
        /// Indicates whether the avatar is male or female (only for loading and displaying correct avatar language files).
        /// </summary>
        public bool IsFemale;
        [JsonProperty("cuhpp")]
        /// <summary>
        /// The character's current health points
        /// </summary>
        public int HPCurrent;
        [JsonProperty("cumpp")]
        /// <summary>
        /// The character's current magic points
        /// </summary>
        public int MPCurrent;
        [JsonProperty("dtmr")]
        /// <summary>
        /// A time-counter that is used to delay the destruction of the character's gameobject to display animations
        /// </summary>
        public float DeathTimer;
        /// <summary>
        /// Holds one entry per XQConsts.EquipSlots value after Init; an empty slot is null.
        /// </summary>
        [JsonProperty("eqsss")]
        public CharEquipmentSlots EquipmentSlots;
        [JsonProperty("spls")]
        /// <summary>
        /// All spell cards available to the character
        /// </summary>
        public List<GameCardSpell> Spells;
        [JsonProperty("itef")]
        /// <summary>
        /// All active item effects on the character
        /// </summary>
        public List<GameCardItem> ItemEffects;
        [JsonProperty("spef")]
        /// <summary>
        /// All active spell effects on the character
        /// </summary>
        public List<GameCardSpellEffect> SpellEffects;
        [JsonIgnore]
        [XmlIgnore]
        /// <summary>
        /// Temporarily set to true when the avatar activates an shield that makes him invincible, when using powerful ultimate spells for example.
        /// </summary>
        public bool IsInvincible;

        #endregion ---------- Character properties ----------
        #region ---------- Public ----------
        public LevelCharacter()
        {
            // A new Guid on every construction. On loading, the saved "cid" value replaces it, so
            // a character keeps its identity, and Equals compares only this value.
            this.CharId = System.Guid.NewGuid().ToString();
            this.Status = XQConsts.CharStatuses.Normal;
            this.Stats = new CharStats();
            this.Spells = new List<GameCardSpell>();
            this.ItemEffects = new List<GameCardItem>();
            this.SpellEffects = new List<GameCardSpellEffect>();
            // The slots constructor already pads to one entry per slot, so a new character can use
            // Get and Set straight away.
            this.EquipmentSlots = new CharEquipmentSlots();
        }
        protected List<GameCardEquipment> GetEquipments()
        {
            return EquipmentSlots.GetAsList();
        }
        public abstract void PrepareForSave();
        [JsonIgnore]
        [XmlIgnore]
        public abstract XQConsts.CharTypes CharType { get; }
        public abstract float GetBaseMoveSpeed();
        [JsonIgnore]
        [XmlIgnore]
        public virtual bool IsPlaying { get { return this.Status == XQConsts.CharStatuses.Normal; } }
        /// <summary>
        /// A general routine to set correct states for character objects of old save games, which are missing some properties.
        /// </summary>
        public virtual void Init()
        {
            // Only fills an empty name, so a saved "cnm" value is kept.
            if (string.IsNullOrEmpty(Name))
            {
                // Set name
                Name = GetCharacterName();
            }
            if (Spells == null) { Spells = new List<GameCardSpell>(); }
            if (ItemEffects == null) { ItemEffects = new List<GameCardItem>(); }
            if (SpellEffects == null) { SpellEffects = new List<GameCardSpellEffect>(); }
            if (EquipmentSlots == null) { EquipmentSlots = new CharEquipmentSlots(); }
            // Runs even for slots just created here, because a save made with fewer slots must be
            // padded before any slot is indexed.
            EquipmentSlots.Init();
            foreach (GameCardSpell spell in Spells)
            {
                spell.Init();
            }
            foreach (GameCardItem itemEffect in ItemEffects)
            {
                itemEffect.Init();
            }
            foreach (GameCardSpellEffect spellEffect in SpellEffects)
            {
                spellEffect.Init();
            }
        }
        /// <summary>
        /// Inflict 50% damage to a character.
        /// </summary>
        public void RemoveHalfHP()
        {
            // Integer halving rounds down, and the floor of 1 means this never kills: 7 becomes 3,
            // and 1 stays 1. A character at 0 or below is left unchanged.
            if (HPCurrent > 0)
            {
                this.HPCurrent = this.HPCurrent / 2;
                if (HPCurrent < 1) { HPCurrent = 1; }
            }
        }
        /// <summary>
        /// When starting a completely new game or training mode set these initial values for all party members.
        /// </summary>
        public void InitForNewGame()
        {
            this.Status = XQConsts.CharStatuses.Normal;
            // The maxima include equipment and stat bonuses, so equipment must already be in place
            // before this call.
            this.HPCurrent = GetMaxHealthPoints();
            this.MPCurrent = GetMaxMagicPoints();
            // Active buffs and item effects are dropped. Spells are kept, but each one is reset.
            this.SpellEffects = new List<GameCardSpellEffect>();
            this.ItemEffects = new List<GameCardItem>();
            this.DeathTimer = 0;
            if (Spells != null)
            {
                foreach (GameCardSpell spell in Spells)
                {
                    spell.InitForNewGame();
                }
            }
        }
        /// <summary>
        /// Add a spell effect to the character, but remove previous elemental damage effects first =>
        /// Add Lightning Damage removes Add Fire Damage effect;
        /// </summary>
        /// <param name="effect"></param>
        public void AddSpellEffect(GameCardSpellEffect effect)
        {
            // Remove element damage effects =>
            if (effect.EffectType == GameCardSpell.EffectTypes.AddFireDamage
                || effect.EffectType == GameCardSpell.EffectTypes.AddPoisonDamage
                || effect.EffectType == GameCardSpell.EffectTypes.AddIceDamage
                || effect.EffectType == GameCardSpell.EffectTypes.AddLightningDamage)
            {
                // Only one elemental damage effect may be active, and GetElementalDamage relies on
                // this. RemoveSpellEffectByType removes one match per call, so if effects are only
                // added here, each element has at most one effect to remove.
                RemoveSpellEffectByType(GameCardSpell.EffectTypes.AddFireDamage);
                RemoveSpellEffectByType(GameCardSpell.EffectTypes.AddPoisonDamage);
                RemoveSpellEffectByType(GameCardSpell.EffectTypes.AddIceDamage);
                RemoveSpellEffectByType(GameCardSpell.EffectTypes.AddLightningDamage);
            }
            // Other effect types are appended without a check, so several of the same type can
            // coexist. The damage, defense and regen sums add them all.
            this.SpellEffects.Add(effect);
        }
        public void RemoveSpellEffectByType(GameCardSpell.EffectTypes effectType)
        {
            // Removes only the first effect of that type.
            GameCardSpellEffect effect = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == effectType).FirstOrDefault();
            if (effect != null) { SpellEffects.Remove(effect); }
        }
        public bool HasSpellEffectByType(EffectTypes effectType)
        {
            GameCardSpellEffect effect = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == effectType).FirstOrDefault();
            return effect != null;
        }
        public void RemoveSpellEffect(GameCardSpellEffect effect)
        {
            this.SpellEffects.Remove(effect);
        }
        /// <summary>
        /// Get the maximum health point value of the character, from basic value and constitution attribute
        /// </summary>
        /// <returns></returns>
        public int GetMaxHealthPoints()
        {
            int hp = this.HPMax;
            StdStats current = GetCurrentStats();
            // Con here already includes equipment stat bonuses. For example, HPMax 100, Con 12 and
            // +25 life from equipment give 100 + 120 + 25 = 245.
            hp += current.Con * 10;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null) { hp += equipment.Sum(x => x.GetIncreaseLifeAmount()); }
            return hp;
        }
        /// <summary>
        /// Get the maximum magic point value of the character, from basic value and intelligence attribute
        /// </summary>
        /// <returns></returns>
        public int GetMaxMagicPoints()
        {
            int mp = this.MPMax;
            StdStats current = GetCurrentStats();
            // Same scheme as health: MPMax, plus 10 per Int point including equipment, plus
            // equipment magic bonuses.
            mp += current.Int * 10;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null) { mp += equipment.Sum(x => x.GetIncreaseMagicAmount()); }
            return mp;
        }
        /// <summary>
        /// Set a new current health point value 
        /// </summary>
        /// <param name="amount"></param>
        public bool RemoveHealthPoints(int amount)
        {
            this.HPCurrent -= amount;
            if (HPCurrent <= 0)
            {
                this.HPCurrent = 0;
                // Returns true only on the transition into Dead. Further hits on a dead character
                // return false, so callers see each death once.
                if (this.Status != XQConsts.CharStatuses.Dead)
                {
                    this.Status = XQConsts.CharStatuses.Dead;
                    // Prepare ally to be removed by LevelController
                    if (this.CharType == XQConsts.CharTypes.Ally)
                    {
                        // Only allies get a death delay here.
                        DeathTimer = LevelHelper.GetAllyDeathTime(this);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Set a new current magic point value 
        /// </summary>
        /// <param name="amount"></param>
        public void RemoveMagicPoints(int amount)
        {
            this.MPCurrent -= amount;
            if (MPCurrent < 0)
            {
                this.MPCurrent = 0;
            }
        }
        /// <summary>
        /// Get values in the stats list of standard stats for strength, dexterity, intelligence & constitution, increased by equipment.
        /// </summary>
        /// <returns></returns>
        public StdStats GetCurrentStats()
        {
            StdStats current = new StdStats();
            current.Str = Stats.Str;
            current.Dex = Stats.Dex;
            current.Int = Stats.Int;
            current.Con = Stats.Con;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                int val = equipment.Sum(x => x.GetIncreaseStatsStrAmount());
                current.Str += val;
                // The flag is set only for a positive equipment total. A negative total lowers the
                // stat but leaves the flag false.
                current.IsStrIncreased = val > 0;
                val = equipment.Sum(x => x.GetIncreaseStatsDexAmount());
                current.Dex += val;
                current.IsDexIncreased = val > 0;
                val = equipment.Sum(x => x.GetIncreaseStatsIntAmount());
                current.Int += val;
                current.IsIntIncreased = val > 0;
                val = equipment.Sum(x => x.GetIncreaseStatsConAmount());
                current.Con += val;
                current.IsConIncreased = val > 0;
            }
            return current;
        }
        [JsonIgnore]
        [XmlIgnore]
        public GameCardEquipment Weapon { get { return GetCurrentEquipmentByCategory(XQConsts.EquipCategories.Weapon); } }
        [JsonIgnore]
        [XmlIgnore]
        public GameCardEquipment ArmorBody { get { return GetCurrentEquipmentByCategory(XQConsts.EquipCategories.Body); } }
        public GameCardEquipment GetCurrentEquipmentByCategory(XQConsts.EquipCategories category)
        {
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                // Takes the first card of the category in slot order, so Weapon and ArmorBody are
                // the lowest slot holding that category.
                GameCardEquipment card = equipment.Where(x => x.EquipmentCategory == category).FirstOrDefault();
                return card;
            }
            return null;
        }
        /// <summary>
        /// Get the minimum and maximum damage of the character's attack: equipment damage, raised 1% per strength point and by damage factor skills/spells.
        /// </summary>
        /// <param name="excludeActiveSpells">If true, any activated spells of the character are ignored.</param>
        /// <returns>[min, max]</returns>
        public int[] GetCurrentDamage(bool excludeActiveSpells = false)
        {
            int min = 0, max = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                min = equipment.Sum(x => x.GetDamageMin());
                max = equipment.Sum(x => x.GetDamageMax());
            }
            // Each Str point adds 1%. Passive and active DamageFactor values are then added to the
            // factor, not multiplied. For example, Str 50, passive 0.2 and active 0.1 give 1.8, so
            // 10–20 equipment damage becomes 18–36.
            float factor = 1f + GetCurrentStats().Str * 0.01f;
            GameCardEquipment weapon = Weapon;
            if (Spells != null)
            {
                // A passive effect with no weapon filter always applies. An effect with a filter
                // applies only when a weapon is equipped and its subcategory is listed.
                factor += Spells.Where(x => x.IsPassive && x.Effects != null).SelectMany(x => x.Effects)
                    .Where(x => x.EffectType == EffectTypes.DamageFactor && (x.FilterWeaponCategories == null || (weapon != null && x.FilterWeaponCategories.Contains(weapon.EquipmentSubCategory))))
                    .Sum(x => x.Value);
            }
            if (!excludeActiveSpells && SpellEffects != null)
            {
                factor += SpellEffects.Where(x => x.EffectType == EffectTypes.DamageFactor).Sum(x => x.Value);
            }
            // The floor keeps strongly negative factors from turning damage negative. Results are
            // truncated toward zero.
            if (factor < 0f) { factor = 0f; }
            return new int[] { (int)(min * factor), (int)(max * factor) };
        }
        /// <summary>
        /// Get an average or exact damage value for the character's attack strength, increased by equipment and skills/spells. Used for calculating got experience points.
        /// </summary>
        /// <param name="excludeActiveSpells">If true, any activated spells of the ally are ignored.</param>
        /// <returns></returns>
        public int GetCurrentAvgDamage(bool excludeActiveSpells = false)
        {
            int[] minMax = GetCurrentDamage(excludeActiveSpells);
            // The average is truncated, and only one element's damage is added. For example, 18–36
            // gives 27, and with 5 fire damage the result is 32.
            int avg = (int)((minMax[0] + minMax[1]) / 2.0f);
            bool isFire, isIce, isLightning, isPoison;
            int elementalDamage = GetElementalDamage(out isFire, out isIce, out isLightning, out isPoison);
            avg += elementalDamage;
            return avg;

        }
        public float GetCurrentDamagePerSecond(bool excludeActiveSpells = false)
        {
            // DPS divides the average by the animation length shortened by attack speed and then
            // by 0.9. For example, avg 32, length 1.0 and speed 1.2 give 32 / 0.75 ≈ 42.7. With no
            // weapon, or a length of 0 or less, the plain average is returned.
            float dmg = GetCurrentAvgDamage(excludeActiveSpells);
            GameCardEquipment weapon = this.Weapon;
            if (weapon != null)
            {
                float animationLength = weapon.AnimationLength;
                if (animationLength > 0)
                {
                    float atkSpeedFactor = GetAttackSpeedFactor();
                    // A speed factor of 0 or less leaves the length unscaled, so there is no
                    // division by zero.
                    if (atkSpeedFactor > 0f)
                    {
                        animationLength = animationLength / atkSpeedFactor;
                    }
                    // Ranged weapons do not have 100% efficiency regarding the animation length
                    if (weapon.IsRanged)
                    {
                        animationLength = animationLength * 0.9f;
                    }
                    else
                    {
                        animationLength = animationLength * 0.9f;
                    }
                    return (dmg / animationLength);
                }
            }
            return dmg;
        }
        /// <summary>
        /// Return true if a character is stunned, which is a skill that enemy mobs and Thorn use.
        /// </summary>
        /// <returns></returns>
        public bool IsStunned()
        {
            if (SpellEffects != null)
            {
                return SpellEffects.Where<GameCardSpellEffect>(x => (x.EffectType == EffectTypes.Stun)).Count() > 0;
            }
            return false;
        }
        public bool IsFrozen()
        {
            if (SpellEffects != null)
            {
                return SpellEffects.Where<GameCardSpellEffect>(x => (x.EffectType == EffectTypes.Freeze)).Count() > 0;
            }
            return false;
        }
        /// <summary>
        /// 0 means: no multi arrows. >0 means: the number of arrows to shoot with [GetCurrentDamage() / damageFactor per arrow].
        /// If 0, nothing is changed, also no magic point are decreased.
        /// If > 0, magic points are decreased, the damageFactor needs to be used with the number of arrows.
        /// </summary>
        /// <param name="damageFactor"></param>
        /// <returns></returns>
        public int GetAndUseMultiShotArrows(ref float damageFactor)
        {
            if (Spells != null && Spells.Count > 0)
            {
                GameCardEquipment weapon = Weapon;
                if (weapon != null && weapon.EquipmentSubCategory == XQConsts.EquipSubCategories.Bow)
                {
                    // The first (and only) spell has a toggle-state
                    GameCardSpell multiArrowSpell = Spells
                        .Where<GameCardSpell>(x => x.IsToggleActive && x.MainEffect.EffectType == GameCardSpell.EffectTypes.MultiArrows)
                        .FirstOrDefault();
                    // MP is deducted only when there is enough of it. When 0 is returned,
                    // damageFactor is not touched.
                    if (multiArrowSpell != null && MPCurrent >= multiArrowSpell.MagicCost)
                    {
                        // Numbers of arrows to shoot >= 2
                        this.RemoveMagicPoints(multiArrowSpell.MagicCost);
                        damageFactor = multiArrowSpell.MainEffect.Value;
                        return multiArrowSpell.MainEffect.TargetsCount;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Return non-null and a clone of the spell, when the ranged attack has a special effect, otherwise return null.
        /// If the spell has a cost and returns non-null, but the magic points of the character are too low, both PlayerLevelController and EnemyController are responsible to cancel the clone's cast.
        /// </summary>
        /// <returns></returns>
        public GameCardSpell GetAndUseRangerAbilities()
        {
            GameCardSpell spell = GetRangerHitEffect();
            // MP is deducted here, before the cast. The returned object comes from
            // CloneForCasting, not the spell kept in Spells.
            if (spell != null && MPCurrent >= spell.MagicCost)
            {
                this.RemoveMagicPoints(spell.MagicCost);
                return spell.CloneForCasting();
            }
            return null;
        }

        /// <summary>
        /// The ranger has effect skills activated, which may change the type of his ranged weapon.
        /// Only modify the projectile for arrows.
        /// </summary>
        /// <param name="rangerHitSpell"></param>
        public void UpdateProjectileType(GameCardSpell rangerHitSpell)
        {
            // Requires an equipped weapon with RangedStats. Non-arrow projectiles are never
            // changed.
            if (LevelHelper.IsArrow(this.Weapon.RangedStats.ProjectileStats.ProjectileType))
            {
                // Reset first, so turning a ranger spell off, or a spell type not listed below,
                // gives the standard arrow again.
                Weapon.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowStd";
                if (rangerHitSpell != null)
                {
                    if (rangerHitSpell.SpellType == XQConsts.SpellCardTypes.ExplodingArrows)
                    {
                        Weapon.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowRed";
                    }
                    else if (rangerHitSpell.SpellType == XQConsts.SpellCardTypes.FreezingArrows)
                    {
                        Weapon.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowBlue";
                    }
                    else if (rangerHitSpell.SpellType == XQConsts.SpellCardTypes.ThunderArrows)
                    {
                        Weapon.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowPurple";
                    }
                    else if (rangerHitSpell.SpellType == XQConsts.SpellCardTypes.CursedArrows)
                    {
                        Weapon.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowGreen";
                    }
                }
            }
        }
        /// <summary>
        /// Every character is exposed to damage absorbation done by a sacred shield or elemental shield, except when the character is invincible.
        /// A sacred shield absorbs 'CurrentDurationValue' damage.
        /// </summary>
        /// <param name="value"></param>
        public virtual void AbsorbeDamage(ref int value)
        {
            // Invincibility zeroes the hit without using up any shield.
            if (IsInvincible) { value = 0; }
            else if (SpellEffects != null && SpellEffects.Count > 0)
            {
                List<GameCardSpellEffect> sacredShields = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.AbsorbDamage).ToList<GameCardSpellEffect>();
                foreach (GameCardSpellEffect effect in sacredShields)
                {
                    // Shields are used in list order. For example, shields of 30 and 50 against a
                    // hit of 60 leave 0 and 20, and the hit becomes 0. Once the hit is 0, later
                    // shields lose nothing.
                    if(effect.CurrentDurationValue >= value)
                    {
                        effect.CurrentDurationValue -= value;
                        value = 0;
                    }
                    else if(effect.CurrentDurationValue > 0)
                    {
                        // Convert.ToInt32 rounds a fractional shield value to the nearest integer
                        // rather than truncating it.
                        value = value - Convert.ToInt32(effect.CurrentDurationValue);
                        effect.CurrentDurationValue = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Get a factor to multiply damage amounts with to reduce the arriving hit damage for the character
        /// Stat's global defense multiplier is not applied here.
        /// </summary>
        /// <returns></returns>
        public float GetCurrentDamageReduction()
        {
            int armor = GetCurrentArmor();
            // Armor a gives 0.004a / (1 + 0.004a), which stays below 1. For example, armor 250
            // gives 0.5, 500 gives about 0.667, and 0 gives 0.
            float factor = (armor * 0.004f) / (1 + 0.004f * armor);
            return factor;
        }
        /// <summary>
        /// Get current charakter's armor, raised by spells and equipment.
        /// Reduces any type of arriving damage by using a formula with this value.
        /// Stat's global defense multiplier is *not* applied here. 
        /// </summary>
        /// <returns></returns>
        public int GetCurrentArmor()
        {
            float armor = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                armor += equipment.Sum(x => x.GetArmorClass());
            }
            if (Spells != null)
            {
                float defenseFactor = Spells.Where(x => x.IsPassive).Sum(x => x.GetDefenseFactor());
                if (defenseFactor != 0)
                {
                    // The passive factor scales equipment armor first. The active factor then
                    // scales the raised value, so the two compound: 100 with 0.2 then 0.5 gives
                    // 120, then 180.
                    armor += (armor * defenseFactor);
                }
            }
            if (SpellEffects != null)
            {
                float defenseFactor = SpellEffects.Where(x => x.EffectType == GameCardSpell.EffectTypes.DefenseFactor).Sum(x => x.Value);
                if (defenseFactor != 0)
                {
                    armor += (armor * defenseFactor);
                }
            }
            // Clamped at 0 and then truncated.
            if (armor < 0) { armor = 0; }
            return (int)armor;
        }
        /// <summary>
        /// Increase the current character health points by a specific amount, limited to the maximum health points.
        /// </summary>
        /// <param name="increaseLifePoints"></param>
        public void IncreaseCurrentHealthPoints(int increaseLifePoints)
        {
            int newCurrentHP = HPCurrent + increaseLifePoints;
            // A current value already above the maximum, for example after unequipping, is lowered
            // to the maximum by any call.
            if (newCurrentHP > GetMaxHealthPoints()) { newCurrentHP = GetMaxHealthPoints(); }
            HPCurrent = newCurrentHP;
        }
        /// <summary>
        /// Increase the current character magic points by a specific amount. Not used for regeneration.
        /// </summary>
        /// <param name="increaseMagicPoints"></param>
        public void IncreaseCurrentMagicPoints(int increaseMagicPoints)
        {
            int newCurrentMP = MPCurrent + increaseMagicPoints;
            if (newCurrentMP > GetMaxMagicPoints()) { newCurrentMP = GetMaxMagicPoints(); }
            MPCurrent = newCurrentMP;
        }
        public float GetCurrentHealthPct()
        {
            int lifeMax = GetMaxHealthPoints();
            if (lifeMax > 0)
            {
                // Percent on a 0–100 scale. It exceeds 100 if the current value is above the
                // maximum, and is 0 when the maximum is 0 or less.
                return ((float)HPCurrent * 100f / (float)lifeMax);
            }
            return 0;
        }
        public float GetCurrentMagicPct()
        {
            int magicMax = GetMaxMagicPoints();
            if (magicMax > 0)
            {
                return ((float)MPCurrent * 100f / (float)magicMax);
            }
            return 0;
        }
        /// <summary>
        /// Return damage amount for the first elemental effect found, because there is never more than one active.
        /// The corresponding bool will be true (others false).
        /// </summary>
        /// <param name="isFire"></param>
        /// <param name="isIce"></param>
        /// <param name="isLightning"></param>
        /// <param name="isPoison"></param>
        /// <returns></returns>
        public int GetElementalDamage(out bool isFire, out bool isIce, out bool isLightning, out bool isPoison)
        {
            isFire = false;
            isIce = false;
            isLightning = false;
            isPoison = false;
            // Checked in the order fire, ice, lightning, poison. If equipment gives more than one
            // element, only the first nonzero one counts and the others are ignored.
            int amount = GetFireDamage();
            if (amount > 0) { isFire = true; return amount; }
            amount = GetIceDamage();
            if (amount > 0) { isIce = true; return amount; }
            amount = GetLightningDamage();
            if (amount > 0) { isLightning = true; return amount; }
            amount = GetPoisonDamage();
            if (amount > 0) { isPoison = true; return amount; }
            return 0;
        }
        /// <summary>
        /// Search all equipment cards and active spell effects for fire damage.
        /// </summary>
        /// <returns></returns>
        public int GetFireDamage()
        {
            int fireDamage = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                fireDamage = equipment.Sum(x => x.GetFireDamage());
            }
            if (SpellEffects != null)
            {
                // Effect values are summed before truncation to int, so 2.5 + 2.5 adds 5.
                fireDamage += (int)SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.AddFireDamage).Sum(x => x.Value);
            }
            return fireDamage;
        }
        public int GetIceDamage()
        {
            int dmg = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                dmg = equipment.Sum(x => x.GetIceDamage());
            }
            if (SpellEffects != null)
            {
                dmg += (int)SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.AddIceDamage).Sum(x => x.Value);
            }
            return dmg;
        }
        public int GetLightningDamage()
        {
            int dmg = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                dmg = equipment.Sum(x => x.GetLightningDamage());
            }
            if (SpellEffects != null)
            {
                dmg += (int)SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.AddLightningDamage).Sum(x => x.Value);
            }
            return dmg;
        }
        public int GetPoisonDamage()
        {
            int dmg = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                dmg = equipment.Sum(x => x.GetPoisonDamage());
            }
            if (SpellEffects != null)
            {
                dmg += (int)SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.AddPoisonDamage).Sum(x => x.Value);
            }
            return dmg;
        }
        #endregion ---------- Public ----------

        #region ---------- Private ----------

        /// <summary>
        /// Return the specific name to print in reports. Also set as value in [Name] when new game starts.
        /// </summary>
        /// <returns></returns>
        protected abstract string GetCharacterName();
        /// <summary>
        /// Return the active spell, when the ranger has a projectile with special effects activated, otherwise null.
        /// This modification set does not use any multi-arrow skills with the bow.
        /// </summary>
        /// <returns></returns>
        public GameCardSpell GetRangerHitEffect()
        {
            GameCardEquipment weapon = Weapon;
            if (weapon != null
                && weapon.EquipmentSubCategory == XQConsts.EquipSubCategories.Bow
                && Spells != null)
            {
                GameCardSpell effectSpell = Spells
                    .Where(x => x.IsToggleActive && x.MainEffect.EffectTrigger == GameCardSpell.EffectTriggers.OnHitTarget)
                    .FirstOrDefault();
                if (effectSpell != null)
                {
                    return effectSpell;
                }
            }
            return null;
        }
        #endregion

        #region ---------- Get/Set Stats ----------
        /// <summary>
        /// Return the current regeneration of health points per second, based on character level, and including skill cards.
        /// </summary>
        /// <returns></returns>
        public float GetRegenHpPerSecond()
        {
            // These base values apply to every type other than Ally and Enemy.
            float value = 0.5f;
            float perLevelFactor = 0.02f;
            if (CharType == XQConsts.CharTypes.Ally)
            {
                value = 0.75f;
                perLevelFactor = 0.04f;
            }
            else if (CharType == XQConsts.CharTypes.Enemy)
            {
                value = 0.6f;
                perLevelFactor = 0.04f;
            }
            // For example, an ally at level 11 gets 0.75 + 10 × 0.04 = 1.15 per second. +20% from
            // equipment makes 1.38, and a +50% effect then makes 2.07.
            value += (float)(CharLevel - 1) * perLevelFactor;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                value += (value / 100) * equipment.Sum(x => x.GetIncreaseLifeRegenPct());
            }
            if (SpellEffects != null)
            {
                float regenFactor = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.IncreaseLifeRegenPct).Sum(x => x.Value);
                // Only a positive effect total is applied, while equipment percentages may also
                // lower the value.
                if (regenFactor > 0)
                {
                    value += (value / 100) * regenFactor;
                }
            }
            if (value < 0) { value = 0; }
            return value;
        }
        /// <summary>
        /// Return the current regeneration of magic points per second, based on character level and intelligence, and including skill cards.
        /// NPC allies obly have a base value.
        /// </summary>
        /// <returns></returns>
        public float GetRegenMpPerSecond()
        {
            // Enemies never regenerate MP. Allies keep a flat 0.6. Only heroes scale with Int and
            // bonuses, and any other type keeps 0.65.
            if (CharType == XQConsts.CharTypes.Enemy) return 0f;
            float value = 0.65f;
            if (CharType == XQConsts.CharTypes.Ally) { value = 0.6f; }
            if (CharType == XQConsts.CharTypes.Hero)
            {
                StdStats charStats = GetCurrentStats();
                // Each Int point adds 3%. For example, Int 20 gives 0.65 × 1.6 = 1.04.
                value += (value * (charStats.Int * 0.03f));
                List<GameCardEquipment> equipment = GetEquipments();
                if (equipment != null)
                {
                    value += (value / 100) * equipment.Sum(x => x.GetIncreaseManaRegenPct());
                }
                if (SpellEffects != null)
                {
                    float increaseFactor = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.IncreaseManaRegenPct).Sum(x => x.Value);
                    if (increaseFactor > 0)
                    {
                        value += (value / 100) * increaseFactor;
                    }
                }
            }
            if (value < 0) { value = 0; }
            return value;
        }

        /// <summary>
        /// Return the current factor in percents, representing the gold amount given when the character dies.
        /// </summary>
        /// <returns></returns>
        public float GetCurrentGoldFactor()
        {
            float value = 1;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                // This is a multiplier starting at 1, so +25% gives 1.25. The luck factor below
                // starts at 0 and gives 0.25 for the same bonus.
                value += ((float)equipment.Sum(x => x.GetIncreaseGoldPct()) / 100);
            }
            return value;
        }
        /// <summary>
        /// Return the current factor in percents, representing the loot drop chance when the character dies.
        /// </summary>
        /// <returns></returns>
        public float GetCurrentLuckFactor()
        {
            float value = 0f;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                value += ((float)equipment.Sum(x => x.GetIncreaseLuckPct()) / 100);
            }
            return value;
        }
        /// <summary>
        /// Return the percentage a character heals some health points, when evoking damage to an enemy, using equipment. 
        /// </summary>
        /// <returns></returns>
        public float GetLifeLeechFactor()
        {
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                return equipment.Sum(x => x.GetLifeLeechPct()) / 100f;
            }
            return 0;
        }
        /// <summary>
        /// Return the percentage a character heals some magic points, when evoking damage to an enemy, using equipment. 
        /// </summary>
        /// <returns></returns>
        public float GetManaLeechFactor()
        {
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                return equipment.Sum(x => x.GetManaLeechPct()) / 100f;
            }
            return 0;
        }
        public int GetAttackStunPct(out float length)
        {
            length = 0;
            int result = 0;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                foreach (GameCardEquipment card in equipment)
                {
                    float localLength = 0f;
                    int localStun = card.GetIncreaseStunPct(out localLength);
                    if (localStun > 0)
                    {
                        result += localStun;
                        // Stun chances add up across cards, but the duration is the longest single
                        // one, not a sum. Cards without a stun chance do not affect the duration.
                        if (localLength > length) { length = localLength; }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Return the current dodge change in percent, including all equipment items.
        /// A maximum of 90 percent is guaranteed to be returned.
        /// </summary>
        public int GetDodgePct()
        {
            StdStats totalStats = GetCurrentStats();
            float dodge = (totalStats.Dex * 0.08f);
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                dodge += equipment.Sum(x => x.GetIncreaseDodgePct());
            }            
            // Convert.ToInt32 rounds to the nearest integer, with halves to even. For example, Dex
            // 60 gives 4.8, and with +10 from equipment 14.8 rounds to 15. The result is clamped
            // to 0–90.
            int value = Convert.ToInt32(dodge);
            if (value < 0) { value = 0; }
            if (value > 90) { value = 90; }
            return value;
        }
        /// <summary>
        /// Return the current block change in percent, using all equipment items.
        /// </summary>
        public int GetBlockPct()
        {
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                // Not clamped, so the total can be above 100 or below 0.
                return equipment.Sum(x => x.GetBlockPct());
            }
            return 0;
        }
        /// <summary>
        ///  Always return an integer between 0-90, including dexterity and equipment.
        /// </summary>
        /// <returns></returns>
        public int GetCriticalPct()
        {
            StdStats totalStats = GetCurrentStats();
            float item = ((float)totalStats.Dex * 0.08f);
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                item += equipment.Sum(x => x.GetIncreaseCritPct());
            }
            int value = Convert.ToInt32(item);
            if (value < 0) { value = 0; }
            if (value > 90) { value = 90; }
            return value;
        }
        /// <summary>
        /// Not currently used.
        /// </summary>
        /// <returns></returns>
        public int GetMissPct()
        {
            int miss = 0;
            return miss;
        }
        /// <summary>
        /// Return a factor according to normal increase of move speed by equipment cards and an active speed spell effect.
        /// </summary>
        /// <returns></returns>
        public float GetMoveSpeedFactor()
        {
            float value = 1;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                value += ((float)equipment.Sum(x => x.GetMoveSpeedPct()) / 100);
            }
            if (SpellEffects != null)
            {
                // Only the first SpeedFactor effect counts, unlike damage and defense factors,
                // which sum. The same effect also raises attack speed.
                GameCardSpellEffect effect = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.SpeedFactor).FirstOrDefault();
                if (effect != null)
                {
                    value += effect.Value;
                }
            }
            return value;
        }
        /// <summary>
        /// Return a factor according to normal increase of attack speed by equipment cards and an active speed spell effect.
        /// For the player the dexterity attribute raises this factor as well: 80 dexterity gives a speed bonus of about 19%.
        /// </summary>
        /// <returns></returns>
        public float GetAttackSpeedFactor()
        {
            float value = 1;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                value += ((float)equipment.Sum(x => x.GetAttackSpeedPct()) / 100);
            }
            if (SpellEffects != null)
            {
                GameCardSpellEffect effect = SpellEffects.Where<GameCardSpellEffect>(x => x.EffectType == GameCardSpell.EffectTypes.SpeedFactor).FirstOrDefault();
                if (effect != null)
                {
                    value += effect.Value;
                }
            }
            if (CharType == XQConsts.CharTypes.Hero)
            {
                StdStats totalStats = GetCurrentStats();
                // The Dex bonus is 0.003d / (1 + 0.003d), which stays below 1. For example, Dex 80
                // gives 0.24 / 1.24 ≈ 0.194. It applies to heroes only.
                float temp1 = 1f + (0.003f * totalStats.Dex);
                float dexFactor = (totalStats.Dex * 0.003f / temp1);
                value += dexFactor;
            }
            return value;
        }
        /// <summary>
        /// Return a factor >= 0 according to normal decrease of spell card touch cooldown time by equipment cards.
        /// The lower it is, the shorter the time until the next touch can be executed.
        /// The interval step is 0.01 while the total value can land 0.1;
        /// </summary>
        /// <returns></returns>
        public float GetSpellCooldownFactor()
        {
            float value = 1;
            List<GameCardEquipment> equipment = GetEquipments();
            if (equipment != null)
            {
                value -= ((float)equipment.Sum(x => x.GetReduceSpellCooldownPct()) / 100);
            }
            // The floor keeps cooldowns at 10% or more. For example, a 95% reduction gives 0.05,
            // which is raised to 0.1.
            if (value < 0.1f) { value = 0.1f; }
            return value;
        }

        #endregion ---------- Get/Set Stats ----------
        #region Equipment
        /// <summary>
        /// Compare both character IDs and return true if the compared object ID is the same as this current one.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            // Two instances are equal when their CharId matches, whatever their other state.
            if (o != null && o is LevelCharacter && ((LevelCharacter)o).CharId == this.CharId) { return true; }
            return false;
        }
        public GameCardEquipment GetCurrentEquipment(XQConsts.EquipSlots slot)
        {
            GameCardEquipment equipment = EquipmentSlots.Get(slot);
            return equipment;
        }
        #endregion
        #region Spells
        public void EquipSpell(GameCardSpell spell)
        {
            // Check if a spell of the same type is already equiped, which has to be replaced
            for (int i=0; i<Spells.Count; i++)
            {
                if (Spells[i].SpellType == spell.SpellType)
                {
                    // A replacement keeps whatever ButtonBinding the new card carries. The old
                    // card's binding is not transferred, and the binding search below is skipped.
                    Spells[i] = spell;
                    return;
                }
            }
            if (spell.IsPassive == false)
            {
                // Analyse spell card binding numbers and give a next unused maximum of 8
                List<int> bindings = Spells.Select(x => x.ButtonBinding).ToList<int>();
                // Gives the lowest free binding from 1 to 8. When all eight are taken,
                // ButtonBinding is left unchanged. Passive spells never get a binding here.
                for (int i = 1; i <= 8; i++)
                {
                    if (bindings.Contains(i) == false)
                    {
                        spell.ButtonBinding = i;
                        break;
                    }
                }

            }
            Spells.Add(spell);
        }
        public virtual List<GameCardSpell> GetSpellsCastableInGame()
        {
            // Only active spells with a binding above 0 can be cast in game.
            return Spells.Where(x => !x.IsPassive && x.ButtonBinding > 0 )
                .ToList<GameCardSpell>();
        }
        #endregion
    }
}
