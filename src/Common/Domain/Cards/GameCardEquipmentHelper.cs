namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Utilities;

    public partial class GameCardEquipmentHelper
    {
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
    }
}
