/*
 * Sets fixed combat stats on a hero controller or an enemy controller for a fight chosen by quest
 * id. Both methods switch on the same six quest ids and write values straight into controller
 * properties; a null or unlisted id leaves the controller untouched. The hero gets HP, three
 * damage values and move speed. The enemy gets the same plus three block percentages, and its
 * numbers rise faster than the hero's across quests.
 */
namespace Zenvodor.XQuestARPG1.Engine.Stats {
    public class FightingStatsHelper {
        /// <summary>
        /// Overwrites only the five properties set below, and anything else on the controller keeps
        /// its value. For "Q2_05F" the hero ends with 120 HP, damage 5/9/13 and move speed 3.
        /// </summary>
        public static void InitHero(string questId, Zenvodor.XQuestARPG1.Game.Controllers.Player.FightingHeroController controller) {
            // A null id returns before the controller is read or written.
            if (questId == null) {
                return;
            }
            // Unlisted ids match no case and there is no default, so the controller's existing
            // stats remain. The controller must be non-null whenever the id matches a case.
            switch (questId) {
                case "Q1_06F":
                    controller.HPMax = 100;
                    controller.DamageLow = 4;
                    controller.DamageMed = 8;
                    controller.DamageHigh = 12;
                    controller.MoveSpeed = 3f;
                    break;
                case "Q2_04F":
                    controller.HPMax = 110;
                    controller.DamageLow = 4;
                    controller.DamageMed = 8;
                    controller.DamageHigh = 12;
                    controller.MoveSpeed = 3f;
                    break;
                case "Q2_05F":
                    controller.HPMax = 120;
                    controller.DamageLow = 5;
                    controller.DamageMed = 9;
                    controller.DamageHigh = 13;
                    controller.MoveSpeed = 3f;
                    break;
                case "Q2_06F":
                    controller.HPMax = 130;
                    controller.DamageLow = 5;
                    controller.DamageMed = 9;
                    controller.DamageHigh = 13;
                    controller.MoveSpeed = 3f;
                    break;
                case "Q3_04F":
                    controller.HPMax = 140;
                    controller.DamageLow = 5;
                    controller.DamageMed = 9;
                    controller.DamageHigh = 13;
                    controller.MoveSpeed = 3f;
                    break;
                case "Q4_05F":
                    controller.HPMax = 150;
                    controller.DamageLow = 6;
                    controller.DamageMed = 10;
                    controller.DamageHigh = 15;
                    controller.MoveSpeed = 3f;
                    break;
            }
        }

        /// <summary>
        /// Enemy counterpart of InitHero, keyed by the same six quest ids; it also sets
        /// BlockLowPct, BlockMedPct and BlockHighPct. For "Q4_05F" the enemy gets 160 HP and damage
        /// 12/16/26, against the hero's 150 HP and 6/10/15.
        /// </summary>
        public static void InitEnemy(string questId, Zenvodor.XQuestARPG1.Controllers.Enemies.FightingEnemyController controller) {
            if (questId == null) {
                return;
            }
            switch (questId) {
                case "Q1_06F":
                    controller.HPMax = 100;
                    controller.DamageLow = 4;
                    controller.DamageHigh = 12;
                    controller.DamageMed = 8;
                    controller.MoveSpeed = 3f;
                    // Block values are whole percentages. Across the quests the low value climbs
                    // from 40 here to 70 in Q4_05F, and the high value from 60 to 80.
                    controller.BlockLowPct = 40;
                    controller.BlockMedPct = 50;
                    controller.BlockHighPct = 60;
                    break;
                case "Q2_04F":
                    controller.HPMax = 110;
                    controller.DamageLow = 5;
                    controller.DamageHigh = 13;
                    controller.DamageMed = 9;
                    controller.MoveSpeed = 3f;
                    controller.BlockLowPct = 45;
                    controller.BlockMedPct = 55;
                    controller.BlockHighPct = 65;
                    break;
                case "Q2_05F":
                    controller.HPMax = 120;
                    controller.DamageLow = 6;
                    controller.DamageHigh = 14;
                    controller.DamageMed = 10;
                    controller.MoveSpeed = 3f;
                    controller.BlockLowPct = 50;
                    controller.BlockMedPct = 60;
                    controller.BlockHighPct = 60;
                    break;
                case "Q2_06F":
                    controller.HPMax = 130;
                    controller.DamageLow = 7;
                    controller.DamageHigh = 15;
                    controller.DamageMed = 11;
                    controller.MoveSpeed = 3f;
                    controller.BlockLowPct = 55;
                    controller.BlockMedPct = 65;
                    controller.BlockHighPct = 70;
                    break;
                case "Q3_04F":
                    controller.HPMax = 140;
                    controller.DamageLow = 8;
                    controller.DamageHigh = 18;
                    controller.DamageMed = 12;
                    controller.MoveSpeed = 3f;
                    controller.BlockLowPct = 60;
                    controller.BlockMedPct = 70;
                    controller.BlockHighPct = 75;
                    break;
                case "Q4_05F":
                    controller.HPMax = 160;
                    controller.DamageLow = 12;
                    controller.DamageHigh = 26;
                    controller.DamageMed = 16;
                    controller.MoveSpeed = 3f;
                    controller.BlockLowPct = 70;
                    controller.BlockMedPct = 75;
                    controller.BlockHighPct = 80;
                    break;
            }
        }
    }
}
