/*
 * Builds the runtime data of spell cards from their type. InitSpell fills a GameCardSpell's card
 * fields, its level-scaled costs and an ordered list of effects. InitSpellNameAndDescription then
 * loads localized text and replaces {index.code.format} markers with numbers read from those
 * effects by their position in the list. The effects must already be in place, as InitSpell puts
 * them, or a marker's index lookup fails and the whole text comes out empty. GetSpellsByCategory
 * lists one new card for each player spell type in a category, and ApplyBounceEffect shrinks an
 * effect's Value according to how many targets it has hit. All members are static, and the class
 * has no fields, so each call works only on the objects passed in.
 */
using System;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
	// This class helps to build all spell cards for the game.
	public class GameCardSpellHelper
	{
		/// <summary>
		/// Fills the given spell from its SpellType, which must already be set, and uses SpellLevel
		/// for every level-dependent number. Those numbers follow the pattern base + step *
		/// (SpellLevel - 1), with the step also stored in the matching PerLevel field, so at
		/// SpellLevel 1 they equal the base. CasterEffects, Effects and the particle lists are
		/// appended to, not cleared, so a second call on the same object would add each entry
		/// again. A type with no case below leaves the spell unchanged. The position of each effect
		/// in Effects is the index that description markers use.
		/// </summary>
		public static void InitSpell(GameCardSpell spell)
		{
			// One variable serves every effect in every case. Each block assigns a new instance
			// before setting fields, so effects already added to spell.Effects are not changed by
			// the blocks that follow them.
			GameCardSpellEffect effect;

			// Cases are grouped by category in regions. The enemy region sets no MaxSpellLevel,
			// MinHeroLevel, TreeCol or TreeRow, so those spells keep whatever values the object
			// already holds for those fields.
			switch (spell.SpellType)
			{
				#region Wrath

				// This spell uses a projectile with the Line special, spawned at GroundFollowHero
				// with zero offset, size 15 and lifetime 0.5. Effect 0 targets self with type None
				// and only wakes targets at cast. Effect 1 deals the damage when the projectile
				// hits, marked Unstoppable with ReApplyAfterTime 10. At SpellLevel 4, MinHeroLevel
				// is 1 + 3*3 = 10 and the hit deals 50 + 20*3 = 110.
				case Common.XQConsts.SpellCardTypes.ChargedHit:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.MaxSpellLevel = 10;
					// This is the hero level needed for the current spell level: level 1 needs 1,
					// and level 10 needs 1 + 3*9 = 28. Convert.ToInt32 turns the result into an
					// int whatever numeric type SpellLevel has; for whole levels it returns the
					// exact value.
					spell.MinHeroLevel = Convert.ToInt32(1 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 1;
					spell.CasterAnimation = "GroundJump1";
					spell.CasterAnimationTargetLength = 1.2f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("LightPillarBlast", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "LineCleaveLight";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Line;
					spell.ProjectileStats.ProjectileSize = 15f;
					spell.ProjectileStats.ProjectileLifetime = 0.5f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.GroundFollowHero;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = "StrongAttack*";
					spell.SfxCast = "Thunder1";
					spell.MagicCost = 60;
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 4;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					// Effect 0 has type None and carries no numbers. A description marker for this
					// spell's damage therefore has to name index 1, as in {1.V}; a bare {V} reads
					// effect 0 and renders empty.
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					// Value already includes the level bonus, while ValuePerLevel repeats only the
					// step. ParseSpellCode reads Value for V markers and ValuePerLevel for VPL
					// markers, so both fields need to agree with the formula. At level 10 the hit
					// deals 50 + 20*9 = 230, and VPL prints 20.
					effect.Value = 50f + (20f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 20f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 10f;
					spell.Effects.Add(effect);
					break;
				}
				// This is a self buff with two OnCast effects of equal LengthTime 15. Effect 0
				// raises DamageFactor and effect 1 lowers DefenseFactor by the same amount. At
				// SpellLevel 3 the factors are 0.30 + 0.05*2 = 0.40 and -0.40. Only effect 0
				// carries a particle, a delay factor and WakeUpTargets. MinHeroLevel starts at 6
				// and reaches 6 + 3*9 = 33 at level 10.
				case Common.XQConsts.SpellCardTypes.Berserker:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(6 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Anger3";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CasterEffects.Add(new GameCardSpellParticle("BloodBlessing", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Shout*";
					spell.SfxCast = string.Empty;
					spell.MagicCost = 55;
					spell.CooldownTime = 30f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0; damage increase
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 15.0f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					// With ParseSpellCode's default "0" format, a {0.V} marker would print 0.30 as
					// "0". A format part such as "0%" in the marker multiplies the value by 100 in
					// .NET, so it prints "30%" instead.
					effect.Value = 0.30f + (0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.05f;
					effect.TargetEffects.Add(new GameCardSpellParticle("BuffBerserk", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.6f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1; defense removal
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 15.0f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DefenseFactor;
					// yes it's negative, effect.value can be negative to removed defense
					effect.Value = -0.30f + (-0.05f * (spell.SpellLevel - 1));
					// ParseSpellCode takes Math.Abs of Value and ValuePerLevel, so the negative
					// sign set here never reaches the description text. A {1.VPL} marker with a
					// "0%" format would print "5%".
					effect.ValuePerLevel = -0.05f;
					spell.Effects.Add(effect);
					break;
				}
				// This is a passive spell with zero MagicCost and zero cooldown. Its single effect
				// uses the OnEnemyKilled trigger and target Passive, and raises SpeedFactor by
				// 0.20 + 0.05*(SpellLevel - 1) for LengthTime 3. MinHeroLevel grows by 4 per
				// level: level 1 needs 12, and level 10 needs 12 + 4*9 = 48. No caster animation,
				// caster particle or projectile is set at card level.
				case Common.XQConsts.SpellCardTypes.Frenzy:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(12 + 4 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 3;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0; speed increase after killing an enemy
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnEnemyKilled;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 3.0f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = 0.20f + (0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.05f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FrenzyEffect", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.5f;
					spell.Effects.Add(effect);
					break;
				}
				// Two OnCast AoE effects hit enemies within Distance 4, the same as AIDistance 4.
				// Effect 0 deals 10 + 15*(SpellLevel - 1) damage, which is 145 at level 10. Effect
				// 1 stuns for 2.5 + 0.1*(SpellLevel - 1), which is 2.5 at level 1 and about 3.4 at
				// level 10. No projectile is set, and both effects share TargetEffectsDelayFactor
				// 0.3.
				case Common.XQConsts.SpellCardTypes.Stomp:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(1 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 1;
					spell.CasterAnimation = "StaffEarthquake";
					spell.CasterAnimationTargetLength = 0.5f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("GroundImpact", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "AngryShort1*";
					spell.SfxCast = "Stun";
					spell.MagicCost = 50;
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 4f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (15f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 15f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.3f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					// LengthTimePerLevel 0.1 is what a {1.TPL} marker prints; with the default
					// "0.#" format it shows as "0.1". A {1.T} marker prints the current length,
					// for example "2.7" at level 3.
					effect.LengthTime = 2.5f + (0.1f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.1f;
					effect.EffectType = GameCardSpell.EffectTypes.Stun;
					effect.TargetEffects.Add(new GameCardSpellParticle("Stun", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.3f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area projectile of size 4.8 with lifetime 5 and zero offset.
				// Effect 0 targets self with type None and wakes targets at cast. Effect 1 damages
				// each enemy the area hits for 25 + 10*(SpellLevel - 1), marked Unstoppable with
				// ReApplyAfterTime 1.0, against 10 on ChargedHit. At level 5 each hit deals 65.
				// MinHeroLevel is 5 + 3*(SpellLevel - 1).
				case Common.XQConsts.SpellCardTypes.BladeGuard:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(5 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Buff02";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("LightMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaSpinningSword";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 4.8f;
					spell.ProjectileStats.ProjectileLifetime = 5f;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = "Angry1*";
					spell.SfxCast = "SpellLight";
					spell.MagicCost = 65;
					spell.CooldownTime = 25f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 6f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 25f + (10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1.0f;
					spell.Effects.Add(effect);
					break;
				}
				// This is a debuff on enemies within Distance 8 for LengthTime 6. Effect 0 lowers
				// DamageFactor and effect 1 lowers DefenseFactor, both by -0.25 - 0.05*(SpellLevel
				// - 1), which is -0.70 at level 10. Only effect 0 has a particle. MinHeroLevel
				// starts at 14 and rises 4 per level, and AIDistance is 7 against the effect's
				// Distance 8.
				case Common.XQConsts.SpellCardTypes.BattleCry:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.wrath;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(14 + 4 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 3;
					spell.CasterAnimation = "Ground1";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("SpinningShadow", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry2*";
					spell.SfxCast = "Debuff1";
					spell.MagicCost = 80;
					spell.CooldownTime = 45f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 7f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 8f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 6f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = -0.25f + (-0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = -0.05f;
					effect.TargetEffects.Add(new GameCardSpellParticle("DebuffDefense", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.4f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 8f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 6f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DefenseFactor;
					effect.Value = -0.25f + (-0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = -0.05f;
					spell.Effects.Add(effect);
					break;
				}

				#endregion

				#region Elemental

				// This spell fires a projectile with speed 1, lifetime 2.5 and offset (0, 0, 0.5),
				// carrying two OnHitTarget effects. Effect 0 hits the struck target (Single), and
				// effect 1 hits enemies within Distance 2.5. MagicCost scales with level: 20 +
				// 3*(SpellLevel - 1), which is 32 at level 5. At that level the hit deals 25 +
				// 10*4 = 65 and the splash deals 6 + 4*4 = 22. Cooldown is 1.
				case Common.XQConsts.SpellCardTypes.Fireball:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					// The MinHeroLevel step here is 2 instead of 3, so level 10 needs 1 + 2*9 =
					// 19.
					spell.MinHeroLevel = Convert.ToInt32(1 + 2 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 1;
					spell.CasterAnimation = "HandCast1";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.ProjectileStats.ProjectileType = "ProjectileSpellFireball";
					spell.ProjectileStats.ProjectileSpeed = 1f;
					spell.ProjectileStats.ProjectileLifetime = 2.5f;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0.5f);
					spell.SfxImmediate = "AngryShort2*";
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(20 + 3 * (spell.SpellLevel - 1));
					spell.CooldownTime = 1f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 8f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 25f + (10f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FireballExplosion", false, GameCardSpell.ParticlePositions.MiddleRandom));
					// The camera shake is set on the effect rather than on the card, so it comes
					// with the hit and not with the cast. No CastCameraShake is set for this
					// spell.
					effect.TargetCameraShake = "L";
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2.5f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 6f + (4f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 4f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FireballExplosionSmall", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// A single OnCast AoE effect deals 30 + 15*(SpellLevel - 1) to every enemy within
				// Distance 13, which is 75 at level 4. MagicCost at that level is 60 + 5*3 = 75.
				// No projectile is set; the card adds a caster particle at the feet, and the
				// effect's particle uses TargetEffectsDelayFactor 0.65. Cooldown is 10 and
				// AIDistance is 8.
				case Common.XQConsts.SpellCardTypes.Firestorm:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(2 + 2 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Ground1";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.4f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("Firestorm", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry4*";
					spell.SfxCast = "Firestorm";
					spell.MagicCost = Convert.ToInt32(60 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 10f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 8f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 13f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 30f + (15f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 15f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FireballExplosion", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.65f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell fires a projectile with speed 0.6 (against Fireball's 1), size 0.8,
				// lifetime 5 and offset (0, -0.3, 0.8). Its one effect hits the struck target for
				// 60 + 30*(SpellLevel - 1), which is 330 at level 10. The effect is marked
				// Unstoppable but leaves ReApplyAfterTime at whatever default the effect type has.
				// MagicCost is 100 + 10*(SpellLevel - 1), and AIDistance is 16.
				case Common.XQConsts.SpellCardTypes.GlowingBoulder:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(8 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 3;
					spell.CasterAnimation = "HandCast3";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "L";
					spell.ProjectileStats.ProjectileType = "ProjectileSpellFireBoulder";
					spell.ProjectileStats.ProjectileSize = 0.8f;
					spell.ProjectileStats.ProjectileSpeed = 0.6f;
					spell.ProjectileStats.ProjectileLifetime = 5f;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, -0.3f, 0.8f);
					spell.SfxImmediate = "Angry3*";
					spell.SfxCast = "FireBoulder";
					spell.MagicCost = Convert.ToInt32(100 + 10 * (spell.SpellLevel - 1));
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 16f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 60f + (30f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 30f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FireballExplosionMedium", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetCameraShake = "S";
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					spell.Effects.Add(effect);
					break;
				}
				// This spell summons one ally of type evo_fire_demon through a SummonAllyTimed
				// effect on self with LengthTime 30, so a {0.T} marker prints "30". It sets no
				// particle on the effect, only a delay factor of 0.5. MagicCost is 95 +
				// 10*(SpellLevel - 1), which is 185 at level 10, and cooldown is 50. MinHeroLevel
				// starts at 13.
				case Common.XQConsts.SpellCardTypes.FireDemon:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(13 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 4;
					spell.CasterAnimation = "Buff01";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.3f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("FireMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry8*";
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(95 + 10 * (spell.SpellLevel - 1));
					spell.CooldownTime = 50f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 30f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SummonAllyTimed;
					effect.SummonAllyType = Common.XQConsts.AllyTypes.evo_fire_demon;
					effect.SummonCreaturesCount = 1;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area projectile of size 4 with lifetime 15, plus two effects.
				// Effect 0 raises the caster's DefenseFactor by 0.2 + 0.05*(SpellLevel - 1) for 15
				// + 1*(SpellLevel - 1). Effect 1 applies SpeedFactor -0.5 to enemies the area
				// hits, for 1.5 + 0.5*(SpellLevel - 1), with ReApplyAfterTime 1.6. At level 3 that
				// is defense 0.30 for 17, and a slow lasting 2.5.
				case Common.XQConsts.SpellCardTypes.IcyBarrier:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(2 + 2 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 1;
					spell.CasterAnimation = "Buff02";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("BuffWaveBlue", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaIcyWinds";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 4f;
					spell.ProjectileStats.ProjectileLifetime = 15f;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = "Angry7*";
					spell.SfxCast = "Ice3";
					spell.MagicCost = Convert.ToInt32(50 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 50f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 16f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = (15f + (1f * (spell.SpellLevel - 1)));
					effect.LengthTimePerLevel = 1f;
					effect.EffectType = GameCardSpell.EffectTypes.DefenseFactor;
					effect.Value = 0.2f + (0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.05f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 1.5f + (0.5f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.5f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					// The slow stays -0.5 at every level, so ValuePerLevel is 0 and a {1.VPL}
					// marker renders empty. To show it as a percentage, a {1.V} marker needs a
					// format part such as "0%".
					effect.Value = -0.5f;
					effect.ValuePerLevel = 0f;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceSlowed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1.6f;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area projectile of size 8, spawned at Ground with offset y
				// 0.1 and lifetime 5. Effect 0 has type None and only wakes targets at cast.
				// Effect 1 hits each enemy the area touches for 25 + 5*(SpellLevel - 1), marked
				// Unstoppable with ReApplyAfterTime 1. At level 10 that is 70 per application.
				// MagicCost is 75 + 5*(SpellLevel - 1).
				case Common.XQConsts.SpellCardTypes.Blizzard:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(5 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Light";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("FrostMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaBlizzard8";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 8f;
					spell.ProjectileStats.ProjectileLifetime = 5f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = "Angry5*";
					spell.SfxCast = "Ice6";
					spell.MagicCost = Convert.ToInt32(75 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 25f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 25f + (5f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 5f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectBlue", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1f;
					spell.Effects.Add(effect);
					break;
				}
				// Two OnCast AoE effects use different radii. Effect 0 deals 50 + 20*(SpellLevel -
				// 1) within 4, and effect 1 freezes enemies within 6 for 2.5 + 0.1*(SpellLevel -
				// 1). The cooldown also scales, at 25 + 2*(SpellLevel - 1), which is 43 at level
				// 10. No other case in this method makes CooldownTime depend on the level.
				// MagicCost starts at 125.
				case Common.XQConsts.SpellCardTypes.FrostNova:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(10 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 3;
					spell.CasterAnimation = "Ground2";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.4f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("FrostNova", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry6*";
					spell.SfxCast = "FrostNova";
					spell.MagicCost = Convert.ToInt32(125 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 25 + 2 * (spell.SpellLevel - 1); // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 50f + (20f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 20f;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceExplosion", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.4f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 6f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 2.5f + (0.1f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.1f;
					effect.EffectType = GameCardSpell.EffectTypes.Freeze;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceBlock", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.4f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell fires a projectile with speed 1.5 and lifetime 2.5, whose single hit
				// effect has the Bounce special. TargetsCount is 3 + (SpellLevel - 1), and
				// SpecialEffectValue is 6. Value is 30 + 5*(SpellLevel - 1) as built here;
				// ApplyBounceEffect in this class is the method that lowers an effect's Value
				// based on HitTargetsCount. MagicCost is 35 + 3*(SpellLevel - 1), and cooldown is
				// 4.
				case Common.XQConsts.SpellCardTypes.LightningStrike:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(3 + 2 * (spell.SpellLevel - 1));
					spell.TreeCol = 3;
					spell.TreeRow = 1;
					spell.CasterAnimation = "HandCast2";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.45f;
					spell.ProjectileStats.ProjectileType = "ProjectileSpellLightning";
					spell.ProjectileStats.ProjectileSpeed = 1.5f;
					spell.ProjectileStats.ProjectileLifetime = 2.5f;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0f);
					spell.SfxImmediate = "AngryShort1*";
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(35 + 3 * (spell.SpellLevel - 1));
					spell.CooldownTime = 4f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					// The 1f makes the expression a float, and Convert.ToInt32 rounds it back to
					// the nearest int, which is exact for whole levels. Level 4 gives 3 + 3 = 6
					// targets, and a {0.G} marker prints "6" while {0.GPL} prints "1".
					effect.TargetsCount = Convert.ToInt32(3 + 1f * (spell.SpellLevel - 1));
					effect.TargetsCountPerLevel = 1;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 30f + (5f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 5f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LightningExplosion", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetCameraShake = "S";
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Bounce;
					effect.SpecialEffectValue = 6; // bounce distance
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area projectile of size 3.5 with lifetime 6, spawned at
				// Ground with offset (0, 0.1, 0.7). Effect 0 has type None and only wakes targets
				// at cast. Effect 1 hits enemies the area touches for 55 + 30*(SpellLevel - 1),
				// marked Unstoppable with ReApplyAfterTime 2. At level 2 it deals 85, and
				// MagicCost is 90 + 5 = 95.
				case Common.XQConsts.SpellCardTypes.ElectricTornado:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.elemental;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(8 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 3;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Buff03";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.4f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("LightMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaTornado";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 3.5f;
					spell.ProjectileStats.ProjectileLifetime = 6f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0.7f);
					spell.SfxImmediate = "Angry9*";
					spell.SfxCast = "Thunder6";
					spell.MagicCost = Convert.ToInt32(90 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 25f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 55f + (30f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 30f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectWhite", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 2f;
					spell.Effects.Add(effect);
					break;
				}

				#endregion

				#region Holy

				// The AI target is Self with distance 0, while the effect heals Ally targets
				// within Distance 8 at cast. It restores 40 + 30*(SpellLevel - 1), which is 130 at
				// level 4. MagicCost rises by 10 per level, from 40 at level 1 to 130 at level 10.
				// No caster particle is added; the healing particle sits on each target's feet
				// with delay factor 0.15.
				case Common.XQConsts.SpellCardTypes.Healing:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(1 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 1;
					spell.CasterAnimation = "Buff01";
					spell.CasterAnimationTargetLength = 0.5f;
					spell.SfxImmediate = "AngryShort2*";
					spell.SfxCast = "Heal";
					spell.MagicCost = Convert.ToInt32(40 + 10 * (spell.SpellLevel - 1));
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Self;
					spell.AIDistance = 0;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Ally;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 8f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.RestoreHP;
					effect.Value = 40f + (30f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 30f;
					effect.TargetEffects.Add(new GameCardSpellParticle("Healing", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.15f;
					spell.Effects.Add(effect);
					break;
				}
				// Effect 0 puts an AbsorbDamage effect of 50 + 10*(SpellLevel - 1) on the caster
				// for LengthTime 5, with ResetTimeIfExists set. Effect 1 uses the OnRemoved
				// trigger and damages enemies within 2.5 for 6 + 4*(SpellLevel - 1). At level 3
				// that is an absorb of 70 and a burst of 14. The AI target is Enemy at 15.
				case Common.XQConsts.SpellCardTypes.ProtectiveShield:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(5 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Buff02";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CasterEffects.Add(new GameCardSpellParticle("EarthMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry2*";
					spell.SfxCast = "Shield1";
					spell.MagicCost = Convert.ToInt32(60 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 25f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 5f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.AbsorbDamage;
					effect.Value = 50f + (10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("EarthShield", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.2f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					// effect 1; explosion after effect 0 end or breached
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnRemoved; // this will be like a trap, explodes after shield removal
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2.5f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 6f + (4f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 4f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LifeExplosionSmall", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// Two self effects share LengthTime 20: one has type IncreaseLifeRegenPct and the
				// other IncreaseManaRegenPct. Each is 200 + 50*(SpellLevel - 1), for example 300
				// at level 3. Both set ResetTimeIfExists and use delay factor 0.6. The AI target
				// is Self at distance 0, and MagicCost is 105 + 10*(SpellLevel - 1).
				case Common.XQConsts.SpellCardTypes.Restoration:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(7 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 3;
					spell.CasterAnimation = "Light";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.3f;
					spell.CasterEffects.Add(new GameCardSpellParticle("LifeManaEnchant", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "AngryShort1*";
					spell.SfxCast = "Restoration";
					spell.MagicCost = Convert.ToInt32(105 + 10 * (spell.SpellLevel - 1));
					spell.CooldownTime = 45f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Self;
					spell.AIDistance = 0f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 20f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.IncreaseLifeRegenPct;
					effect.Value = 200f + (50f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 50f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LifeEffect", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.6f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 20f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.IncreaseManaRegenPct;
					effect.Value = 200f + (50f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 50f;
					effect.TargetEffects.Add(new GameCardSpellParticle("ManaEffect", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.6f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					break;
				}
				// SpeedFactor on allies within 6 is 0.2 + 0.04*(SpellLevel - 1), lasting 15 +
				// 0.5*(SpellLevel - 1). At level 6 that is 0.40 for 17.5. With ResetTimeIfExists
				// set, recasting on a target that already has the effect is marked to reset its
				// time. The AI target is Ally at 15, and MinHeroLevel starts at 2.
				case Common.XQConsts.SpellCardTypes.SpeedBlessing:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(2 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 1;
					spell.CasterAnimation = "Buff02";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CasterEffects.Add(new GameCardSpellParticle("BuffSpeed", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "AngryShort3*";
					spell.SfxCast = "SpeedBlessing";
					spell.MagicCost = Convert.ToInt32(40 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 40f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Ally;
					spell.AIDistance = 15f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Ally;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 6f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 15f + (0.5f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.5f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = 0.2f + (0.04f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.04f;
					effect.TargetEffects.Add(new GameCardSpellParticle("BuffSpeedEffect", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.2f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same effect layout as FireDemon: one SummonAllyTimed effect on
				// self with LengthTime 30, count 1, delay 0.5 and WakeUpTargets. It differs in the
				// ally type evo_ice_demon and in being filed under holy. MagicCost is 100 +
				// 10*(SpellLevel - 1), and cooldown is 50.
				case Common.XQConsts.SpellCardTypes.IceProtector:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(7 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Buff01";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.3f;
					spell.CastCameraShake = "L";
					spell.CasterEffects.Add(new GameCardSpellParticle("FrostMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "Angry8*";
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(100 + 10 * (spell.SpellLevel - 1));
					spell.CooldownTime = 50f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 30f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SummonAllyTimed;
					effect.SummonAllyType = Common.XQConsts.AllyTypes.evo_ice_demon;
					effect.SummonCreaturesCount = 1;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// A self effect of type ReturnMeleeDamage lasts 15, with Value 0.1 +
				// 0.05*(SpellLevel - 1), which is 0.55 at level 10. With the default "0" format, a
				// {0.V} marker would print 0.55 as "1", so its text needs a format part such as
				// "0%". The cooldown of 60 is the highest among the player spells in this method.
				case Common.XQConsts.SpellCardTypes.ThornsAura:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.holy;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(13 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 3;
					spell.CasterAnimation = "Buff01";
					spell.CasterAnimationTargetLength = 0.7f;
					spell.CasterEffectsDelayFactor = 0.2f;
					spell.CasterEffects.Add(new GameCardSpellParticle("NatureHealing", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = "AngryShort1*";
					spell.SfxCast = "Nature1";
					spell.MagicCost = Convert.ToInt32(125 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 60f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 15f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.ReturnMeleeDamage;
					effect.Value = 0.1f + (0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.05f;
					effect.TargetEffects.Add(new GameCardSpellParticle("ThornsAura", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.6f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}

				#endregion

				#region Ranger

				// IsToggle is set and the cooldown is 0. Its single effect of type MultiArrows
				// sets TargetsCount 2 + (SpellLevel - 1) and Value 0.5 + 0.05*(SpellLevel - 1),
				// and it is limited to Bow through FilterWeaponCategories. Target, Area and Length
				// are left at their defaults. MagicCost is 7 + (SpellLevel - 1), which is 16 at
				// level 10.
				case Common.XQConsts.SpellCardTypes.Multishot:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.IsToggle = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(1 + 2 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 1;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(7 + 1 * (spell.SpellLevel - 1));
					spell.CooldownTime = 0f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.TargetsCount = Convert.ToInt32(2 + 1 * (spell.SpellLevel - 1));
					effect.TargetsCountPerLevel = 1;
					effect.EffectType = GameCardSpell.EffectTypes.MultiArrows;
					effect.Value = 0.5f + (0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.05f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area projectile of size 8, spawned at Ground with offset y
				// 0.1 and lifetime 3. Effect 0 has type None and only wakes targets at cast.
				// Effect 1 hits each enemy touched for 45 + 10*(SpellLevel - 1), marked
				// Unstoppable with ReApplyAfterTime 1.5. MinHeroLevel is 8 + 3*(SpellLevel - 1),
				// and MagicCost is 55 + 5*(SpellLevel - 1).
				case Common.XQConsts.SpellCardTypes.ArrowRain:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(8 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 2;
					spell.CasterAnimation = "Ground2";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.3f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("SacredGround", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaArrowsRain8";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 8f;
					spell.ProjectileStats.ProjectileLifetime = 3f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = "Angry1*";
					spell.SfxCast = "Thunder5";
					spell.MagicCost = Convert.ToInt32(55 + 5 * (spell.SpellLevel - 1));
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 45f + (10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1.5f;
					spell.Effects.Add(effect);
					break;
				}
				// This is the first of four bow toggles. They share IsToggle, IgnoreDependency,
				// TreeCol 2, ToggleGroup "elem1", cooldown 0, MagicCost 8 + (SpellLevel - 1) and
				// MinHeroLevel 3 + 3*(SpellLevel - 1). They differ in row, in effect and, for
				// ThunderArrows, in projectile stats. Here each hit damages enemies within 2 for
				// 10 + 3*(SpellLevel - 1), which is 37 at level 10.
				case Common.XQConsts.SpellCardTypes.ExplodingArrows:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.IsToggle = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 1;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(8 + 1 * (spell.SpellLevel - 1));
					spell.CooldownTime = 0f; // seconds
					// The same ToggleGroup string is set on all four arrow toggles, so changing it
					// on one of them separates that spell from the other three wherever
					// ToggleGroup values are compared.
					spell.ToggleGroup = "elem1";
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (3f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 3f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FireballExplosionSmall", true, GameCardSpell.ParticlePositions.MiddleRandom));
					// The Bow filter sits on the effect, not on the card, as in the other arrow
					// toggles and in Multishot.
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// On hit, enemies within 2 get SpeedFactor -0.3 - 0.05*(SpellLevel - 1) for 2 +
				// 0.1*(SpellLevel - 1). Level 5 gives -0.5 for 2.4. Two particles are attached to
				// the one effect, and both use MiddleRandom.
				case Common.XQConsts.SpellCardTypes.FreezingArrows:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.IsToggle = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 2;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(8 + 1 * (spell.SpellLevel - 1));
					spell.CooldownTime = 0f; // seconds
					spell.ToggleGroup = "elem1";
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 2f + (0.1f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.1f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = -0.3f + (-0.05f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = -0.05f;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceExplosion", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffects.Add(new GameCardSpellParticle("IceSlowed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// TargetsCount is fixed at 3 with TargetsCountPerLevel 0, so a {0.GPL} marker
				// renders empty. Damage is 5 + 3*(SpellLevel - 1) with Bounce and
				// SpecialEffectValue 4. The projectile type, speed 1.5 and lifetime 2.5 are the
				// same as LightningStrike's.
				case Common.XQConsts.SpellCardTypes.ThunderArrows:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.IsToggle = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 3;
					spell.IgnoreDependency = true;
					spell.ProjectileStats.ProjectileType = "ProjectileSpellLightning";
					spell.ProjectileStats.ProjectileSpeed = 1.5f;
					spell.ProjectileStats.ProjectileLifetime = 2.5f;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(8 + 1 * (spell.SpellLevel - 1));
					spell.CooldownTime = 0f; // seconds
					spell.ToggleGroup = "elem1";
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.TargetsCount = 3;
					effect.TargetsCountPerLevel = 0;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 5f + (3f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 3f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LightningExplosionSmall", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Bounce;
					effect.SpecialEffectValue = 4; // bounce distance
					spell.Effects.Add(effect);
					break;
				}
				// A DamagePerSecond effect lasts LengthTime 4 on enemies within 2, with Value 5 +
				// 2*(SpellLevel - 1), which is 23 at level 10. LengthTimePerLevel is 0, so a
				// {0.TPL} marker renders empty while {0.T} prints "4".
				case Common.XQConsts.SpellCardTypes.CursedArrows:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.ranger;
					// spell card data
					spell.IsToggle = true;
					spell.MaxSpellLevel = 10;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 4;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = Convert.ToInt32(8 + 1 * (spell.SpellLevel - 1));
					spell.CooldownTime = 0f; // seconds
					spell.ToggleGroup = "elem1";
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 4f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamagePerSecond;
					effect.Value = 5f + (2f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("GreenSmallExplosion", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffects.Add(new GameCardSpellParticle("Poisoned", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}

				#endregion

				#region Masteries

				// Mastery passives cap at MaxSpellLevel 5. Each one's single effect adds
				// DamageFactor 0.10 per level, from 0.10 at level 1 to 0.50 at level 5, filtered
				// to the listed weapon categories. MinHeroLevel at level 5 is 3 + 3*4 = 15. No
				// Length, AITarget or AIDistance is set, and cost and cooldown are 0.
				case Common.XQConsts.SpellCardTypes.SwordMaster:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.masteries;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 5;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 1;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = 0.10f + (0.10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.10f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Sword);
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.SwordTH);
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as SwordMaster except TreeRow 2 and the Axe and
				// AxeTH filters.
				case Common.XQConsts.SpellCardTypes.AxeMaster:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.masteries;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 5;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 2;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = 0.10f + (0.10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.10f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Axe);
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.AxeTH);
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as SwordMaster except TreeRow 3 and the Mace and
				// MaceTH filters.
				case Common.XQConsts.SpellCardTypes.MaceMaster:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.masteries;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 5;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 1;
					spell.TreeRow = 3;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = 0.10f + (0.10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.10f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Mace);
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.MaceTH);
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as the other masteries, except TreeCol 2, TreeRow 1
				// and a single Bow filter entry.
				case Common.XQConsts.SpellCardTypes.BowMaster:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.masteries;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 5;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 1;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = 0.10f + (0.10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.10f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Bow);
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as the other masteries, except TreeCol 2, TreeRow 2
				// and the Staff and StaffTH filters.
				case Common.XQConsts.SpellCardTypes.StaffMaster:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.masteries;
					// spell card data
					spell.IsPassive = true;
					spell.MaxSpellLevel = 5;
					spell.MinHeroLevel = Convert.ToInt32(3 + 3 * (spell.SpellLevel - 1));
					spell.TreeCol = 2;
					spell.TreeRow = 2;
					spell.IgnoreDependency = true;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 0f; // seconds
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Passive;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.DamageFactor;
					effect.Value = 0.10f + (0.10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 0.10f;
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.Staff);
					effect.FilterWeaponCategories.Add(Common.XQConsts.EquipSubCategories.StaffTH);
					spell.Effects.Add(effect);
					break;
				}

				#endregion

				#region Enemies

				// In this region MagicCost is 0 for every case except AllyLifeRestoration, no
				// hero-level or tree data is set, and damage still scales with SpellLevel. This
				// spell drops a Ground area of size 8 that lasts 4. It damages each enemy touched
				// for 10 + 2*(SpellLevel - 1), marked Unstoppable with ReApplyAfterTime 1, and
				// sets PlayImpactSfx.
				case Common.XQConsts.SpellCardTypes.EnemyStdDamageAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 8f;
					spell.ProjectileStats.ProjectileLifetime = 4f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1f;
					// PlayImpactSfx is set only on effects in the enemy region of this method, and
					// not on all of them.
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// Unlike the player ChargedHit, this case sets no projectile. Its single OnCast
				// AoE effect deals 40 + 25*(SpellLevel - 1) within 4. Its card data and effect 0
				// are identical to EnemyStdStompAoE's, which adds a stun as effect 1.
				case Common.XQConsts.SpellCardTypes.EnemyStdChargedHit:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("GroundImpact", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "EarthImpact1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 4;
					// effect 0; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 40f + (25f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 25f;
					effect.TargetEffects.Add(new GameCardSpellParticle("EarthImpactSmall", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This uses Summon, not SummonAllyTimed, with SummonEnemyType and count 2, and
				// sets no LengthTime for the summons. EnemyStdSummonSkeletons and
				// EnemyStdSummonArmorFighter repeat this block with count 3.
				case Common.XQConsts.SpellCardTypes.EnemyStdSummonSpiders:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Summon1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.Summon;
					// Enemy summons set SummonEnemyType with the Summon effect type, while
					// FireDemon and IceProtector set SummonAllyType with SummonAllyTimed. The two
					// pairings are not mixed anywhere in this method.
					effect.SummonEnemyType = Common.XQConsts.EnemiesTypes.spider1_giant;
					effect.SummonCreaturesCount = 2;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as EnemyStdSummonSpiders except the skeleton type
				// and a count of 3.
				case Common.XQConsts.SpellCardTypes.EnemyStdSummonSkeletons:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Summon1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.Summon;
					effect.SummonEnemyType = Common.XQConsts.EnemiesTypes.skeleton;
					effect.SummonCreaturesCount = 3;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// Effect 0 on self has type Charge. The Area projectile has size 6, speed 0 and
				// lifetime 4, and effect 1 damages each enemy touched for 10 + 2*(SpellLevel - 1),
				// marked Unstoppable with ReApplyAfterTime 1 and PlayImpactSfx. AIDistance 20 is
				// the largest set in this method.
				case Common.XQConsts.SpellCardTypes.EnemyStdCharge:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaSpinningStorm";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 6f;
					spell.ProjectileStats.ProjectileSpeed = 0f;
					spell.ProjectileStats.ProjectileLifetime = 4f;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 20f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.Charge;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1 ; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1f;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This is EnemyStdChargedHit plus a stun as effect 1, within the same radius 4.
				// The stun lasts 2 + 0.1*(SpellLevel - 1), a base 0.5 shorter than the player
				// Stomp's 2.5.
				case Common.XQConsts.SpellCardTypes.EnemyStdStompAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("GroundImpact", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "EarthImpact1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 4;
					// effect 0; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 40f + (25f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 25f;
					effect.TargetEffects.Add(new GameCardSpellParticle("EarthImpactSmall", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					// effect 1; stun
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 4f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 2f + (0.1f * (spell.SpellLevel - 1));
					effect.LengthTimePerLevel = 0.1f;
					effect.EffectType = GameCardSpell.EffectTypes.Stun;
					effect.TargetEffects.Add(new GameCardSpellParticle("Stun", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses a Cone projectile of size 8 with lifetime 4.5.
				// CasterAnimationTargetLength is 7, against the 1.8 used by most cases in this
				// region. Damage is 10 + 2*(SpellLevel - 1) with ReApplyAfterTime 0.75, the
				// shortest interval set in this method. No caster particle is added.
				case Common.XQConsts.SpellCardTypes.EnemyStdBreathAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 7f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.ProjectileStats.ProjectileType = "ConeDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Cone;
					spell.ProjectileStats.ProjectileSize = 8f;
					spell.ProjectileStats.ProjectileLifetime = 4.5f;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 7f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 0.75f;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses a Ground area of size 6 with lifetime 5. Effect 0 has type None
				// and only wakes targets. Effect 1 applies SpeedFactor -0.6 for 3 on hit, with
				// ReApplyAfterTime 3.2, so a {1.VPL} marker renders empty.
				case Common.XQConsts.SpellCardTypes.EnemyStdSlowAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 6f;
					spell.ProjectileStats.ProjectileLifetime = 5f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Fear01";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 3f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = -0.6f;
					effect.ValuePerLevel = 0f;
					effect.TargetEffects.Add(new GameCardSpellParticle("DebufDark", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 3.2f;
					spell.Effects.Add(effect);
					break;
				}
				// This is the only effect in this method with Area Line, and it reaches Distance
				// 17. It deals 40 + 25*(SpellLevel - 1) at cast and sets no projectile.
				case Common.XQConsts.SpellCardTypes.EnemyStdCleaveAttack:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormCleave", true, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Thunder1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0; direct damage
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Line;
					effect.Distance = 17f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 40f + (25f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 25f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LightningExplosion", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This case is filed under the enemy category like the rest of this region. It
				// heals Ally targets within 8 for 30 + 10*(SpellLevel - 1), with AI target Ally at
				// 8, MagicCost 0 and cooldown 15.
				case Common.XQConsts.SpellCardTypes.AllyHealing:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Buff01";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Heal";
					spell.MagicCost = 0;
					spell.CooldownTime = 15f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Ally;
					spell.AIDistance = 8;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Ally;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 8f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.RestoreHP;
					effect.Value = 30f + (10f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("Healing", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.15f;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses a Ground area of size 5 with lifetime 1. Effect 0 on self has
				// type None, and effect 1 deals 30 + 20*(SpellLevel - 1), marked Unstoppable with
				// ReApplyAfterTime 10. The animation name differs from the "Default" used by most
				// cases in this region.
				case Common.XQConsts.SpellCardTypes.AllyFirePillar:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "WizardBuffSpellB";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("LightMuzzleBig", true, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaFirePillar";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 5f;
					spell.ProjectileStats.ProjectileLifetime = 1f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Thunder1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 7;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 30f + (20f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 20f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 10f;
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same area, timings and effect 0 as AllyFirePillar. Effect 1
				// applies SpeedFactor -0.6 for LengthTime 5 instead of damage.
				case Common.XQConsts.SpellCardTypes.AllyShadowPillar:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "ShamanSpell1";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("ShadowMuzzleBig", true, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaShadowPillar";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 5f;
					spell.ProjectileStats.ProjectileLifetime = 1f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Thunder1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 7;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 5f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = -0.6f;
					effect.ValuePerLevel = 0f;
					effect.TargetEffects.Add(new GameCardSpellParticle("DebufDark", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 10f;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses a Line projectile of size 7, spawned with GroundFollowHero like
				// ChargedHit, with lifetime 3. It deals 10 + 2*(SpellLevel - 1) damage, marked
				// Unstoppable with ReApplyAfterTime 10 and PlayImpactSfx.
				case Common.XQConsts.SpellCardTypes.EnemyStdLineAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 2f;
					spell.CasterEffectsDelayFactor = 0.4f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("LightMuzzleBig", true, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "LineDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Line;
					spell.ProjectileStats.ProjectileSize = 7f;
					spell.ProjectileStats.ProjectileLifetime = 3f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.GroundFollowHero;
					spell.ProjectileStats.ProjectileSpawnOffset = UnityEngine.Vector3.zero;
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Thunder1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 7;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 10f;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses an Area of size 5 with GroundFollowHero, offset y 1.2 and
				// lifetime 4, and CasterAnimationTargetLength 4. Its effects match
				// EnemyStdDamageAoE: a None effect, then 10 + 2*(SpellLevel - 1) damage with
				// ReApplyAfterTime 1.
				case Common.XQConsts.SpellCardTypes.EnemySurroundDamageAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 4f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 5f;
					spell.ProjectileStats.ProjectileLifetime = 4f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.GroundFollowHero;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 1.2f, 0f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 5f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1f;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					break;
				}
				// This is the only spell in this method with three effects. After the None effect
				// come two OnHitTarget effects: damage 10 + 2*(SpellLevel - 1) with
				// ReApplyAfterTime 1, and SpeedFactor -0.4 for 3 with ReApplyAfterTime 3.2.
				// Description markers would name them as indexes 1 and 2.
				case Common.XQConsts.SpellCardTypes.EnemyStdDamageSlowAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaDefault";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 8f;
					spell.ProjectileStats.ProjectileLifetime = 4f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 10f + (2f * (spell.SpellLevel - 1)); // first effect attack
					effect.ValuePerLevel = 2f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectRed", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1f;
					effect.PlayImpactSfx = true;
					spell.Effects.Add(effect);
					// effect 2
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 3f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = -0.4f;
					effect.ValuePerLevel = 0f;
					effect.TargetEffects.Add(new GameCardSpellParticle("DebufDark", true, GameCardSpell.ParticlePositions.TopOfHead));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 3.2f;
					spell.Effects.Add(effect);
					break;
				}
				// This case has the same data as EnemyStdSummonSkeletons except the armor_fighter
				// type.
				case Common.XQConsts.SpellCardTypes.EnemyStdSummonArmorFighter:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Default";
					spell.CasterAnimationTargetLength = 1.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Summon1";
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.Summon;
					effect.SummonEnemyType = Common.XQConsts.EnemiesTypes.armor_fighter;
					effect.SummonCreaturesCount = 3;
					effect.TargetEffectsDelayFactor = 0.5f;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This spell fires a projectile with speed 1, lifetime 3 and the same offset as
				// Fireball. It hits a single target for 25 + 10*(SpellLevel - 1), with no splash
				// effect. Cooldown is 1 and AIDistance is 14.
				case Common.XQConsts.SpellCardTypes.EnemyArcaneBall:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "HandCast2";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "ProjectileSpellEnemyArcaneBall";
					spell.ProjectileStats.ProjectileSpeed = 1f;
					spell.ProjectileStats.ProjectileLifetime = 3f;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0.5f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 1f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 14f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 25f + (10f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("ArcaneExplosion", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// The effect layout and damage 55 + 30*(SpellLevel - 1) are the same as
				// ElectricTornado's. This case has Area size 4.5, ReApplyAfterTime 1.2, MagicCost
				// 0 and cooldown 25.
				case Common.XQConsts.SpellCardTypes.EnemyTornado:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Buff03";
					spell.CasterAnimationTargetLength = 1.2f;
					spell.CasterEffectsDelayFactor = 0.4f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("Default", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaEnemyTornado";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 4.5f;
					spell.ProjectileStats.ProjectileLifetime = 6f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0.7f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Thunder6";
					spell.MagicCost = 0;
					spell.CooldownTime = 25f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 10f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 55f + (30f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 30f;
					effect.TargetEffects.Add(new GameCardSpellParticle("HitEffectWhite", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 1.2f;
					spell.Effects.Add(effect);
					break;
				}
				// This spell uses a Ground area of size 12, the largest among the Area projectiles
				// set in this method, with lifetime 6. On hit it applies SpeedFactor -0.7 for 3,
				// marked Unstoppable with ReApplyAfterTime 3.2.
				case Common.XQConsts.SpellCardTypes.EnemyGoddessSlowAoE:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "AttackRange1";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "AreaIceFloor10";
					spell.ProjectileStats.ProjectileSpecial = Common.XQConsts.ProjectileSpecials.Area;
					spell.ProjectileStats.ProjectileSize = 12f;
					spell.ProjectileStats.ProjectileLifetime = 6f;
					spell.ProjectileStats.ProjectileSpawnPosition = GameCardSpell.ProjectilePositions.Ground;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0.1f, 0f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Ice3";
					spell.MagicCost = 0;
					spell.CooldownTime = 30f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 12f;
					// effect 0; skill animation with special only
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.None;
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 3f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.SpeedFactor;
					effect.Value = -0.7f;
					effect.ValuePerLevel = 0f;
					effect.TargetEffects.Add(new GameCardSpellParticle("DebuffFrost", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					effect.SpecialEffect = Common.XQConsts.SpellSpecialEffects.Unstoppable;
					effect.ReApplyAfterTime = 3.2f;
					spell.Effects.Add(effect);
					break;
				}
				// This spell fires a projectile with speed 1.3 and lifetime 3. Effect 0 hits the
				// struck target for 25 + 10*(SpellLevel - 1), and effect 1 freezes enemies within
				// 2 for 4. Effect 1 is the only effect in this method that sets DontSkipTarget.
				case Common.XQConsts.SpellCardTypes.EnemyGoddessIceBall:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "AttackRange1";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("StormMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.ProjectileStats.ProjectileType = "ProjectileSpellEnemyIceBall";
					spell.ProjectileStats.ProjectileSpeed = 1.3f;
					spell.ProjectileStats.ProjectileLifetime = 3f;
					spell.ProjectileStats.ProjectileSpawnOffset = new UnityEngine.Vector3(0f, 0f, 0.5f);
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = string.Empty;
					spell.MagicCost = 0;
					spell.CooldownTime = 20f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 15f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 25f + (10f * (spell.SpellLevel - 1)); // first effect
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceExplosionNomal", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					// effect 1
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnHitTarget;
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 2f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 4f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.Freeze;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceBlock", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.4f;
					effect.WakeUpTargets = true;
					effect.DontSkipTarget = true;
					spell.Effects.Add(effect);
					break;
				}
				// This case uses ProtectiveShield's two-effect pattern. Effect 0 is an
				// AbsorbDamage of 50 + 10*(SpellLevel - 1) for 5 with ResetTimeIfExists. Effect 1
				// is an OnRemoved burst within 3.5 for 8 + 5*(SpellLevel - 1). AIDistance is 18.
				case Common.XQConsts.SpellCardTypes.EnemyGoddessShield:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "AttackSpecial";
					spell.CasterAnimationTargetLength = 1f;
					spell.CasterEffectsDelayFactor = 0.5f;
					spell.CastCameraShake = "S";
					spell.CasterEffects.Add(new GameCardSpellParticle("FrostMuzzleBig", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Ice4";
					spell.MagicCost = 0;
					spell.CooldownTime = 30f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Enemy;
					spell.AIDistance = 18f;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Self;
					effect.Area = GameCardSpell.SpellAreas.Single;
					effect.Distance = 0f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 5f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.AbsorbDamage;
					effect.Value = 50f + (10f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 10f;
					effect.TargetEffects.Add(new GameCardSpellParticle("FrostShield", true, GameCardSpell.ParticlePositions.Feet));
					effect.TargetEffectsDelayFactor = 0.2f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					// effect 1; explosion after effect 0 end or breached
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnRemoved; // this will be like a trap, explodes after shield removal
					effect.Target = GameCardSpell.SpellTargets.Enemy;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 3.5f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.Immediate;
					effect.EffectType = GameCardSpell.EffectTypes.DirectDamage;
					effect.Value = 8f + (5f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 5f;
					effect.TargetEffects.Add(new GameCardSpellParticle("IceExplosionBig", false, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.WakeUpTargets = true;
					spell.Effects.Add(effect);
					break;
				}
				// This applies IncreaseLifeRegenPct of 200 + 50*(SpellLevel - 1) to Ally targets
				// within 8 for LengthTime 15, with ResetTimeIfExists. Its MagicCost of 10 is the
				// only nonzero MagicCost in the enemy region.
				case Common.XQConsts.SpellCardTypes.AllyLifeRestoration:
				{
					spell.SpellCategory = Common.XQConsts.SpellCategories.enemy;
					// spell card data
					spell.CasterAnimation = "Light";
					spell.CasterAnimationTargetLength = 0.8f;
					spell.CasterEffectsDelayFactor = 0.3f;
					spell.CasterEffects.Add(new GameCardSpellParticle("LifeManaEnchant", false, GameCardSpell.ParticlePositions.Feet));
					spell.SfxImmediate = string.Empty;
					spell.SfxCast = "Restoration";
					spell.MagicCost = 10;
					spell.CooldownTime = 10f; // seconds
					// ai data, optional, you can only include the enemies target type and distance
					spell.AITarget = GameCardSpell.SpellTargets.Ally;
					spell.AIDistance = 8;
					// effect 0
					effect = new GameCardSpellEffect();
					effect.EffectTrigger = GameCardSpell.EffectTriggers.OnCast;
					effect.Target = GameCardSpell.SpellTargets.Ally;
					effect.Area = GameCardSpell.SpellAreas.AoE;
					effect.Distance = 8f;
					effect.DistancePerLevel = 0f;
					effect.Length = GameCardSpell.SpellLengths.OverTime;
					effect.LengthTime = 15f;
					effect.LengthTimePerLevel = 0f;
					effect.EffectType = GameCardSpell.EffectTypes.IncreaseLifeRegenPct;
					effect.Value = 200f + (50f * (spell.SpellLevel - 1));
					effect.ValuePerLevel = 50f;
					effect.TargetEffects.Add(new GameCardSpellParticle("LifeEffect", true, GameCardSpell.ParticlePositions.MiddleRandom));
					effect.TargetEffectsDelayFactor = 0.6f;
					effect.ResetTimeIfExists = true;
					spell.Effects.Add(effect);
					break;
				}

				#endregion
			}
		}

		/// <summary>
		/// Loads Name, Description and NextLevelDescription from the XSpellsRes string resources.
		/// It then replaces the {...} markers in both descriptions with numbers from this spell's
		/// effects. Enemy-region types have no case here, so their three fields keep what they held
		/// before. Their descriptions still pass through PrepareSpellDescription, which turns a
		/// null or empty text into an empty string.
		/// </summary>
		public static void InitSpellNameAndDescription(GameCardSpell spell, string lang)
		{
			// The cases follow the player regions of InitSpell. A type missing here keeps its
			// earlier Name even if InitSpell configures it.
			switch (spell.SpellType)
			{
				#region Wrath

				case Common.XQConsts.SpellCardTypes.ChargedHit:
					// Keys follow the form spell_<Type>_name, _desc and _next. A new spell type
					// needs all three keys in the resources, alongside its case here.
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ChargedHit_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ChargedHit_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ChargedHit_next");
					break;
				case Common.XQConsts.SpellCardTypes.Berserker:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Berserker_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Berserker_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Berserker_next");
					break;
				case Common.XQConsts.SpellCardTypes.Frenzy:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Frenzy_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Frenzy_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Frenzy_next");
					break;
				case Common.XQConsts.SpellCardTypes.Stomp:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Stomp_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Stomp_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Stomp_next");
					break;
				case Common.XQConsts.SpellCardTypes.BladeGuard:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_BladeGuard_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_BladeGuard_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_BladeGuard_next");
					break;
				case Common.XQConsts.SpellCardTypes.BattleCry:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_BattleCry_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_BattleCry_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_BattleCry_next");
					break;

				#endregion

				#region Elemental

				case Common.XQConsts.SpellCardTypes.Fireball:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Fireball_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Fireball_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Fireball_next");
					break;
				case Common.XQConsts.SpellCardTypes.Firestorm:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Firestorm_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Firestorm_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Firestorm_next");
					break;
				case Common.XQConsts.SpellCardTypes.GlowingBoulder:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_GlowingBoulder_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_GlowingBoulder_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_GlowingBoulder_next");
					break;
				case Common.XQConsts.SpellCardTypes.FireDemon:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_FireDemon_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_FireDemon_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_FireDemon_next");
					break;
				case Common.XQConsts.SpellCardTypes.IcyBarrier:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_IcyBarrier_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_IcyBarrier_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_IcyBarrier_next");
					break;
				case Common.XQConsts.SpellCardTypes.Blizzard:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Blizzard_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Blizzard_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Blizzard_next");
					break;
				case Common.XQConsts.SpellCardTypes.FrostNova:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_FrostNova_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_FrostNova_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_FrostNova_next");
					break;
				case Common.XQConsts.SpellCardTypes.LightningStrike:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_LightningStrike_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_LightningStrike_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_LightningStrike_next");
					break;
				case Common.XQConsts.SpellCardTypes.ElectricTornado:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ElectricTornado_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ElectricTornado_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ElectricTornado_next");
					break;

				#endregion

				#region Holy

				case Common.XQConsts.SpellCardTypes.Healing:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Healing_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Healing_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Healing_next");
					break;
				case Common.XQConsts.SpellCardTypes.ProtectiveShield:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ProtectiveShield_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ProtectiveShield_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ProtectiveShield_next");
					break;
				case Common.XQConsts.SpellCardTypes.Restoration:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Restoration_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Restoration_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Restoration_next");
					break;
				case Common.XQConsts.SpellCardTypes.SpeedBlessing:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_SpeedBlessing_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_SpeedBlessing_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_SpeedBlessing_next");
					break;
				case Common.XQConsts.SpellCardTypes.IceProtector:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_IceProtector_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_IceProtector_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_IceProtector_next");
					break;
				case Common.XQConsts.SpellCardTypes.ThornsAura:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ThornsAura_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ThornsAura_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ThornsAura_next");
					break;

				#endregion

				#region Ranger

				case Common.XQConsts.SpellCardTypes.Multishot:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_Multishot_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_Multishot_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_Multishot_next");
					break;
				case Common.XQConsts.SpellCardTypes.ArrowRain:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ArrowRain_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ArrowRain_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ArrowRain_next");
					break;
				case Common.XQConsts.SpellCardTypes.ExplodingArrows:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ExplodingArrows_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ExplodingArrows_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ExplodingArrows_next");
					break;
				case Common.XQConsts.SpellCardTypes.FreezingArrows:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_FreezingArrows_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_FreezingArrows_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_FreezingArrows_next");
					break;
				case Common.XQConsts.SpellCardTypes.ThunderArrows:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_ThunderArrows_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_ThunderArrows_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_ThunderArrows_next");
					break;
				case Common.XQConsts.SpellCardTypes.CursedArrows:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_CursedArrows_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_CursedArrows_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_CursedArrows_next");
					break;

				#endregion

				#region Masteries

				case Common.XQConsts.SpellCardTypes.SwordMaster:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_SwordMaster_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_SwordMaster_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_SwordMaster_next");
					break;
				case Common.XQConsts.SpellCardTypes.AxeMaster:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_AxeMaster_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_AxeMaster_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_AxeMaster_next");
					break;
				case Common.XQConsts.SpellCardTypes.MaceMaster:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_MaceMaster_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_MaceMaster_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_MaceMaster_next");
					break;
				case Common.XQConsts.SpellCardTypes.BowMaster:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_BowMaster_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_BowMaster_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_BowMaster_next");
					break;
				case Common.XQConsts.SpellCardTypes.StaffMaster:
					spell.Name = Engine.Language.XSpellsRes.GetString("spell_StaffMaster_name");
					spell.Description = Engine.Language.XSpellsRes.GetString("spell_StaffMaster_desc");
					spell.NextLevelDescription = Engine.Language.XSpellsRes.GetString("spell_StaffMaster_next");
					break;

				#endregion
			}
			// Marker values are read from spell.Effects, so this has to run after InitSpell on the
			// same spell. The resulting text holds the numbers of the SpellLevel the effects were
			// built for.
			spell.Description = PrepareSpellDescription(spell.Description, spell);
			// NextLevelDescription is filled from the same current-level effects; only the VPL,
			// TPL and GPL codes give per-level steps.
			spell.NextLevelDescription = PrepareSpellDescription(spell.NextLevelDescription, spell);
		}

		/// <summary>
		/// Replaces each {code} in desc with ParseSpellCode's result, left to right. For example,
		/// ChargedHit at SpellLevel 2 with "Deals {1.V} damage" becomes "Deals 70 damage". A null
		/// or empty input returns an empty string. Any exception while parsing is logged and also
		/// yields an empty string, so one unparsable marker drops the whole text.
		/// </summary>
		private static string PrepareSpellDescription(string desc, GameCardSpell spell)
		{
			try
			{
				if (!string.IsNullOrEmpty(desc))
				{
					int start = desc.IndexOf("{");
					while (start >= 0)
					{
						// The "}" is searched from the start of the whole string, not from start,
						// so the first "{" is paired with the first "}". A "}" that comes before
						// the first "{" gives a negative length, Substring throws, and the text
						// ends in the catch.
						int end = desc.IndexOf("}");
						// An unclosed "{" takes the rest of the text as its code. For example,
						// "Hits {0.V" parses "0.V", and nothing follows it in the result.
						if (end < 0) end = desc.Length;
						string code = desc.Substring(start + 1, end - start - 1);
						string val = ParseSpellCode(code, spell);
						// Rebuilds the string without the braces. The test end < desc.Length is
						// false only in the unclosed case, where there is no tail to keep.
						desc = desc.Substring(0, start) + val + (end < desc.Length ? desc.Substring(end + 1) : string.Empty);
						// The search restarts at the beginning because the text has changed
						// length. The loop ends once no "{" remains.
						start = desc.IndexOf("{");
					}
					return desc;
				}
			}
			catch(Exception e)
			{
				// The exception text goes only to the debug log; the caller receives an empty
				// description from the return below.
				Utilities.LogHelper.LogDebug("Error loading spell description: " + e);
			}
			return string.Empty;
		}

		/// <summary>
		/// Turns a code of the form index.kind.format into text. The index picks
		/// spell.Effects[index], and the kind selects the field, matched case-insensitively through
		/// ToUpper. The optional format is a .NET custom numeric format. A code with no dot, such
		/// as "V", reads effect 0 with the default format. Unknown kinds and zero values return an
		/// empty string.
		/// </summary>
		private static string ParseSpellCode(string code, GameCardSpell spell)
		{
			string exp = code;
			int effect = 0;
			string format = string.Empty;
			// IndexOf > 0 requires the dot after the first character. A code that starts with a
			// dot is not split and falls through the switch to an empty result.
			if (code.IndexOf(".") > 0)
			{
				// Only the first three parts are used, so a format containing a dot cannot be
				// written inside the marker. For example, "1.T.0.#" splits into four parts and
				// keeps "0" as its format. The "0.#" defaults below are set in code.
				string[] parts = code.Split(new string[1] { "." }, StringSplitOptions.None);
				// int.Parse throws on a non-numeric index, and spell.Effects[effect] throws when
				// the index is outside the list. Either one makes PrepareSpellDescription return
				// an empty text. This holds even for PL, which reads the effect before choosing
				// the field.
				effect = int.Parse(parts[0]);
				exp = parts[1];
				if (parts.Length > 2) format = parts[2];
			}
			GameCardSpellEffect ef = spell.Effects[effect];
			float val = 0;
			switch (exp.ToUpper())
			{
				case "V": // value
					// Math.Abs prints negative factors, such as Berserker's defense loss or
					// FreezingArrows' slow, as positive numbers, so the sign never reaches the
					// text.
					val = Math.Abs(ef.Value);
					if (format == string.Empty) format = "0";
					break;
				case "VPL": // value per level
					val = Math.Abs(ef.ValuePerLevel);
					if (format == string.Empty) format = "0";
					break;
				case "PL": // projectile life
					// PL reads the card's projectile, not the chosen effect, and a null
					// ProjectileStats gives 0 and so an empty result. For BladeGuard, "{PL}"
					// prints "5" with the "0.#" default.
					val = (spell.ProjectileStats == null ? 0 : spell.ProjectileStats.ProjectileLifetime);
					if (format == string.Empty) format = "0.#";
					break;
				case "T": // action time
					// For Stomp at SpellLevel 1, "{1.T}" gives "2.5" with the default "0.#"
					// format, while "{0.T}" reads the damage effect's LengthTime.
					val = ef.LengthTime;
					if (format == string.Empty) format = "0.#";
					break;
				case "TPL": // action time per level
					val = ef.LengthTimePerLevel;
					if (format == string.Empty) format = "0.#";
					break;
				case "G": // group size 
					// TargetsCount is converted to float for formatting. LightningStrike at level
					// 4 prints "6" for {0.G}.
					val = ef.TargetsCount;
					if (format == string.Empty) format = "0";
					break;
				case "GPL": // group size per level
					val = ef.TargetsCountPerLevel;
					if (format == string.Empty) format = "0";
					break;
			}
			// Covers kinds that match no case; for those, val is still 0, so the result below is
			// empty anyway.
			if (format == string.Empty) format = "0";
			// A zero value prints nothing, so a marker for a zero step, such as Berserker's
			// {0.TPL}, is replaced by an empty string. ToString(format) uses the current culture,
			// which decides the decimal separator in outputs such as "2.5".
			if (val != 0) return val.ToString(format);
			return string.Empty;
		}
		
		/// <summary>
		/// Returns a new list of newly constructed cards, one per player spell type of the
		/// category, in the order written here. The enemy category, or any value without a branch,
		/// gives an empty list. The list is built on every call, so a caller may change it without
		/// affecting later calls.
		/// </summary>
		public static System.Collections.Generic.List<GameCardSpell> GetSpellsByCategory(Common.XQConsts.SpellCategories category)
		{
			System.Collections.Generic.List<GameCardSpell> res = new System.Collections.Generic.List<GameCardSpell>();
			if (category == Common.XQConsts.SpellCategories.wrath)
			{
				// The order here matches the case order in InitSpell's Wrath region. A new spell
				// type has to be added here, in InitSpell and in InitSpellNameAndDescription to
				// appear with data and text.
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ChargedHit));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Berserker));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Frenzy));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Stomp));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.BladeGuard));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.BattleCry));
			}
			else if (category == Common.XQConsts.SpellCategories.elemental)
			{
				// The elemental list follows the nine cases of InitSpell's Elemental region, with
				// the fire spells first, then the frost and lightning spells.
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Fireball));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Firestorm));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.GlowingBoulder));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.FireDemon));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.IcyBarrier));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Blizzard));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.FrostNova));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.LightningStrike));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ElectricTornado));
			}
			else if (category == Common.XQConsts.SpellCategories.holy)
			{
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Healing));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ProtectiveShield));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Restoration));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.SpeedBlessing));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.IceProtector));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ThornsAura));
			}
			else if (category == Common.XQConsts.SpellCategories.ranger)
			{
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.Multishot));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ArrowRain));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ExplodingArrows));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.FreezingArrows));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.ThunderArrows));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.CursedArrows));
			}
			else if (category == Common.XQConsts.SpellCategories.masteries)
			{
				// The mastery list holds five passives, the same five cases as in InitSpell's
				// Masteries region.
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.SwordMaster));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.AxeMaster));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.MaceMaster));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.BowMaster));
				res.Add(new GameCardSpell(Common.XQConsts.SpellCardTypes.StaffMaster));
			}
			return res;
		}

		/// <summary>
		/// Shrinks effect.Value by 15% for each target counted by HitTargetsCount, up to a 95% cap.
		/// The cut is truncated to a whole number but is at least 1, and Value never drops below 1.
		/// For example, Value 45 with 2 hits loses int(45 * 0.30) = 13, leaving 32. With 7 hits the
		/// factor of 1.05 is capped at 0.95, so 45 loses 42, leaving 3.
		/// </summary>
		public static void ApplyBounceEffect(GameCardSpellEffect effect)
		{
			// Only positive values shrink, so an effect whose Value is zero or negative passes
			// through unchanged.
			if (effect.Value > 0)
			{
				int count = effect.HitTargetsCount();
				// With a count of 0 no reduction is made, and Value stays as it was.
				if (count > 0)
				{
					// each additional target reduces the hit value sligthly
					float val = effect.Value;
					// The float product is 0.15 * count, so 6 hits give about 0.9, and 7 or more
					// reach the 0.95 cap.
					float dam = 0.15f * count;
					if (dam >= 0.95f) dam = 0.95f;
					// The cast truncates toward zero: Value 5 with 1 hit gives 0.75, which
					// truncates to 0 and is then raised to 1 on the next line.
					int red = (int)(val * dam);
					if (red <= 0) red = 1;
					val -= red;
					// The floor keeps the result at least 1. For example, Value 2 with 1 hit has
					// its cut of 0 raised to 1, which leaves 1.
					if (val < 1) val = 1;
					// The reduced value is written back to the effect, so a later call on the same
					// effect starts from this lower Value.
					effect.Value = val;
				}
			}
		}
	}
}
