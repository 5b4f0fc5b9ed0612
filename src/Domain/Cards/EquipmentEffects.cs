using Language = Zenvodor.XQuestARPG1.Engine.Language;
namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    ///     Represents the effect on the unit through wearing the equipment
    /// </summary>
    public class EquipmentEffects
    {
        /// <summary>
        ///     e.g. 30 (durability)
        /// </summary>
        public int DurabilityMax;

        /// <summary>
        ///     e.g. 50 (take damage)
        /// </summary>
        public int DamageMin;

        /// <summary>
        ///     e.g. 80 (take damage)
        /// </summary>
        public int DamageMax;

        /// <summary>
        ///     The trail type of the weapon. E.g. Fire, Claws etc.
        /// </summary>
        public string TrailType;

        /// <summary>
        ///     The splash percentage of this weapon (e.g. 60%, 90%)
        /// </summary>
        public int SplashPct;

        /// <summary>
        ///     The armour class value of the armour (e.g. 20, 40)
        /// </summary>
        public int ArmorClass;

        /// <summary>
        ///     The increased size in the inventory (e.g. +1, +2)
        /// </summary>
        public int IncreaseInventorySize;

        /// <summary>
        ///     The number of max affixes on the equipment.
        /// </summary>
        public int MaxAffixes;

        /// <summary>
        ///     The percentage of "block" on the equipment. i.e. the shield
        /// </summary>
        public int BlockPct;

        /// <summary>
        ///     The percentage of the move speed.
        /// </summary>
        public int MoveSpeedPct;
    }


    /// <summary>
    ///     Represents a special effect on the gear.
    /// </summary>
    public class EquipmentAffix
    {
        /// <summary>
        ///     The ID of this affix.
        /// </summary>
        [JsonProperty("afi")]
        public string AffixId;

        /// <summary>
        ///     Where to apply the affix effect to.
        /// </summary>
        [JsonProperty("at"), JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public XQConsts.EquipmentAffixesTypes Type;

        /// <summary>
        ///     The level used by this affix (depends on the affix type)
        /// </summary>
        [JsonProperty("lv")]
        public int Level;

        /// <summary>
        ///     e.g. from 5 to 25%. dmg_pct: E.g. The damage of spell casting will be 5-25% higher.
        /// </summary>
        [JsonProperty("v")]
        public int Value;

        /// <summary>
        ///     The length in seconds, from 5-30 for example.
        /// </summary>
        [JsonProperty("lt")]
        public float EffectLength;

        /// <summary>
        /// Every new affix gets its own id. When loaded from JSON, a saved "afi" value replaces it.
        /// </summary>
        public EquipmentAffix()
        {
            AffixId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Call after loading, so a null or empty saved id gets a new one.
        /// </summary>
        public void Init()
        {
            // In case this is an item from the database, and the affix id is empty for that reason,
            // we initialize it ourselves, to avoid unexpected issue.
            if (string.IsNullOrEmpty(AffixId))
                AffixId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds the tooltip line. Unidentified affixes show "???" for value and length but still
        /// show the affix name.
        /// </summary>
        public string GetDescription(bool isUnidentified)
        {
            string value = isUnidentified ? "???" : Value.ToString();
            // Formats with the current culture, so 2.5 may read "2,5".
            string effectLength = isUnidentified ? "???" : EffectLength.ToString();
            // The key is built from the enum member name, e.g. "affixType_dmg_pct". Type is also
            // stored by that name in JSON, so renaming a member breaks both.
            string offset = Language.XRes.GetString("affixType_" + Type);

            // Percent types end in "%", e.g. dmg_pct with Value 15 gives "+15% " followed by the
            // name. The V types show a flat number even when their names end in _pct.
            switch (Type)
            {
                case XQConsts.EquipmentAffixesTypes.dmg_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.dodge_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.crit_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.dmgV_pct:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.atkspeed_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.firedmgV_pct:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.lightdmgV_pct:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.icedmgV_pct:
                    // Ice and stun append the length. For example, Value 10 and length 2.5 give
                    // "+10 ", the name, then "(2.5 " and the localized seconds text.
                    return "+" + value + " " + offset + " (" + effectLength + (" " + Language.XRes.GetString("affixType_seconds") + ")");
                case XQConsts.EquipmentAffixesTypes.poisondmgV_pct:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.armor_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.manaV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.lifeV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.strengthV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.dexV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.intV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.conV:
                    return "+" + value + " " + offset;
                case XQConsts.EquipmentAffixesTypes.redmagic_cooldown_pct:
                    // Cooldown reduction is shown with a minus sign.
                    return "-" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.liferegen_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.manaregen_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.lifeleech:
                    // The leech lines put the name directly after the value, with no space between
                    // them.
                    return Language.XRes.GetString("affixType_convert") + " " + value + offset;
                case XQConsts.EquipmentAffixesTypes.manaleech:
                    return Language.XRes.GetString("affixType_convert") + " " + value + offset;
                case XQConsts.EquipmentAffixesTypes.redpoisonlength:
                    // Here the name comes first, followed by the value and a percent sign.
                    return offset + " " + value + "%";
                case XQConsts.EquipmentAffixesTypes.movspeed_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.luck_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.gold_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.durability_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.indistruct:
                    // Shows the name only. Value and EffectLength are not used.
                    return offset;
                case XQConsts.EquipmentAffixesTypes.splash_pct:
                    return "+" + value + "% " + offset;
                case XQConsts.EquipmentAffixesTypes.stun_pct:
                    return "+" + value + "% " + offset + " (" + effectLength + (" " + Language.XRes.GetString("affixType_seconds") + ")");
                default:
                    // Types not listed here give an empty line.
                    return string.Empty;
            }
        }
    }
}
