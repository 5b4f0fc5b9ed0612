/*
 * Rolls random affixes onto a piece of equipment and holds the lookup tables for each affix type's
 * rank, group and per-level value. InitEquipmentAffixes drives the process: it gets the allowed
 * types for the item's category from GetAffixTypesByEquipment and uses GetAffixGroup to keep
 * mutually exclusive types apart. It draws the level from the item's minimum hero level and
 * multiplies it by GetAffixValuePerLevel to get each affix's value. GetAffixRank is a standalone
 * mapping from type and level to a rank.
 */
namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Utilities;

    public partial class GameCardEquipmentHelper
    {
        /// <summary>
        /// Rank is the affix level plus a fixed offset per type; for example dmg_pct at level 3
        /// gives 3 + 4 = 7. Types without a case, including durability_pct and indistruct, log a
        /// debug warning and get rank 1 regardless of level.
        /// </summary>
        public static int GetAffixRank(XQConsts.EquipmentAffixesTypes affixType, int affixLevel)
        {
            switch (affixType)
            {
                case XQConsts.EquipmentAffixesTypes.dmg_pct:
                    return affixLevel + 4;
                case XQConsts.EquipmentAffixesTypes.dodge_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.crit_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.dmgV_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.atkspeed_pct:
                    return affixLevel + 4;
                case XQConsts.EquipmentAffixesTypes.firedmgV_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.lightdmgV_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.icedmgV_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.poisondmgV_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.armor_pct:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.manaV:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.lifeV:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.strengthV:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.dexV:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.intV:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.conV:
                    return affixLevel + 3;
                case XQConsts.EquipmentAffixesTypes.redmagic_cooldown_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.liferegen_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.manaregen_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.lifeleech:
                    return affixLevel + 4;
                case XQConsts.EquipmentAffixesTypes.manaleech:
                    return affixLevel + 4;
                case XQConsts.EquipmentAffixesTypes.movspeed_pct:
                    return affixLevel + 1;
                case XQConsts.EquipmentAffixesTypes.luck_pct:
                    return affixLevel + 1;
                case XQConsts.EquipmentAffixesTypes.gold_pct:
                    return affixLevel + 4;
                case XQConsts.EquipmentAffixesTypes.stun_pct:
                    return affixLevel + 2;
                case XQConsts.EquipmentAffixesTypes.splash_pct:
                    return affixLevel + 2;
                default:
                    LogHelper.LogDebug("WARNING! RANK NOT FOUND FOR AFFIX: " + affixType);
                    return 1;
            }
        }

        /// <summary>
        /// An empty string means the type belongs to no group. Callers must test for it before
        /// comparing groups, or every ungrouped type would match every other one.
        /// </summary>
        public static string GetAffixGroup(XQConsts.EquipmentAffixesTypes affixType)
        {
            // leech, dmg, eledmg
            switch (affixType)
            {
                case XQConsts.EquipmentAffixesTypes.dmg_pct:
                    return "dmg";
                case XQConsts.EquipmentAffixesTypes.dmgV_pct:
                    return "dmg";

                case XQConsts.EquipmentAffixesTypes.firedmgV_pct:
                    return "eledmg";
                case XQConsts.EquipmentAffixesTypes.lightdmgV_pct:
                    return "eledmg";
                case XQConsts.EquipmentAffixesTypes.icedmgV_pct:
                    return "eledmg";
                case XQConsts.EquipmentAffixesTypes.poisondmgV_pct:
                    return "eledmg";

                case XQConsts.EquipmentAffixesTypes.lifeleech:
                    return "leech";
                case XQConsts.EquipmentAffixesTypes.manaleech:
                    return "leech";
            }

            return string.Empty;
        }

        /// <summary>
        /// Affix types that can sit on the equipment: weapons get damage ones, armor parts defensive ones, accessories stats and luck; belts none.
        /// </summary>
        public static System.Collections.Generic.List<XQConsts.EquipmentAffixesTypes> GetAffixTypesByEquipment(GameCardEquipment equip)
        {
            // A fresh list is built on each call, so callers may remove from it freely; any
            // category without a case, such as belts, leaves it empty.
            var types = new System.Collections.Generic.List<XQConsts.EquipmentAffixesTypes>();
            switch (equip.EquipmentCategory)
            {
                case XQConsts.EquipCategories.Weapon:
                    types.AddRange(new[] { XQConsts.EquipmentAffixesTypes.dmg_pct, XQConsts.EquipmentAffixesTypes.dmgV_pct, XQConsts.EquipmentAffixesTypes.crit_pct, XQConsts.EquipmentAffixesTypes.atkspeed_pct,
                        XQConsts.EquipmentAffixesTypes.firedmgV_pct, XQConsts.EquipmentAffixesTypes.lightdmgV_pct, XQConsts.EquipmentAffixesTypes.icedmgV_pct, XQConsts.EquipmentAffixesTypes.poisondmgV_pct,
                        XQConsts.EquipmentAffixesTypes.lifeleech, XQConsts.EquipmentAffixesTypes.manaleech, XQConsts.EquipmentAffixesTypes.stun_pct });
                    // Splash is offered only on melee weapons.
                    if (!equip.IsRanged) types.Add(XQConsts.EquipmentAffixesTypes.splash_pct);
                    break;
                case XQConsts.EquipCategories.Body:
                case XQConsts.EquipCategories.Shield:
                case XQConsts.EquipCategories.Gloves:
                case XQConsts.EquipCategories.Head:
                case XQConsts.EquipCategories.Boots:
                case XQConsts.EquipCategories.Lower:
                    types.AddRange(new[] { XQConsts.EquipmentAffixesTypes.armor_pct, XQConsts.EquipmentAffixesTypes.dodge_pct, XQConsts.EquipmentAffixesTypes.lifeV, XQConsts.EquipmentAffixesTypes.manaV,
                        XQConsts.EquipmentAffixesTypes.strengthV, XQConsts.EquipmentAffixesTypes.dexV, XQConsts.EquipmentAffixesTypes.intV, XQConsts.EquipmentAffixesTypes.conV,
                        XQConsts.EquipmentAffixesTypes.liferegen_pct, XQConsts.EquipmentAffixesTypes.manaregen_pct });
                    // Boots and gloves share the armor list above and each add one extra type of
                    // their own.
                    if (equip.EquipmentCategory == XQConsts.EquipCategories.Boots) types.Add(XQConsts.EquipmentAffixesTypes.movspeed_pct);
                    if (equip.EquipmentCategory == XQConsts.EquipCategories.Gloves) types.Add(XQConsts.EquipmentAffixesTypes.atkspeed_pct);
                    break;
                case XQConsts.EquipCategories.Accessories:
                    types.AddRange(new[] { XQConsts.EquipmentAffixesTypes.lifeV, XQConsts.EquipmentAffixesTypes.manaV, XQConsts.EquipmentAffixesTypes.strengthV, XQConsts.EquipmentAffixesTypes.dexV,
                        XQConsts.EquipmentAffixesTypes.intV, XQConsts.EquipmentAffixesTypes.conV, XQConsts.EquipmentAffixesTypes.crit_pct, XQConsts.EquipmentAffixesTypes.dodge_pct,
                        XQConsts.EquipmentAffixesTypes.liferegen_pct, XQConsts.EquipmentAffixesTypes.manaregen_pct, XQConsts.EquipmentAffixesTypes.redmagic_cooldown_pct,
                        XQConsts.EquipmentAffixesTypes.movspeed_pct, XQConsts.EquipmentAffixesTypes.luck_pct, XQConsts.EquipmentAffixesTypes.gold_pct });
                    break;
            }
            // Durability affixes are added only to categories that already have candidates, and
            // only when the item has effects with a positive maximum durability.
            if (types.Count > 0 && equip.Effects != null && equip.Effects.DurabilityMax > 0)
            {
                types.Add(XQConsts.EquipmentAffixesTypes.durability_pct);
                types.Add(XQConsts.EquipmentAffixesTypes.indistruct);
            }
            return types;
        }

        /// <summary>
        /// Fill the equipment's slots with random affixes it can carry: never the same type twice nor two of one group.
        /// The affix level grows with the equipment's minimum hero level (1-5), the value with the level.
        /// </summary>
        public static void InitEquipmentAffixes(GameCardEquipment equip, int affixesSlots, int affixesToAssign)
        {
            // The slot count is stored as given, but it does not limit the loop below; that limit
            // is affixesToAssign.
            equip.SuffixesSlots = affixesSlots;
            var candidates = GetAffixTypesByEquipment(equip);
            // Drop candidates that clash with affixes the item already carries: the same type, or
            // the same non-empty group. Callers can therefore top up a partly filled item without
            // creating duplicates.
            candidates.RemoveAll(t => equip.Suffixes.Exists(s => s.Type == t || (GetAffixGroup(t) != string.Empty && GetAffixGroup(t) == GetAffixGroup(s.Type))));
            // Integer division sets the level from minimum hero level, clamped to 1–5. For
            // example, 25 gives 1 + 2 = 3, 47 gives 5, and 60 would give 7 but is clamped to 5.
            int level = System.Math.Max(1, System.Math.Min(5, 1 + equip.MinHeroLevel / 10));
            // The count includes affixes already on the item, so affixesToAssign is a target
            // total, not how many to add. The loop also ends early when no candidate is left,
            // which always happens for an empty candidate list.
            while (equip.Suffixes.Count < affixesToAssign && candidates.Count > 0)
            {
                // Next(n) returns 0..n-1, so each remaining candidate has an equal chance, drawn
                // from the shared game random source.
                var type = candidates[XQGameContext.Rnd.Next(candidates.Count)];
                // Value scales linearly with level; dmg_pct at level 3 gets 5 × 3 = 15.
                var affix = new EquipmentAffix { Type = type, Level = level, Value = GetAffixValuePerLevel(type) * level };
                if (type == XQConsts.EquipmentAffixesTypes.stun_pct || type == XQConsts.EquipmentAffixesTypes.icedmgV_pct)
                {
                    // Stun and ice affixes also get a duration of 1.5 at level 1, up to 3.5 at
                    // level 5.
                    affix.EffectLength = 1f + 0.5f * level;
                }
                equip.Suffixes.Add(affix);
                string group = GetAffixGroup(type);
                // Remove the chosen type and its whole group so later draws cannot repeat either;
                // ungrouped types remove only themselves.
                candidates.RemoveAll(t => t == type || (group != string.Empty && GetAffixGroup(t) == group));
            }
        }

        /// <summary>
        /// Per-level base that InitEquipmentAffixes multiplies by the affix level. Indistruct
        /// returns 0, so its stored Value is always 0 whatever the level.
        /// </summary>
        private static int GetAffixValuePerLevel(XQConsts.EquipmentAffixesTypes affixType)
        {
            switch (affixType)
            {
                case XQConsts.EquipmentAffixesTypes.dmg_pct: return 5; // 5-25%
                case XQConsts.EquipmentAffixesTypes.armor_pct: return 5;
                case XQConsts.EquipmentAffixesTypes.atkspeed_pct: return 4;
                case XQConsts.EquipmentAffixesTypes.dmgV_pct: return 3;
                case XQConsts.EquipmentAffixesTypes.firedmgV_pct:
                case XQConsts.EquipmentAffixesTypes.lightdmgV_pct:
                case XQConsts.EquipmentAffixesTypes.icedmgV_pct:
                case XQConsts.EquipmentAffixesTypes.poisondmgV_pct: return 4;
                case XQConsts.EquipmentAffixesTypes.manaV:
                case XQConsts.EquipmentAffixesTypes.lifeV:
                case XQConsts.EquipmentAffixesTypes.splash_pct:
                case XQConsts.EquipmentAffixesTypes.durability_pct: return 10;
                case XQConsts.EquipmentAffixesTypes.strengthV:
                case XQConsts.EquipmentAffixesTypes.dexV:
                case XQConsts.EquipmentAffixesTypes.intV:
                case XQConsts.EquipmentAffixesTypes.conV:
                case XQConsts.EquipmentAffixesTypes.movspeed_pct:
                case XQConsts.EquipmentAffixesTypes.stun_pct: return 3;
                case XQConsts.EquipmentAffixesTypes.liferegen_pct:
                case XQConsts.EquipmentAffixesTypes.manaregen_pct:
                case XQConsts.EquipmentAffixesTypes.luck_pct:
                case XQConsts.EquipmentAffixesTypes.gold_pct: return 5;
                case XQConsts.EquipmentAffixesTypes.indistruct: return 0;
                default: return 2; // dodge, crit, cooldown, leech
            }
        }
    }
}
