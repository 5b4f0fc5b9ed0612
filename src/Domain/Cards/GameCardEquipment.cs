/*
 * Models one equipment card: a small set of fields saved under short JSON keys (type, rarity, set
 * number, durability, identification, affix slots and affixes), plus many ignored fields that are
 * rebuilt at run time. The full constructor stores the saved values and calls Init, which runs
 * InitStatsAndEffect (fresh stat objects, defaults, then GameCardEquipmentHelper.InitEquipment,
 * then each affix's Init, then durability) and only then builds the name. InitAffixes is a
 * separate step that replaces the affix list. Its Accessories branch reads Effects, so for those
 * cards it needs Init to have run first. Most other getters sum the Value of the affixes of one
 * type and combine that with the base numbers in Effects to give combat stats, prices and
 * comparison figures.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Character;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Cards {
    /// <summary>
    /// Equality is by AssignedCardId and sort order is by equipment category; the two rules are
    /// independent of each other.
    /// </summary>
    public class GameCardEquipment : GameCard,IComparable<GameCardEquipment> {

        #region Attributes
        /// <summary>
        /// Saved as the enum member's name. The same name is used as the image file name and as the
        /// key suffix for the localized card name.
        /// </summary>
        [JsonProperty("et")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.EquipCardTypes EquipmentType;
        [JsonProperty("rrt")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.EquipRarities Rarity;
        /// <summary>
        /// Zero-based. The displayed name shows SetNumber + 1, and SetNumberMultiplier raises the
        /// price for values 1 to 4.
        /// </summary>
        [JsonProperty("ce")]
        public int SetNumber;
        /// <summary>
        /// After Init this holds the computed maximum, or -1 for an item without durability. Any
        /// saved value is overwritten whenever InitStatsAndEffect runs.
        /// </summary>
        [JsonProperty("rdd")]
        public int Durability=0;

        [JsonProperty("ii")]
        public bool IsUnidentified=false;
        /// <summary>
        /// None of the fields and properties from here to SuffixesSlots are saved. After
        /// deserializing they keep their defaults, and Effects and the stat objects stay null,
        /// until Init rebuilds them.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.EquipCategories EquipmentCategory;
        [XmlIgnore][JsonIgnore]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.EquipSubCategories EquipmentSubCategory;
        [XmlIgnore][JsonIgnore]
        public int Rating;
        [XmlIgnore][JsonIgnore]
        public int MinHeroLevel;
        [XmlIgnore][JsonIgnore]
        public int MinHeroLevelPerSet;
        [XmlIgnore][JsonIgnore]
        public StdStats RequiredStats;
        [XmlIgnore][JsonIgnore]
        public string IconName;
        /// <summary>
        /// Animation to use with it, if any.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public string AnimationCategory;
        [XmlIgnore][JsonIgnore]
        public bool IsIncludingLower=false;
        /// <summary>
        /// When this is greater than 1, GetCardName appends the one-based set number to the name.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public int AvailableSetsCount=0;

        [XmlIgnore][JsonIgnore]
        public bool IsRanged;
        [XmlIgnore][JsonIgnore]
        public bool IsTwoHanded;

        [XmlIgnore][JsonIgnore]
        public float AnimationLength;
        [XmlIgnore][JsonIgnore]
        public RangedStats RangedStats;
        [XmlIgnore][JsonIgnore]
        public MeleeStats MeleeStats;
        [XmlIgnore][JsonIgnore]
        public EquipmentEffects Effects;
        [XmlIgnore][JsonIgnore]
        public string DisabledParts { get; set; }
        [XmlIgnore][JsonIgnore]
        public string CommonPartsM { get; set; }
        [XmlIgnore][JsonIgnore]
        public string CommonPartsF { get; set; }
        [XmlIgnore][JsonIgnore]
        public bool IsReplacingPartM { get; set; }
        [XmlIgnore][JsonIgnore]
        public bool IsReplacingPartF { get; set; }
        [XmlIgnore][JsonIgnore]
        public int NumberOfPartsM { get; set; }
        [XmlIgnore][JsonIgnore]
        public int NumberOfPartsF { get; set; }
        [XmlIgnore][JsonIgnore]
        public int NumberOfPartsMLower { get; set; }
        [XmlIgnore][JsonIgnore]
        public int NumberOfPartsFLower { get; set; }

        /// <summary>
        /// Capacity for affixes. Each slot left empty adds 20% of the set-adjusted base to the gold
        /// cost.
        /// </summary>
        [JsonProperty("ff")]
        public int SuffixesSlots;
        [JsonProperty("esf")]
        public List<EquipmentAffix> Suffixes;
        #endregion

        /// <summary>
        /// Leaves Suffixes null and skips Init, so the object has no derived stats until Init is
        /// called. InitStatsAndEffect creates the missing list.
        /// </summary>
        public GameCardEquipment() { }
        public GameCardEquipment(XQConsts.EquipCardTypes equipType) : this(equipType, XQConsts.EquipRarities.A_Common, 0, false) { }
        public GameCardEquipment(XQConsts.EquipCardTypes equipType, XQConsts.EquipRarities rarity) : this(equipType, rarity, 0,false) { }
        public GameCardEquipment(XQConsts.EquipCardTypes equipType, XQConsts.EquipRarities rarity,int setNumber) : this(equipType, rarity, setNumber, false) { }
        /// <summary>
        /// The order matters: type, rarity and set number must be set before Init, because
        /// InitEquipment and GetCardName read them.
        /// </summary>
        public GameCardEquipment(XQConsts.EquipCardTypes equipType, XQConsts.EquipRarities rarity, int setNumber,bool isUnidentified) {
            EquipmentType = equipType;
            Rarity = rarity;
            SetNumber = setNumber;
            IsUnidentified = isUnidentified;
            // The list is created before Init so that the affix loop in InitStatsAndEffect runs
            // over an empty list.
            Suffixes = new List<EquipmentAffix>();

            Init();
        }

        #region 12-25-2018 With suffixes
        /// <summary>
        /// Discards any existing affixes. SuffixesSlots records the requested count before the
        /// accessory clamps. For an accessory asked for 0 slots and 0 affixes, one slot and one
        /// affix are used, but SuffixesSlots stays 0.
        /// </summary>
        public void InitAffixes(int affixesSlots,int affixesToAssign) {
            Suffixes = new List<EquipmentAffix>();

            SuffixesSlots = affixesSlots;
            // The accessory branch reads Effects.MaxAffixes, so Effects must already exist, which
            // Init guarantees.
            if(EquipmentCategory==XQConsts.EquipCategories.Accessories) {
                if(affixesSlots<=0) {
                    affixesSlots = 1;
                }
                if(affixesToAssign<=0) {
                    affixesToAssign = 1;
                }
                if(affixesSlots>Effects.MaxAffixes) {
                    affixesSlots = Effects.MaxAffixes;
                }
            }
            // The affix count never exceeds the slots. For example, 2 slots and 5 requested
            // affixes gives 2 affixes.
            if(affixesToAssign>affixesSlots) {
                affixesToAssign = affixesSlots;
            }
            // For a non-accessory with no affixes to assign, the list simply stays empty and the
            // helper is not called.
            if(affixesToAssign>0) {
                GameCardEquipmentHelper.InitEquipmentAffixes(this,affixesSlots,affixesToAssign);
            }
        }
        #endregion

        /// <summary>
        /// The stats are built before the name so that GetCardName sees AvailableSetsCount and
        /// SetNumber as they stand once InitStatsAndEffect has finished.
        /// </summary>
        public void Init() {
            InitStatsAndEffect();
            Name = GetCardName();
            Description = GetCardDescription();
        }

        public override string GetImageFileNameNoPath() {
            return EquipmentType.ToString();
        }
        /// <summary>
        /// Enemy types return their raw enum name. Other types look up "equip" plus the type name
        /// and fall back to the enum name when the result is empty. With 3 available sets and
        /// SetNumber 0, " 1" is appended. Any exception is logged and the raw enum name is
        /// returned.
        /// </summary>
        private string GetCardName() {
            var name = "";
            try {
                if(EquipmentType == XQConsts.EquipCardTypes.EnemyArmor ||
                       EquipmentType == XQConsts.EquipCardTypes.EnemyWeapon)
                {
                    return EquipmentType.ToString();
                }

                name = XCardsRes.GetString("equip" + EquipmentType.ToString());
                if(String.IsNullOrEmpty(name)) {
                    name = EquipmentType.ToString();
                }
                if(AvailableSetsCount >1) {
                    name += " " + (SetNumber + 1);
                }
            } catch(Exception e) {
                UnityEngine.Debug.Log("Error getting item name: "+ e);
                return EquipmentType.ToString();
            }
            return name;
        }
        private string GetCardDescription() {
            return "";
        }

        /// <summary>
        /// The defaults are set before InitEquipment so the helper can override them. The affixes
        /// are initialized after it, and durability is computed last because its maximum depends on
        /// both Effects and the affix list.
        /// </summary>
        protected void InitStatsAndEffect() {
            Effects = new EquipmentEffects();
            MeleeStats = new MeleeStats();
            RangedStats = new RangedStats();
            RequiredStats = new StdStats();
            if(Suffixes == null) {
                Suffixes = new List<EquipmentAffix>();
            }

            IsPurchasable = true;
            IsSellable = true;
            MinHeroLevel = 0;
            GoldCost = 0;
            Durability = -1;
            GameCardEquipmentHelper.InitEquipment(this);
            foreach(var a in Suffixes) {
                a.Init();
            }
            // A positive maximum becomes the current durability. Zero or a negative value,
            // including an indestructible affix, gives -1.
            int durMax = GetDurabilityMax();
            if(durMax>0) {
                Durability=durMax;
            } else {
                Durability=-1;
            }
        }
        /// <summary>
        /// A base maximum of zero or less is returned unchanged. If any indistruct affix is
        /// present, the result is 0. Otherwise the summed durability_pct is added, rounded by
        /// Convert.ToInt32, which rounds halves to even: a base of 50 with 25% adds 12.5, rounded
        /// to 12, giving 62.
        /// </summary>
        public int GetDurabilityMax() {
            int durMax = Effects.DurabilityMax;
            if(durMax>0) {
                var ea = Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.indistruct).FirstOrDefault();
                if(ea!=null) {
                    durMax=0;//indistructable
                } else {
                    durMax+=Convert.ToInt32(durMax * GetIncreaseDurabilityPct(    ) / 100f);
                }
            }            
            return durMax;
        }
        /// <summary>
        /// Every affix bonus is taken from the same set-adjusted base, so the bonuses add up rather
        /// than compound. Example: _goldCost 200 with SetNumber 2 gives 240. One affix of rank 3
        /// adds 36 (276), and one empty slot adds 48 (324). Because 324 is above 100, it is rounded
        /// down to a multiple of 50, giving 300.
        /// </summary>
        protected override int GetGoldCost() {
            int gold = (int)(_goldCost * SetNumberMultiplier);
            int goldToReturn = gold;

            if(Suffixes != null && Suffixes.Count>0) {
                foreach(var s in Suffixes) {
                    int rank = GameCardEquipmentHelper.GetAffixRank(s.Type,s.Level);
                    goldToReturn+=(int)((gold)*rank*0.05f);
                }
            }
            // If the list holds more affixes than there are slots, as the accessory clamp in
            // InitAffixes can produce, this is negative and adds nothing.
            int emptySuffixSlots = (SuffixesSlots-(Suffixes==null?0:Suffixes.Count));
            //we have room for one suffix/item: price increase by x1.2
            if(emptySuffixSlots>0) {
                goldToReturn+=(int)((gold) * emptySuffixSlots * 0.2f);
            }
            if(goldToReturn>100) {
                goldToReturn-=goldToReturn%50;
            }
            return goldToReturn;
        }

        /// <summary>
        /// 30% of GoldCost, and 30% of that again while unidentified. Above 10, the result is
        /// rounded down to a multiple of 5. For GoldCost 300: 90 identified, or 27, which becomes
        /// 25, unidentified.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public int SellCost {
            get {
                int sellAmt = (int)(GoldCost*0.3f);

                if(IsUnidentified) {
                    sellAmt = (int)(sellAmt*0.3f);
                }
                if(sellAmt>10) {
                    sellAmt-=sellAmt%5;
                }
                return sellAmt;
            }
        }

        /// <summary>
        /// 60% of GoldCost, rounded down to a multiple of 25 when above 25. A GoldCost of 300 gives
        /// 180, which becomes 175.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public int RepairCost {
            get {
                int amt = GoldCost;
                amt=(int)(amt*0.6f);
                if(amt >25) {
                    amt-=amt%25;
                }
                return amt;
            }
        }
        /// <summary>
        /// Sets 1 to 4 add 10% each, up to 1.4. Set 0 and any other value, including negative
        /// numbers, give 1.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public float SetNumberMultiplier {
            get {
                float setNumberMultiplier = 1f;
                if(SetNumber==1) {
                    setNumberMultiplier=1.1f;
                } else if(SetNumber==2) {
                    setNumberMultiplier=1.2f;
                } else if(SetNumber==3) {
                    setNumberMultiplier=1.3f;
                } else if(SetNumber==4) {
                    setNumberMultiplier=1.4f;
                } else {
                    setNumberMultiplier=1f;
                }
                return setNumberMultiplier;
            }
        }

        /// <summary>
        /// Only AssignedCardId is compared, so two cards of different types with the same id count
        /// as equal.
        /// </summary>
        public override bool Equals(object o) {
            if(o!=null && o is GameCardEquipment) {
                GameCardEquipment oCardEquip = (GameCardEquipment)o;
                return oCardEquip.AssignedCardId==this.AssignedCardId;
            }
            return false;
        }

        /// <summary>
        /// Orders only by the category sort index from CardsHelper. A null other compares as equal
        /// (0), not as smaller or larger.
        /// </summary>
        public int CompareTo(GameCardEquipment other) {
            if(other!=null) {
                int a = CardsHelper.GetEquipmentCategorySortIndex(EquipmentCategory);
                int b = CardsHelper.GetEquipmentCategorySortIndex(other.EquipmentCategory);
                return a.CompareTo(b);
            }
            return 0;
        }

        #region  RnD rpg
        #region Weapons
        /// <summary>
        /// A RangeSize of zero or less falls back to a distance of 12.
        /// </summary>
        public float GetRangedAttackDistance() {
            float distance = RangedStats.RangeSize>0?RangedStats.RangeSize:12;
            return distance;
        }
        /// <summary>
        /// A base reach of 1.8, extended by the melee stats' ExtraRange, which may also be
        /// negative.
        /// </summary>
        public float GetMeleeAttackDistance() {
            float distance = 1.8f;
            distance+=MeleeStats.ExtraRange;
            return distance;
        }

        /// <summary>
        /// The base SplashPct plus splash_pct affixes becomes a factor. For example, 0 + 25 gives
        /// 0.25 and widens the angle from 40 to 140. A total of zero or less keeps the angle at 40,
        /// and the factor is still returned.
        /// </summary>
        public float GetMeleeAttackAngle(out float splashFactor) {
            float angle = 40;
            int splashPct = Effects.SplashPct;
            splashPct+=GetIncreaseSplashPct();
            splashFactor=splashPct/100f;
            if(splashFactor>0) {
                angle=140;
            }
            return angle;
        }
        /// <summary>
        /// This and the similar getters below sum the Value of every affix of one type, so
        /// duplicate affixes stack. A null list gives 0.
        /// </summary>
        public int GetIncreaseLifeAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.lifeV).Sum(x=>x.Value);
        }
        public int GetIncreaseMagicAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.manaV).Sum(x=>x.Value);
        }
        public int GetIncreaseStatsStrAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.strengthV).Sum(x=>x.Value);
        }
        public int GetIncreaseStatsDexAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.dexV).Sum(x=>x.Value);
        }
        public int GetIncreaseStatsIntAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.intV).Sum(x=>x.Value);
        }
        public int GetIncreaseStatsConAmount() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.conV).Sum(x=>x.Value);
        }
        /// <summary>
        /// The stun percentages are summed. The length is the longest EffectLength among the stun
        /// affixes, or 0 when there are none.
        /// </summary>
        public int GetIncreaseStunPct(out float length) {
            length=0;
            if(Suffixes!=null) {
                var stuns = Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.stun_pct).ToList();
                if(stuns.Count>0) {
                    length=stuns.Max(x=>x.EffectLength);
                }
            }
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.stun_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseDodgePct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.dodge_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseCritPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.crit_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseSplashPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.splash_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseLuckPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.luck_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseGoldPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.gold_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseDurabilityPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.durability_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseLifeRegenPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.liferegen_pct).Sum(x=>x.Value);
        }
        public int GetIncreaseManaRegenPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.manaregen_pct).Sum(x=>x.Value);
        }
        public int GetReduceSpellCooldownPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.redmagic_cooldown_pct).Sum(x=>x.Value);
        }
        /// <summary>
        /// Block comes only from the base effects; affixes are not read here.
        /// </summary>
        public int GetBlockPct() {
            return Effects.BlockPct;//no more affix, only shields for block
        }
        /// <summary>
        /// The base MoveSpeedPct plus any movspeed_pct affixes.
        /// </summary>
        public int GetMoveSpeedPct() {
            int movespeedPct = Effects.MoveSpeedPct;
            movespeedPct+=Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.movspeed_pct).Sum(x=>x.Value);
            return movespeedPct;
        }
        #endregion

        #region Armor

        private int GetIncreaseArmorPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.armor_pct).Sum(x=>x.Value);
        }

        private int GetIncreaseDmgPct() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.dmg_pct).Sum(x=>x.Value);
        }
        private int GetIncreaseDmgValue() {
            return Suffixes==null?0:Suffixes.Where(x=>x.Type==XQConsts.EquipmentAffixesTypes.dmgV_pct).Sum(x=>x.Value);
        }

        /// <summary>
        /// Example: armor class 30 with 25% gives 7.5, which Convert.ToInt32 rounds to 8 (half to
        /// even), for 38.
        /// </summary>
        public int GetArmorClass() {
            int ac = Effects.ArmorClass;
            float pct = GetIncreaseArmorPct()/100f;            
            ac+=Convert.ToInt32(ac*pct);
            return ac;
        }
        public int GetDamageMin() {
            return GetDamage(Effects.DamageMin);
        }
        public int GetDamageMax() {
            return GetDamage(Effects.DamageMax);
        }
        /// <summary>
        /// Calculates damage % (and value) factors from affixes
        /// </summary>
        /// <param name="baseDmg"></param>
        /// <returns></returns>
        private int GetDamage(int baseDmg) {
            // The percentage is applied before the flat bonus, so the flat amount is not scaled.
            // Base 10 with dmg_pct 50 and dmgV_pct 3 gives 15 + 3 = 18. The dmgV_pct values are
            // added as a flat amount.
            int dmg = baseDmg;

            float pct = GetIncreaseDmgPct()/100f;
            dmg+=Convert.ToInt32(dmg*pct);

            int dmgV = GetIncreaseDmgValue();
            dmg+=dmgV;

            return dmg;
        }

        /// <summary>
        /// A MinHeroLevel of 1 or less skips the level check. All four stats must still meet
        /// RequiredStats, and failing either check returns false.
        /// </summary>
        public bool IsEquippableBy(int heroLevel, CharStats stats)
        {
            //(RnD rpg) 05-07-2018
            if(MinHeroLevel <= 1 || heroLevel >= MinHeroLevel)
            {
                if(stats.Str >= this.RequiredStats.Str
               && stats.Dex >= this.RequiredStats.Dex
               && stats.Int >= this.RequiredStats.Int
              && stats.Con >= this.RequiredStats.Con)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Elemental damage is a flat sum of the affix values. The Has methods below are true only
        /// when that sum is positive.
        /// </summary>
        public int GetFireDamage()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.firedmgV_pct).Sum(x => x.Value);
        }
        public int GetIceDamage()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.icedmgV_pct).Sum(x => x.Value);
        }
        public int GetLightningDamage()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.lightdmgV_pct).Sum(x => x.Value);
        }
        public int GetPoisonDamage()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.poisondmgV_pct).Sum(x => x.Value);
        }
        public bool HasFireDamage()
        {
            return GetFireDamage() > 0;
        }
        public bool HasIceDamage()
        {
            return GetIceDamage() > 0;
        }
        public bool HasLightningDamage()
        {
            return GetLightningDamage() > 0;
        }
        public bool HasPoisonDamage()
        {
            return GetPoisonDamage() > 0;
        }
        /// <summary>
        /// Get attack speed % increase affix
        /// </summary>
        /// <returns></returns>
        public int GetAttackSpeedPct()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.atkspeed_pct).Sum(x => x.Value);
        }

        public int GetLifeLeechPct()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.lifeleech).Sum(x => x.Value);
        }
        public int GetManaLeechPct()
        {
            return Suffixes == null ? 0 : Suffixes.Where(x => x.Type == XQConsts.EquipmentAffixesTypes.manaleech).Sum(x => x.Value);
        }

        #endregion

        #region Compare different weapons/shields
        #region Comparison Weapons
        /// <summary>
        /// Damage is based on dmg base plus elemental damage, passive skills and attack speed.
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public int GetDamageForComparison(Hero hero)
        {
            // Only the max damage is used. Elemental damage is added before the passive
            // multipliers, so it is scaled by them too. Each matching effect compounds on the
            // running total: 100 with two 0.1 effects gives 110, then 121. A null
            // FilterWeaponCategories applies to every weapon.
            int dmg = GetDamage(Effects.DamageMax);
            dmg += GetFireDamage();
            dmg += GetIceDamage();
            dmg += GetPoisonDamage();
            dmg += GetLightningDamage();
            
            if (hero.Spells != null)
            {
                var skills = hero.Spells.Where(x => x.IsPassive).ToList();
                foreach (var s in skills)
                {
                    var effects = s.Effects.Where(x => x.EffectType == GameCardSpell.EffectTypes.DamageFactor).ToList();
                    foreach (var eff in effects)
                    {
                        if (eff.FilterWeaponCategories == null ||
                            eff.FilterWeaponCategories.Contains(this.EquipmentSubCategory))
                        {
                            dmg += Convert.ToInt32(dmg * eff.Value);
                        }
                    }
                }
            }
            // Attack speed is applied last, and the cast to int truncates: 121 at 15% adds 18.15,
            // which becomes 18.
            int atkspeed = GetAttackSpeedPct();
            if (atkspeed > 0)
            {
                dmg += (int)(dmg * atkspeed / 100f);
            }
            return dmg;
        }
        #endregion

        #region Comparison Weapons and spells
        /// <summary>
        /// The Damage per second for the attack.
        /// </summary>
        /// <returns></returns>
        public float GetDamagePerSecond()
        {
            // Uses the average of min and max damage plus flat elemental damage, divided by an
            // attack length shortened by attack speed and then scaled by 0.9. Example: 10 and 20
            // give 15, plus 5 fire gives 20. A length of 1.0 at 20% speed becomes 0.8, then 0.72,
            // giving about 27.8.
            int dmgMin = GetDamage(Effects.DamageMin);
            int dmgMax = GetDamage(Effects.DamageMax);
            float dmg = (dmgMin + dmgMax)/2f;
            dmg += GetFireDamage();
            dmg += GetIceDamage();
            dmg += GetPoisonDamage();
            dmg += GetLightningDamage();

            float length = AnimationLength;
            int atkspeed = GetAttackSpeedPct();
            if (atkspeed > 0)
            {
                length -= length * atkspeed / 100f;
            }

            if (IsRanged)
            {
                length *= 0.9f;
            }
            else
            {
                length *= 0.9f;
            }
            // When the length is zero or less, for example with no AnimationLength set or at least
            // 100% attack speed, the raw damage is returned instead of dividing.
            if(length>0) {
            return dmg / length;
            }
            return dmg;
        }
        #endregion
        #endregion
        #endregion
    }
}
