/*
 * Looks up which variants an enemy type can take, using one switch that builds and returns a new
 * array of EnemiesVariants for each listed type. Every case has one to three entries. Most types
 * get only basic. Some get a mix of warrior, archer and wizard, and the zombie types use regular,
 * strong and fat instead. An enemy type with no case falls out of the switch and gets null, so
 * callers must check the result before using its Length, indexing it or looping over it.
 */
using EnemiesTypes = Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesTypes;
using EnemiesVariants = Zenvodor.XQuestARPG1.Common.XQConsts.EnemiesVariants;

namespace Zenvodor.XQuestARPG1.Engine.Stats
{
	/// <summary>
	/// Holds no fields or instance state here; the lookup below is static and can be called without
	/// creating an EnemyStatsHelper.
	/// </summary>
	public class EnemyStatsHelper
	{
		/// <summary>
		/// Each call allocates a new array, so a caller may change or reorder the result without
		/// affecting later calls for the same type. For example,
		/// GetEnemyVariants(EnemiesTypes.zombie) returns a three-element array holding regular,
		/// strong and fat, in that order.
		/// </summary>
		public static EnemiesVariants[] GetEnemyVariants (EnemiesTypes enemyType)
		{
			// The switch has no default branch. Every case ends in its own return, so nothing
			// falls through between cases, and only the final return null handles unmatched
			// values.
			switch (enemyType) {
			// Gives a one-element array. A caller that picks an index from a single-entry result
			// like this one always gets basic at index 0.
			case EnemiesTypes.spider:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			// The full warrior, archer, wizard set, in this order, is shared by goblin, orc,
			// skeleton, ratkin and elven. For these types index 0 is warrior, index 1 is archer
			// and index 2 is wizard.
			case EnemiesTypes.goblin:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.troll_giant:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			// The regular, strong and fat variants appear only for zombie types. Strong and fat
			// are returned only here, and regular is also used by zombie_leader.
			case EnemiesTypes.zombie:
				return new EnemiesVariants[]{
					EnemiesVariants.regular,
					EnemiesVariants.strong,
					EnemiesVariants.fat,
				};
			// Returns regular rather than basic, unlike the other single-entry leader cases such
			// as ratkin_leader, lizard_leader and cyclop_leader, which all return basic.
			case EnemiesTypes.zombie_leader:
				return new EnemiesVariants[]{
					EnemiesVariants.regular,
				};
			case EnemiesTypes.spider1_giant:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.spider2_arachnid:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.spider3_mutant:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.spider4_alien:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.orc:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.ogre:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.fat_ogre:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.hellrot:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.demon_dark:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.skeleton:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
					EnemiesVariants.wizard,
				};
			// Warrior and wizard without archer is the pair shared by wraith, poison_claw, insect,
			// demon_dog, troll, beasts, armor_fighter and boss_twinsdemon. For these types index 1
			// is wizard, not archer.
			case EnemiesTypes.wraith:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.ghoul:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.ratkin:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.ratkin_leader:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.poison_trap:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.poison_claw:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.pangolin:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.insect:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.parazite_slider:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_spider:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_soldier:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_slug:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_fat:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_hunter:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.parazite_juggernaut:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.demon_dog:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.rain_soldier:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.rain_mage:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.rain_leader_warrior:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.rain_leader_giant:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.white_ghost:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.troll:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			// Warrior and archer without wizard is used only by lizard and tower_crystal. Code
			// that assumes index 1 means the same variant for every two-entry type would read
			// archer here but wizard for the warrior and wizard pair.
			case EnemiesTypes.lizard:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
				};
			case EnemiesTypes.lizard_leader:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.cyclop:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.cyclop_leader:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.beasts:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.pighead:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.centaur:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.elven:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.elven_giant:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.bone_fighter:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.imp:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.dark_priest:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.underworld_assassin:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.underworld_warrior:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.human_destroyer:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.human_armored:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.tower_crystal:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.archer,
				};
			case EnemiesTypes.tower_bow:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.undead_mage:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.dark_mage:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.diamond_lord:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.undead_guard:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.armor_fighter:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.ghost_fighter:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.heavy_spear:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.minotaur:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_knight:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_fallen_angel:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_evil_priest:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_golem1:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_golem2:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_golem3:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.merc_golem4:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_arachnya:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_axemaster:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_destroyer:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_fire_demon:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_reptil:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_dragon:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_leviathan:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_demongod:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			// Among the boss_ cases, this is the only one that returns more than one variant.
			// Every other boss case returns just basic.
			case EnemiesTypes.boss_twinsdemon:
				return new EnemiesVariants[]{
					EnemiesVariants.warrior,
					EnemiesVariants.wizard,
				};
			case EnemiesTypes.boss_gloryarmor:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_demonlord:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_slaughter:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_cerberus:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_chaosknight:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_overlord:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_thief:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_gloryarmor2:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_cultleader:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_thomas:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			case EnemiesTypes.boss_goddess:
				return new EnemiesVariants[]{
					EnemiesVariants.basic,
				};
			}
			// Reached for any EnemiesTypes value without a case above, including an integer cast
			// to the enum that matches no named member. Looping over the null result with foreach
			// throws a NullReferenceException, so callers must test for null first.
			return null;
		}
	}
}
