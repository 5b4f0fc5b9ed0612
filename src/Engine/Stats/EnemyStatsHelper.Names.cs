/*
 * Turns an enemy type plus variant, or an ally type, into display text. GetEnemyName gets a
 * localized base name from XMonstersRes using the key "enemy_" plus the enum member name. It falls
 * back to the raw enum member name when nothing usable comes back, then, for a fixed set of types,
 * adds a localized variant word from XRes before or after the name. GetAllyDescs does no resource
 * lookup and fills a two-slot array from hard-coded strings for each ally type. Both methods are
 * static, keep no state and can be called in any order.
 */
namespace Zenvodor.XQuestARPG1.Engine.Stats {
    public partial class EnemyStatsHelper {
        /// <summary>
        /// Builds the name in three stages: pick the base text by type, replace it with
        /// enemyType.ToString() if it is null or empty, then add variant text when the type asked
        /// for it. The variant reaches the result in one of two ways. Four types (insect, beasts,
        /// armor_fighter, tower_crystal) pick a dedicated resource key for one variant and never
        /// add a variant word. Eleven types set needVariant and get a separate word joined with a
        /// single space. Every other type ignores enemyVariant entirely.
        /// </summary>
        public static string GetEnemyName(Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes enemyType, Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants enemyVariant) {
            // Starts empty so that an enemy type with no case below leaves it empty and is caught
            // by the fallback after the switch.
            string materialName = string.Empty;
            // Set only by cases whose type has variant-specific wording; it stays false for every
            // other type, including the four types whose variant is already encoded in their
            // resource key.
            bool needVariant = false;
            // Every case asks XMonstersRes for the key "enemy_" + the enum member name. A new
            // enemy type needs a case here, or it is shown by its raw enum name and never gets a
            // variant word.
            switch (enemyType) {
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.spider:
                    // Types like spider, which neither set needVariant nor split by variant,
                    // return the same text for every enemyVariant value.
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_spider");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.goblin:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_goblin");
                    // goblin is one of the eleven types that set needVariant, so its name later
                    // gets an archer, wizard, fat, strong or warrior word. The same holds for
                    // zombie, orc, skeleton, wraith, ratkin, ratkin_leader, demon_dog, troll,
                    // lizard and elven.
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.troll_giant:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_troll_giant");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.zombie:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_zombie");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.zombie_leader:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_zombie_leader");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.spider1_giant:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_spider1_giant");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.spider2_arachnid:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_spider2_arachnid");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.spider3_mutant:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_spider3_mutant");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.spider4_alien:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_spider4_alien");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.orc:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_orc");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.ogre:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_ogre");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.fat_ogre:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_fat_ogre");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.hellrot:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_hellrot");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.demon_dark:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_demon_dark");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.skeleton:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_skeleton");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.wraith:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_wraith");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.ghoul:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_ghoul");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.ratkin:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_ratkin");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.ratkin_leader:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_ratkin_leader");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.poison_trap:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_poison_trap");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.poison_claw:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_poison_claw");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.pangolin:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_pangolin");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.insect:
                    // Only the wizard variant gets its own key here; every other variant,
                    // including archer, uses the plain insect key. needVariant stays false, so no
                    // variant word is added afterwards in either branch.
                    if (enemyVariant != Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.wizard) {
                        materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_insect");
                        // This break leaves the whole switch, not just the if, so non-wizard
                        // insects never reach the wizard key on the following lines.
                        break;
                    }
                    // Reached only when enemyVariant is wizard.
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_insect_wizard");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_slider:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_slider");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_spider:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_spider");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_soldier:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_soldier");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_slug:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_slug");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_fat:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_fat");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_hunter:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_hunter");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.parazite_juggernaut:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_parazite_juggernaut");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.demon_dog:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_demon_dog");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.rain_soldier:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_rain_soldier");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.rain_mage:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_rain_mage");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.rain_leader_warrior:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_rain_leader_warrior");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.rain_leader_giant:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_rain_leader_giant");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.white_ghost:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_white_ghost");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.troll:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_troll");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.lizard:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_lizard");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.lizard_leader:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_lizard_leader");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.cyclop:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_cyclop");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.cyclop_leader:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_cyclop_leader");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.beasts:
                    // Same split as insect: wizard gets the separate beasts wizard key, any other
                    // variant gets the plain one, and no variant word follows.
                    if (enemyVariant != Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.wizard) {
                        materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_beasts");
                        break;
                    }
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_beasts_wizard");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.pighead:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_pighead");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.centaur:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_centaur");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.elven:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_elven");
                    needVariant = true;
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.elven_giant:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_elven_giant");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.bone_fighter:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_bone_fighter");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.imp:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_imp");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.dark_priest:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_dark_priest");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.underworld_assassin:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_underworld_assassin");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.underworld_warrior:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_underworld_warrior");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.human_destroyer:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_human_destroyer");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.human_armored:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_human_armored");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.tower_crystal:
                    // Unlike the other split cases, this one tests for archer rather than wizard.
                    // An archer tower crystal uses its own key, while wizard or any other variant
                    // uses the plain tower crystal key.
                    if (enemyVariant != Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.archer) {
                        materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_tower_crystal");
                        break;
                    }
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_tower_crystal_archer");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.tower_bow:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_tower_bow");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.undead_mage:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_undead_mage");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.dark_mage:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_dark_mage");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.diamond_lord:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_diamond_lord");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.undead_guard:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_undead_guard");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.armor_fighter:
                    // Wizard armor fighters use their own key and all other variants share the
                    // plain one. No variant word is added later because needVariant stays false.
                    if (enemyVariant != Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.wizard) {
                        materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_armor_fighter");
                        break;
                    }
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_armor_fighter_wizard");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.ghost_fighter:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_ghost_fighter");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.heavy_spear:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_heavy_spear");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.minotaur:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_minotaur");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_knight:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_knight");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_fallen_angel:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_fallen_angel");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_evil_priest:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_evil_priest");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_golem1:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_golem1");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_golem2:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_golem2");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_golem3:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_golem3");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.merc_golem4:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_merc_golem4");
                    break;
                // Boss types, like most others, never set needVariant, so their name is the same
                // whatever enemyVariant holds.
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_arachnya:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_arachnya");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_axemaster:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_axemaster");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_destroyer:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_destroyer");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_fire_demon:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_fire_demon");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_reptil:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_reptil");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_dragon:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_dragon");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_leviathan:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_leviathan");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_demongod:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_demongod");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_twinsdemon:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_twinsdemon");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_gloryarmor:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_gloryarmor");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_demonlord:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_demonlord");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_slaughter:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_slaughter");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_cerberus:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_cerberus");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_chaosknight:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_chaosknight");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_overlord:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_overlord");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_thief:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_thief");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_gloryarmor2:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_gloryarmor2");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_cultleader:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_cultleader");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_thomas:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_thomas");
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes.boss_goddess:
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XMonstersRes.GetString("enemy_boss_goddess");
                    break;
            }
            // IsNullOrEmpty covers two cases: an enemy type that matched no case (materialName is
            // still string.Empty), and a resource lookup that returned null or an empty string. In
            // both, the enum member name becomes the visible text; for example, if the boss_dragon
            // lookup came back empty, the result is "boss_dragon".
            if (string.IsNullOrEmpty(materialName)) {
                materialName = enemyType.ToString();
            }
            // Runs after the fallback, so a needVariant type whose lookup came back empty still
            // gets its variant word added to the raw enum name. Only the eleven types that set
            // needVariant pass this test.
            if (needVariant) {
                // Archer and wizard words go after the base name, fat and strong words go before
                // it, and any other variant value gets the warrior word after it. For a goblin,
                // archer gives "<goblin text> <archer text>", fat gives "<fat text> <goblin
                // text>", and a variant outside these four gives "<goblin text> <warrior text>".
                if (enemyVariant == Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.archer) {
                    materialName = materialName + " " + Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("enemyVariantArcher");
                }
                else if (enemyVariant == Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.wizard) {
                    materialName = materialName + " " + Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("enemyVariantWizard");
                }
                else if (enemyVariant == Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.fat) {
                    // The fat word is placed before the name, the reverse of the archer and wizard
                    // order.
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("enemyVariantFat") + " " + materialName;
                }
                else if (enemyVariant == Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants.strong) {
                    // Strong also goes before the name.
                    materialName = Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("enemyVariantStrong") + " " + materialName;
                }
                else {
                    // Catch-all branch: every variant value other than archer, wizard, fat and
                    // strong ends up with the warrior word.
                    materialName = materialName + " " + Zenvodor.XQuestARPG1.Engine.Language.XRes.GetString("enemyVariantWarrior");
                }
            }
            // The result is never null: after the fallback it holds at least the enum name, and
            // variant text is only concatenated onto it.
            return materialName;
        }

        /// <summary>
        /// Returns a new two-element array on each call, so a caller that changes it affects no
        /// later call. Slot 0 and slot 1 hold the same string for most ally types; baron_soldier,
        /// templar1 and guild_soldier are the only listed types whose two slots differ. The strings
        /// are literals in code rather than resource lookups, so changing an ally's text means
        /// editing this switch.
        /// </summary>
        public static string[] GetAllyDescs(Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes allyType) {
            // Both slots start as empty strings, so an ally type without a case gets empty strings
            // rather than nulls.
            string[] descs = new string[2];
            descs[0] = string.Empty;
            descs[1] = string.Empty;
            // Thirteen ally types have cases; any other AllyTypes value skips the switch and keeps
            // both slots empty.
            switch (allyType) {
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.default_knight:
                    descs[0] = "Cenon";
                    descs[1] = "Cenon";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.barbarian1:
                    descs[0] = "Brogrer";
                    descs[1] = "Brogrer";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.wizard1:
                    descs[0] = "Rowan";
                    descs[1] = "Rowan";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.paladin1:
                    descs[0] = "Eryn";
                    descs[1] = "Eryn";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.thief1:
                    descs[0] = "Jag";
                    descs[1] = "Jag";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.shaman1:
                    descs[0] = "Mera";
                    descs[1] = "Mera";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.dwarf1:
                    descs[0] = "Thrazir";
                    descs[1] = "Thrazir";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.baron_daughter:
                    descs[0] = "Leya";
                    descs[1] = "Leya";
                    break;
                // baron_soldier and guild_soldier return identical text in both slots, so callers
                // cannot tell the two types apart by these strings.
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.baron_soldier:
                    descs[0] = "Soldier";
                    descs[1] = "Soldato";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.templar1:
                    descs[0] = "Templar";
                    descs[1] = "Templare";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.guild_soldier:
                    descs[0] = "Soldier";
                    descs[1] = "Soldato";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.royal_knight:
                    descs[0] = "Edv�rd";
                    descs[1] = "Edv�rd";
                    break;
                case Zenvodor.XQuestARPG1.Common.XQConsts.AllyTypes.hood_warrior:
                    descs[0] = "Rovas";
                    descs[1] = "Rovas";
                    break;
            }
            // Every case writes non-empty literals, so this test is true only for an ally type
            // without a case. Only slot 0 falls back to allyType.ToString(); slot 1 stays empty
            // for such a type, so callers reading slot 1 must handle an empty string.
            if (string.IsNullOrEmpty(descs[0])) {
                descs[0] = allyType.ToString();
            }
            return descs;
        }
    }
}
