/*
 * Maps enemy types to a combat variant and ally types to controller classes, as static members of
 * the partial EnemyStatsHelper. GetEnemyRandomVariant draws one random integer per call. For the
 * few enemy types that have a mix of variants, it compares that integer against ascending
 * thresholds to pick archer, wizard or a zombie-specific variant. Every other type gets a fixed
 * answer. GetAllyController is a pure lookup from ally type to the System.Type of its controller
 * and returns null for types it does not list. The two methods share no state, and neither depends
 * on the other being called first.
 */
using Zenvodor.XQuestARPG1.Common;
using UnityEngine;


namespace Zenvodor.XQuestARPG1.Engine.Stats {
    
    /// <summary>
    /// Enemy stats helper
    /// </summary>
    public partial class EnemyStatsHelper {

        
        /// <summary>
        /// Gets the type of the enemy random variant.
        /// </summary>
        /// <returns>The enemy random variant.</returns>
        /// <param name="enemyType">Enemy type.</param>
        public static XQConsts.EnemiesVariants GetEnemyRandomVariant(XQConsts.EnemiesTypes enemyType) {
			// One value is drawn before the switch, so every call makes exactly one call to
			// Rnd.Next, even when the chosen case never reads rnd. A case that reads it uses the
			// same value in each of its tests, so its bands never overlap.
			int rnd = XQGameContext.Rnd.Next(101);
			
			// Cases with no test on rnd return a fixed variant. The listed ones that return
			// warrior give the same result as the default branch, but a type that needs another
			// variant must get its own case here.
			switch (enemyType) {
			case XQConsts.EnemiesTypes.spider:
				// Spider returns warrior without reading rnd, as do its numbered kinds from
				// spider1_giant to spider4_alien further down.
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.goblin:
				// The tests run in order, so a value is only compared against 45 after failing the
				// test against 25. For example, rnd 10 gives archer, 30 gives wizard (25 to 44),
				// and 60 gives warrior (45 and above).
				if (rnd < 25) {
					return XQConsts.EnemiesVariants.archer;
				} else if (rnd < 45) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.troll_giant:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.zombie:
				// Zombies draw from their own set of variants instead of archer and wizard: rnd 20
				// gives strong, 40 gives fat, and 70 gives regular.
				if (rnd < 35) {
					return XQConsts.EnemiesVariants.strong;
				}
				if (rnd < 55) {
					return XQConsts.EnemiesVariants.fat;
				}
				return XQConsts.EnemiesVariants.regular;
				
			case XQConsts.EnemiesTypes.zombie_leader:
				// The leader always takes regular, the same fallback as plain zombies, rather than
				// the warrior used by the default branch.
				return XQConsts.EnemiesVariants.regular;
				
			case XQConsts.EnemiesTypes.spider1_giant:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.spider2_arachnid:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.spider3_mutant:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.spider4_alien:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.orc:
				// Orc uses the same 25 and 45 cutoffs as goblin and skeleton, but each case keeps
				// its own literals, so editing one case leaves the others unchanged.
				if (rnd < 25) {
					return XQConsts.EnemiesVariants.archer;
				} else if (rnd < 45) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.ogre:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.fat_ogre:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.hellrot:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.demon_dark:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.skeleton:
				// Skeleton repeats the goblin and orc bands: rnd 24 gives archer, 25 gives wizard,
				// and 45 gives warrior.
				if (rnd < 25) {
					return XQConsts.EnemiesVariants.archer;
				} else if (rnd < 45) {
                    return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.wraith:
				// With a single test, wraith has only two outcomes: rnd below 25 gives wizard, and
				// 25 or more gives warrior.
				if (rnd < 25) {
					return XQConsts.EnemiesVariants.wizard;
				}
                return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.ghoul:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.ratkin:
				// Ratkin's bands are wider than goblin's: rnd 29 still gives archer, 30 to 49
				// gives wizard, and 50 upward gives warrior.
				if (rnd < 30) {
					return XQConsts.EnemiesVariants.archer;
				} else if (rnd < 50) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;

			case XQConsts.EnemiesTypes.ratkin_leader:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.poison_trap:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.poison_claw:
				// poison_claw and insect share one rule: only values below 20 turn the enemy into
				// a wizard, so rnd 19 gives wizard and 20 gives warrior.
				if (rnd < 20) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.pangolin:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.insect:
				if (rnd < 20) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			// Each parazite kind below, from slider to juggernaut, is fixed at warrior.
			case XQConsts.EnemiesTypes.parazite_slider:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_spider:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_soldier:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_slug:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_fat:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_hunter:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.parazite_juggernaut:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.demon_dog:
				// The 30 cutoff here is shared with troll and armor_fighter; rnd 29 gives wizard
				// and 30 gives warrior.
				if (rnd < 30) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.rain_soldier:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.rain_mage:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.rain_leader_warrior:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.rain_leader_giant:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.white_ghost:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.troll:
				// Troll, unlike troll_giant above, has a wizard band for rnd below 30.
				if (rnd < 30) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.lizard:
				// Lizards can become archers but never wizards: rnd 34 gives archer and 35 gives
				// warrior.
				if (rnd < 35) {
					return XQConsts.EnemiesVariants.archer;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.lizard_leader:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.cyclop:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.cyclop_leader:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.beasts:
				// Beasts use the same single 25 cutoff as wraith.
				if (rnd < 25) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.pighead:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.centaur:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.elven:
				// Elven has the highest archer cutoff among the three-way cases: archer below 35,
				// wizard from 35 to 54, and warrior from 55.
				if (rnd < 35) {
					return XQConsts.EnemiesVariants.archer;
				} else if (rnd < 55) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.elven_giant:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.bone_fighter:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.imp:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.dark_priest:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.underworld_assassin:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.underworld_warrior:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.human_destroyer:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.human_armored:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.tower_crystal:
				// The split point sits at 50, so values below 50 give archer and 50 or more give
				// warrior. The neighbouring tower_bow case returns warrior with no test.
				if (rnd < 50) {
					return XQConsts.EnemiesVariants.archer;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.tower_bow:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.undead_mage:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.dark_mage:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.diamond_lord:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.undead_guard:
				return XQConsts.EnemiesVariants.warrior;

			case XQConsts.EnemiesTypes.armor_fighter:
				// armor_fighter is the only one of the fighter kinds with a roll; ghost_fighter
				// and bone_fighter are fixed at warrior.
				if (rnd < 30) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.ghost_fighter:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.heavy_spear:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.minotaur:
				return XQConsts.EnemiesVariants.warrior;
				
			// The merc kinds, including the four golems, all get warrior with no roll.
			case XQConsts.EnemiesTypes.merc_knight:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_fallen_angel:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_evil_priest:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_golem1:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_golem2:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_golem3:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.merc_golem4:
				return XQConsts.EnemiesVariants.warrior;
				
			// Boss types return warrior, except boss_twinsdemon, which is the only boss case that
			// reads rnd.
			case XQConsts.EnemiesTypes.boss_arachnya:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_axemaster:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_destroyer:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_fire_demon:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_reptil:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_dragon:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_leviathan:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_demongod:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_twinsdemon:
				// rnd below 50 makes this boss a wizard, and 50 or more makes it a warrior.
				if (rnd < 50) {
					return XQConsts.EnemiesVariants.wizard;
				}
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_gloryarmor:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_demonlord:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_slaughter:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_cerberus:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_chaosknight:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_overlord:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_thief:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_gloryarmor2:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_cultleader:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_thomas:
				return XQConsts.EnemiesVariants.warrior;
				
			case XQConsts.EnemiesTypes.boss_goddess:
				return XQConsts.EnemiesVariants.warrior;
				
			// Any enemy type without a case falls through to warrior rather than raising an error.
			default:
				return XQConsts.EnemiesVariants.warrior;
			}
		}


        /// <summary>
        /// Gets the type of the ally controller.
        /// </summary>
        /// <returns>The ally controller.</returns>
        /// <param name="allyType">Ally type.</param>
        public static System.Type GetAllyController(XQConsts.AllyTypes allyType) {
            // Works as a direct table from ally type to controller class. It returns the Type
            // itself, not an instance, so creating or attaching the controller is left to the
            // caller.
            switch (allyType) {
                case XQConsts.AllyTypes.default_knight: 
                    // Every type returned here lives in the Controllers.Enemies namespace, even
                    // though these are ally controllers.
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyDefaultknightController);
                case XQConsts.AllyTypes.barbarian1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyBarbarian1Controller);
                case XQConsts.AllyTypes.wizard1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyWizard1Controller);
                case XQConsts.AllyTypes.paladin1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyPaladin1Controller);
                case XQConsts.AllyTypes.thief1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyThief1Controller);
                case XQConsts.AllyTypes.shaman1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyShaman1Controller);
                case XQConsts.AllyTypes.dwarf1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyDwarf1Controller);
                case XQConsts.AllyTypes.baron_daughter: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyBarondaughterController);
                case XQConsts.AllyTypes.baron_soldier: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyBaronsoldierController);
                case XQConsts.AllyTypes.templar1: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyTemplar1Controller);
                case XQConsts.AllyTypes.guild_soldier: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyGuildsoldierController);
                case XQConsts.AllyTypes.royal_knight: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyRoyalknightController);
                case XQConsts.AllyTypes.hood_warrior: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.AllyHoodwarriorController);
                case XQConsts.AllyTypes.evo_ice_demon: 
                    // The two evo entries map to SpellEvo controllers rather than Ally ones, so a
                    // caller cannot assume every result follows the Ally naming.
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.SpellEvoEvoicedemonController);
                case XQConsts.AllyTypes.evo_fire_demon: 
                    return typeof(Zenvodor.XQuestARPG1.Controllers.Enemies.SpellEvoEvofiredemonController);
                // Ally types without an entry yield null instead of throwing, so callers have to
                // check the result before using it.
                default : 
                   return null;
            }
        }
	}
}
