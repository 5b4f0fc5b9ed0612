/*
 * Fills in the combat, sound and AI fields of allies and enemies from their level, so a character
 * can be rebuilt from its type, grade and CharLevel alone. InitAllyStats picks one of many fixed
 * profiles by AllyType, while InitEnemyStats uses one shared profile and multiplies health,
 * experience and hit by the enemy's grade. Both follow the same sequence: create a new weapon card
 * and a new armor card, replace the character's spell, length and sound collections with new empty
 * ones, write stats into the cards and the character, copy the attack cooldown into the weapon's
 * animation length, then put the two cards into the WeaponPrimary and Body slots. Most
 * level-scaled values have the form base + step × (CharLevel − 1), so level 1 yields the base, and
 * each scaled value goes through Convert.ToInt32, which rounds to the nearest integer and sends
 * exact halves to the even neighbour.
 */
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Engine.Stats
{
  public partial class EnemyStatsHelper
  {
    #region Region ENEMY STATS

    /// <summary>
    /// Rebuilds an ally's stats from its AllyType and CharLevel. Each case writes one profile, and
    /// any field a case does not write keeps whatever the ally already held. So an AllyType with no
    /// case still receives the two new cards at the end but no stats. Also, the cases from
    /// baron_daughter onward write no hire costs or ratings, and default_knight writes no ratings.
    /// </summary>
    public static void InitAllyStats(Ally ally)
    {
      XQConsts.AllyTypes allyType = ally.AllyType;
      XQConsts.EnemiesVariants skinColor = XQConsts.EnemiesVariants.warrior;
      // The profile is written onto these new cards rather than onto the ally's current equipment,
      // and the cards reach the slots only at the end of the method.
      GameCardEquipment equipmentPrimary = new GameCardEquipment(XQConsts.EquipCardTypes.EnemyWeapon);
      GameCardEquipment equipmentBody = new GameCardEquipment(XQConsts.EquipCardTypes.EnemyArmor);
      // Replacing the collections, rather than clearing or appending to them, is what lets this
      // method run more than once on the same ally. Dictionary.Add throws ArgumentException on a
      // key that is already present, and the spell list would otherwise gain a second copy of the
      // case's spell. TrailDirections is only reset here; no case writes to it.
      ally.Spells = new List<GameCardSpell>();
      ally.TargetLengths = new Dictionary<string, float>();
      ally.TrailDirections = new Dictionary<string, string>();
      ally.SfxTypes = new Dictionary<string, string>();

      switch (allyType)
      {
        // Worked example at CharLevel 10: damage is 10 + 2.5 × 9 = 32.5, which Convert.ToInt32
        // rounds to the even 32. Armor is 10 + 1.5 × 9 = 23.5, which rounds to 24. HP is 160 + 54
        // = 214. Hire costs are set explicitly to 0 here.
        case XQConsts.AllyTypes.default_knight:
          ally.MoveSpeed = 6.5f;
          // Block starts at 3 and gains 0.1 per level above 1, so it reaches 4 at level 11 and 5
          // at level 21. Every case except the two evo demons uses this same formula.
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          // The crit suffix is added even when its value is 0. At levels 1 to 5 the product stays
          // below one half and rounds to 0, and at level 11 it is 1.
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          // Min and max get the same number, so the weapon has no damage spread. The chained
          // assignment converts once, stores the result in DamageMax and then copies it into
          // DamageMin.
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(10f + 2.5f * (ally.CharLevel - 1f));
          // This cooldown is also copied into the weapon's AnimationLength after the switch.
          ally.AttackCooldown = 1.08f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.5f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(160f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          // Experience is 10 per level with no base, for example 100 at CharLevel 10. Every ally
          // case uses this same formula.
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 0;
          ally.HireArcanesCost = 0;
          // Keys come in pairs, AttackN and AttackRangeN, and both keys of a pair get the same
          // value. In every ally case, the number of pairs added matches the AvailableAttacksCount
          // set a few steps later.
          ally.TargetLengths.Add("Attack1", 0.85f);
          ally.TargetLengths.Add("AttackRange1", 0.85f);
          // SfxTypes uses the same keys as TargetLengths and gives the melee key and the range key
          // of each attack the same sound name.
          ally.SfxTypes.Add("Attack1", "Short3");
          ally.SfxTypes.Add("AttackRange1", "Short3");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "ally-male-dead";
          ally.SfxHurtName = "ally-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 2;
          ally.AiFallbackAggressive = 3;
          break;
        // At CharLevel 10: damage 13 + 27 = 40, armor 15 + 1.2 × 9 = 25.8 which rounds to 26, and
        // HP 190 + 54 = 244. From here through dwarf1, each case sets a gold cost, an arcanes cost
        // and the three ratings.
        case XQConsts.AllyTypes.barbarian1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(13f + 3f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.2f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(15f + 1.2f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(190f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 25000;
          ally.HireArcanesCost = 2;
          ally.TargetLengths.Add("Attack1", 0.95f);
          ally.TargetLengths.Add("AttackRange1", 0.95f);
          ally.TargetLengths.Add("Attack2", 1f);
          ally.TargetLengths.Add("AttackRange2", 1f);
          ally.SfxTypes.Add("Attack1", "Med1");
          ally.SfxTypes.Add("AttackRange1", "Med1");
          ally.SfxTypes.Add("Attack2", "Med3");
          ally.SfxTypes.Add("AttackRange2", "Med3");
          ally.AvailableAttacksCount = 2;
          ally.SfxDeathName = "barbarian-brog-dead";
          ally.SfxHurtName = "barbarian-brog-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 2;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 5;
          ally.RatingDefense = 4;
          ally.RatingSupport = 1;
          break;
        // Ranged caster. At CharLevel 10, damage is 15 + 36 = 51 and HP is 130 + 36 = 166. Its
        // spell is built with the ally's CharLevel and is the only spell call here that passes a
        // non-empty name and a nonzero last argument.
        case XQConsts.AllyTypes.wizard1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(15f + 4f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.5f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.1f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(130f + 4f * (ally.CharLevel - 1f));
          // Only wizard1, paladin1 and shaman1 get MP (100), and these three are also the only
          // cases that add a spell.
          ally.MPMax = 100;
          // Marking the weapon ranged goes together with filling RangedStats, which this method
          // uses directly and so expects the card to provide, along with its ProjectileStats. Each
          // ranged case sets range, projectile name, speed, lifetime and spawn offset. Every
          // ranged case here also names an explosion, except hood_warrior.
          equipmentPrimary.IsRanged = true;
          equipmentPrimary.RangedStats.RangeSize = 8f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileFireSmall";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileExplosion = "FireSmallExplosion";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0.6f, 0.1f, 1f);
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 45000;
          ally.HireArcanesCost = 7;
          ally.TargetLengths.Add("Attack1", 0.9f);
          ally.TargetLengths.Add("AttackRange1", 0.9f);
          ally.SfxTypes.Add("Attack1", "NA");
          ally.SfxTypes.Add("AttackRange1", "NA");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "ally-wizard-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 3;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 6;
          ally.RatingDefense = 1;
          ally.RatingSupport = 4;
          // Add Spells.
          ally.Spells.Add(new GameCardSpell(new EnemySpellStats(
            XQConsts.SpellCardTypes.AllyFirePillar, ally.CharLevel, string.Empty, 0f, 0f, string.Empty, string.Empty,
            0f, 0f, string.Empty, "AllyWizardSpell", 0f, 50, 0, 1.4f
          )));
          break;
        // Support profile with three attacks, 100 MP and a healing spell. At CharLevel 10, damage
        // is 8 + 2.4 × 9 = 29.6, which rounds to 30. Armor is 25 + 12.6 = 37.6, which rounds to
        // 38. HP is 150 + 45 = 195.
        case XQConsts.AllyTypes.paladin1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(8f + 2.4f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(25f + 1.4f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(150f + 5f * (ally.CharLevel - 1f));
          ally.MPMax = 100;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 125000;
          ally.HireArcanesCost = 15;
          ally.TargetLengths.Add("Attack1", 1.05f);
          ally.TargetLengths.Add("AttackRange1", 1.05f);
          ally.TargetLengths.Add("Attack2", 1.05f);
          ally.TargetLengths.Add("AttackRange2", 1.05f);
          ally.TargetLengths.Add("Attack3", 1.05f);
          ally.TargetLengths.Add("AttackRange3", 1.05f);
          ally.SfxTypes.Add("Attack1", "AllyPaladinAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyPaladinAttack1");
          ally.SfxTypes.Add("Attack2", "AllyPaladinAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyPaladinAttack2");
          ally.SfxTypes.Add("Attack3", "AllyPaladinAttack3");
          ally.SfxTypes.Add("AttackRange3", "AllyPaladinAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "ally-paladin-dead";
          ally.SfxHurtName = "ally-general-female-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 2;
          ally.RatingDefense = 6;
          ally.RatingSupport = 8;
          // Add Spells.
          ally.Spells.Add(new GameCardSpell(new EnemySpellStats(
            XQConsts.SpellCardTypes.AllyHealing, ally.CharLevel, string.Empty, 0f, 0f, string.Empty, string.Empty,
            0f, 0f, string.Empty, string.Empty, 0f, 80, 0, 0f
          )));
          break;
        // Of the six cases with a hire cost, this one has the highest offense rating (8) and the
        // highest base damage (16 + 3.6 per level). At CharLevel 10 that damage is 48.4, which
        // rounds to 48.
        case XQConsts.AllyTypes.thief1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(16f + 3.6f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.2f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(140f + 5f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 105000;
          ally.HireArcanesCost = 12;
          ally.TargetLengths.Add("Attack1", 1.05f);
          ally.TargetLengths.Add("AttackRange1", 1.05f);
          ally.TargetLengths.Add("Attack2", 1.05f);
          ally.TargetLengths.Add("AttackRange2", 1.05f);
          ally.SfxTypes.Add("Attack1", "AllyThiefAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyThiefAttack1");
          ally.SfxTypes.Add("Attack2", "AllyThiefAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyThiefAttack2");
          ally.AvailableAttacksCount = 2;
          ally.SfxDeathName = "ally-thief-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 2;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 8;
          ally.RatingDefense = 4;
          ally.RatingSupport = 2;
          break;
        // Ranged like wizard1, with a different projectile and explosion and a spawn offset raised
        // only in y.
        case XQConsts.AllyTypes.shaman1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(14f + 3.5f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.44f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.1f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(130f + 4f * (ally.CharLevel - 1f));
          ally.MPMax = 100;
          equipmentPrimary.IsRanged = true;
          equipmentPrimary.RangedStats.RangeSize = 8f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileDarkWorm";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileExplosion = "DarkWormExplosion";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 70000;
          ally.HireArcanesCost = 8;
          ally.TargetLengths.Add("Attack1", 1.15f);
          ally.TargetLengths.Add("AttackRange1", 1.15f);
          ally.SfxTypes.Add("Attack1", "NA");
          ally.SfxTypes.Add("AttackRange1", "NA");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "ally-shaman-dead";
          ally.SfxHurtName = "ally-general-female-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 3;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 5;
          ally.RatingDefense = 1;
          ally.RatingSupport = 6;
          // The spell is built with the ally's CharLevel. Its other arguments match paladin1's
          // call, except for the spell type and 50 in place of 80.
          ally.Spells.Add(new GameCardSpell(new EnemySpellStats(
            XQConsts.SpellCardTypes.AllyShadowPillar, ally.CharLevel, string.Empty, 0f, 0f, string.Empty, string.Empty,
            0f, 0f, string.Empty, string.Empty, 0f, 50, 0, 0f
          )));
          break;
        // Defense rating 8, plus the highest base armor (30) and base HP (200) and the longest
        // cooldown (1.56) of the hirable cases. At CharLevel 10, armor is 30 + 13.5 = 43.5, which
        // rounds to the even 44. HP is 200 + 63 = 263.
        case XQConsts.AllyTypes.dwarf1:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(12f + 3.3f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.56f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(30f + 1.5f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(200f + 7f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.HireGoldCost = 95000;
          ally.HireArcanesCost = 10;
          ally.TargetLengths.Add("Attack1", 1.2f);
          ally.TargetLengths.Add("AttackRange1", 1.2f);
          ally.TargetLengths.Add("Attack2", 1.1f);
          ally.TargetLengths.Add("AttackRange2", 1.1f);
          ally.SfxTypes.Add("Attack1", "AllyDwarfAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyDwarfAttack1");
          ally.SfxTypes.Add("Attack2", "AllyDwarfAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyDwarfAttack2");
          ally.AvailableAttacksCount = 2;
          ally.SfxDeathName = "ally-dwarf-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 3;
          ally.RatingOffense = 4;
          ally.RatingDefense = 8;
          ally.RatingSupport = 1;
          break;
        // Base HP 400 plus 8 per level is the largest HP formula of any ally case; it gives 472 at
        // CharLevel 10. No hire costs or ratings are written.
        case XQConsts.AllyTypes.baron_daughter:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(14f + 3f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.26f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.4f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(400f + 8f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 0.95f);
          ally.TargetLengths.Add("AttackRange1", 0.95f);
          ally.TargetLengths.Add("Attack2", 1f);
          ally.TargetLengths.Add("AttackRange2", 1f);
          ally.TargetLengths.Add("Attack3", 1f);
          ally.TargetLengths.Add("AttackRange3", 1f);
          ally.SfxTypes.Add("Attack1", "BaronDaughterAttack1");
          ally.SfxTypes.Add("AttackRange1", "BaronDaughterAttack1");
          ally.SfxTypes.Add("Attack2", "BaronDaughterAttack2");
          ally.SfxTypes.Add("AttackRange2", "BaronDaughterAttack2");
          ally.SfxTypes.Add("Attack3", "BaronDaughterAttack3");
          ally.SfxTypes.Add("AttackRange3", "BaronDaughterAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "baron-daughter-dead";
          ally.SfxHurtName = "baron-daughter-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 2;
          ally.AiFallbackAggressive = 3;
          break;
        // Every value in this case is identical to guild_soldier, but the two are written out
        // separately, so editing one leaves the other unchanged.
        case XQConsts.AllyTypes.baron_soldier:
          ally.MoveSpeed = 6.3f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(10f + 2.6f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.4f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(150f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.TargetLengths.Add("Attack2", 1f);
          ally.TargetLengths.Add("AttackRange2", 1f);
          ally.TargetLengths.Add("Attack3", 1f);
          ally.TargetLengths.Add("AttackRange3", 1f);
          ally.SfxTypes.Add("Attack1", "AllyGeneralMaleAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyGeneralMaleAttack1");
          ally.SfxTypes.Add("Attack2", "AllyGeneralMaleAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyGeneralMaleAttack2");
          ally.SfxTypes.Add("Attack3", "AllyGeneralMaleAttack3");
          ally.SfxTypes.Add("AttackRange3", "AllyGeneralMaleAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "ally-general-male-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 2;
          break;
        // Shares its attack sounds and its 1 / 0.8 / 0.8 lengths with royal_knight. royal_knight
        // has higher bases for damage (18), armor (25) and HP (300), moves at 6.1, and uses 1 for
        // AiFallbackChances instead of 2.
        case XQConsts.AllyTypes.templar1:
          ally.MoveSpeed = 6.3f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(15f + 2.9f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(20f + 1.3f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(250f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.TargetLengths.Add("Attack2", 0.8f);
          ally.TargetLengths.Add("AttackRange2", 0.8f);
          ally.TargetLengths.Add("Attack3", 0.8f);
          ally.TargetLengths.Add("AttackRange3", 0.8f);
          ally.SfxTypes.Add("Attack1", "AllyTemplarAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyTemplarAttack1");
          ally.SfxTypes.Add("Attack2", "AllyTemplarAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyTemplarAttack2");
          ally.SfxTypes.Add("Attack3", "AllyTemplarAttack3");
          ally.SfxTypes.Add("AttackRange3", "AllyTemplarAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "ally-general-male-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 2;
          ally.AiFallbackAggressive = 3;
          break;
        case XQConsts.AllyTypes.guild_soldier:
          ally.MoveSpeed = 6.3f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(10f + 2.6f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(10f + 1.4f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(150f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.TargetLengths.Add("Attack2", 1f);
          ally.TargetLengths.Add("AttackRange2", 1f);
          ally.TargetLengths.Add("Attack3", 1f);
          ally.TargetLengths.Add("AttackRange3", 1f);
          ally.SfxTypes.Add("Attack1", "AllyGeneralMaleAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyGeneralMaleAttack1");
          ally.SfxTypes.Add("Attack2", "AllyGeneralMaleAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyGeneralMaleAttack2");
          ally.SfxTypes.Add("Attack3", "AllyGeneralMaleAttack3");
          ally.SfxTypes.Add("AttackRange3", "AllyGeneralMaleAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "ally-general-male-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 2;
          break;
        case XQConsts.AllyTypes.royal_knight:
          ally.MoveSpeed = 6.1f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(18f + 2.9f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(25f + 1.3f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(300f + 7f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.TargetLengths.Add("Attack2", 0.8f);
          ally.TargetLengths.Add("AttackRange2", 0.8f);
          ally.TargetLengths.Add("Attack3", 0.8f);
          ally.TargetLengths.Add("AttackRange3", 0.8f);
          ally.SfxTypes.Add("Attack1", "AllyTemplarAttack1");
          ally.SfxTypes.Add("AttackRange1", "AllyTemplarAttack1");
          ally.SfxTypes.Add("Attack2", "AllyTemplarAttack2");
          ally.SfxTypes.Add("AttackRange2", "AllyTemplarAttack2");
          ally.SfxTypes.Add("Attack3", "AllyTemplarAttack3");
          ally.SfxTypes.Add("AttackRange3", "AllyTemplarAttack3");
          ally.AvailableAttacksCount = 3;
          ally.SfxDeathName = "ally-general-male-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 3;
          break;
        // The ranged setup matches the one InitEnemyStats gives archer enemies: range 10, speed
        // 1.8, lifetime 2.5, offset (0.5, 0, 0) and no explosion name.
        case XQConsts.AllyTypes.hood_warrior:
          ally.MoveSpeed = 6.5f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(3f + 0.1f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0.1f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(14f + 2.6f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(15f + 1.4f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(160f + 6f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          equipmentPrimary.IsRanged = true;
          equipmentPrimary.RangedStats.RangeSize = 10f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowStd";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1.8f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0.5f, 0f, 0f);
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.SfxTypes.Add("Attack1", "NA");
          ally.SfxTypes.Add("AttackRange1", "NA");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "ally-general-male-dead";
          ally.SfxHurtName = "ally-general-male-hurt";
          ally.SfxSteps = "x"; // footsteps
          ally.AiFallbackChances = 1;
          ally.AiFallbackAggressive = 2;
          break;
        // Multiplying by 0 keeps block, crit and armor at 0 at every level. Only damage and HP
        // scale with level. Both AI numbers are the lowest of the ally cases.
        case XQConsts.AllyTypes.evo_ice_demon:
          ally.MoveSpeed = 6f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(0f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(15f + 2.4f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.68f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(0f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(150f + 5f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.SfxTypes.Add("Attack1", "NA");
          ally.SfxTypes.Add("AttackRange1", "NA");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "TODO";
          ally.SfxHurtName = "TODO";
          ally.SfxSteps = string.Empty; // footsteps
          ally.AiFallbackChances = 0;
          ally.AiFallbackAggressive = 1;
          break;
        // Moves at 2, the slowest speed here. Its ranged setup is the same fire projectile with
        // range 7 that InitEnemyStats gives wizard enemies. Its HP formula, 75 + 4 per level,
        // equals an ordinary enemy's before grade scaling.
        case XQConsts.AllyTypes.evo_fire_demon:
          ally.MoveSpeed = 2f;
          equipmentBody.Effects.BlockPct = System.Convert.ToInt32(0f * (ally.CharLevel - 1f));
          equipmentPrimary.Suffixes.Add(new EquipmentAffix
          {
            Type = XQConsts.EquipmentAffixesTypes.crit_pct,
            Value = System.Convert.ToInt32(0f * (ally.CharLevel - 1f)),
          });
          equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32(10f + 2.6f * (ally.CharLevel - 1f));
          ally.AttackCooldown = 1.32f;
          equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(0f * (ally.CharLevel - 1f));
          ally.HPMax = System.Convert.ToInt32(75f + 4f * (ally.CharLevel - 1f));
          ally.MPMax = 0;
          equipmentPrimary.IsRanged = true;
          equipmentPrimary.RangedStats.RangeSize = 7f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileFireSmall";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileExplosion = "FireSmallExplosion";
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
          equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0f);
          ally.XPPerKill = System.Convert.ToInt32(10f * ally.CharLevel);
          ally.TargetLengths.Add("Attack1", 1f);
          ally.TargetLengths.Add("AttackRange1", 1f);
          ally.SfxTypes.Add("Attack1", "NA");
          ally.SfxTypes.Add("AttackRange1", "NA");
          ally.AvailableAttacksCount = 1;
          ally.SfxDeathName = "TODO";
          ally.SfxHurtName = "TODO";
          ally.SfxSteps = string.Empty; // footsteps
          // Only this case writes BloodColor; every other ally keeps the value it already had.
          ally.BloodColor = XQConsts.BloodColors.DarkBlue;
          ally.AiFallbackChances = 0;
          ally.AiFallbackAggressive = 1;
          break;
      }

      // This must run after the switch because each case sets AttackCooldown there. For an
      // AllyType with no case, it copies whatever cooldown the ally already had.
      equipmentPrimary.AnimationLength = ally.AttackCooldown;
      // The cards are handed to the slots only once they are fully configured, and these two Set
      // calls finish the method.
      ally.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, equipmentPrimary);
      ally.EquipmentSlots.Set(XQConsts.EquipSlots.Body, equipmentBody);
    }

    /// <summary>
    /// Stats of an enemy from its level: the same base values for every enemy type, raised by its grade
    /// (leader, miniboss, boss); archers shoot arrows and wizards fire balls.
    /// </summary>
    public static void InitEnemyStats(Enemy enemy)
    {
      GameCardEquipment equipmentPrimary = new GameCardEquipment(XQConsts.EquipCardTypes.EnemyWeapon);
      GameCardEquipment equipmentBody = new GameCardEquipment(XQConsts.EquipCardTypes.EnemyArmor);
      // Same collection reset as for allies, so a repeated call on one enemy does not hit
      // duplicate-key exceptions from Dictionary.Add.
      enemy.Spells = new List<GameCardSpell>();
      enemy.TargetLengths = new Dictionary<string, float>();
      enemy.TrailDirections = new Dictionary<string, string>();
      enemy.SfxTypes = new Dictionary<string, string>();

      // Leaders and minibosses keep their raise (they also come 4 and 8 levels above the area, LevelHelper.GetEnemyLevel).
      // A boss comes at the area's level on every difficulty's own footing, with the hero's ally revived for it, and is worth
      // four enemies (ItemSearchHandler: a boss drops 4 to 5 items where an enemy drops 1): four enemies' health and
      // experience, with an enemy's hit of its level, so that the hero, the ally, potions and the charged hit can win.
      float gradeFactor = 1f;
      // A plain enemy, or any grade without a case below, keeps both factors at 1. Armor, speed
      // and cooldown never use a factor, so they are the same for every grade.
      float hitFactor = 1f;
      switch (enemy.EnemyGrade)
      {
        case XQConsts.EnemiesGrades.leader:
          gradeFactor = 2f;
          hitFactor = 1.25f;
          break;
        case XQConsts.EnemiesGrades.miniboss:
          gradeFactor = 4f;
          hitFactor = 1.75f;
          break;
        case XQConsts.EnemiesGrades.boss:
          gradeFactor = 4f;
          break;
      }

      enemy.MoveSpeed = 5f;
      // At CharLevel 10 the unscaled hit is 8 + 2.2 × 9 = 27.8. That gives 28 for a normal enemy
      // or a boss, 34.75 (rounds to 35) for a leader, and 48.65 (rounds to 49) for a miniboss. The
      // factor is applied before Convert.ToInt32, so the result is rounded only once.
      equipmentPrimary.Effects.DamageMin = equipmentPrimary.Effects.DamageMax = System.Convert.ToInt32((8f + 2.2f * (enemy.CharLevel - 1f)) * hitFactor);
      enemy.AttackCooldown = 1.32f;
      equipmentBody.Effects.ArmorClass = System.Convert.ToInt32(5f + 1f * (enemy.CharLevel - 1f));
      // At CharLevel 10 the base of 75 + 36 = 111 becomes 222 for a leader and 444 for a miniboss
      // or a boss.
      enemy.HPMax = System.Convert.ToInt32((75f + 4f * (enemy.CharLevel - 1f)) * gradeFactor);
      enemy.MPMax = 0;
      // Experience is 10 per level times the grade factor. At CharLevel 10 that is 100 for a
      // normal enemy, 200 for a leader, and 400 for a miniboss or a boss.
      enemy.XPPerKill = System.Convert.ToInt32(10f * enemy.CharLevel * gradeFactor);
      // Only the archer and wizard variants are marked ranged. Every other variant gets no ranged
      // setup here.
      if (enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
      {
        equipmentPrimary.IsRanged = true;
        equipmentPrimary.RangedStats.RangeSize = 10f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileArrowStd";
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1.8f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0.5f, 0f, 0f);
      }
      else if (enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard)
      {
        equipmentPrimary.IsRanged = true;
        // Wizard enemies get a shorter range than archers and a fire projectile that also names an
        // explosion.
        equipmentPrimary.RangedStats.RangeSize = 7f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileType = "ProjectileFireSmall";
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileExplosion = "FireSmallExplosion";
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpeed = 1f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileLifetime = 2.5f;
        equipmentPrimary.RangedStats.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0f);
      }
      // Enemies register all three attack pairs at length 1, but sounds only for the first pair.
      enemy.TargetLengths.Add("Attack1", 1f);
      enemy.TargetLengths.Add("Attack2", 1f);
      enemy.TargetLengths.Add("Attack3", 1f);
      enemy.TargetLengths.Add("AttackRange1", 1f);
      enemy.TargetLengths.Add("AttackRange2", 1f);
      enemy.TargetLengths.Add("AttackRange3", 1f);
      enemy.SfxTypes.Add("Attack1", "Short1");
      // This reads IsRanged after the variant branch above, so both archers and wizards get "Bow2"
      // here and other variants get "Short1". Placed before that branch, it would read the card
      // before any variant marks it ranged.
      enemy.SfxTypes.Add("AttackRange1", equipmentPrimary.IsRanged ? "Bow2" : "Short1");
      enemy.AvailableAttacksCount = 1;
      // The death and hurt sound names are EnemyType's string form followed by "-dead" or "-hurt".
      enemy.SfxDeathName = enemy.EnemyType + "-dead";
      enemy.SfxHurtName = enemy.EnemyType + "-hurt";
      enemy.SfxSteps = string.Empty; // footsteps
      enemy.AiFallbackChances = 1;
      enemy.AiFallbackAggressive = 2;

      // As for allies, the weapon's animation length equals the attack cooldown, which is 1.32 for
      // every enemy here.
      equipmentPrimary.AnimationLength = enemy.AttackCooldown;
      enemy.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, equipmentPrimary);
      enemy.EquipmentSlots.Set(XQConsts.EquipSlots.Body, equipmentBody);
    }

    #endregion
  }
}
