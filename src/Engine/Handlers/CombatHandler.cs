/*
 * Resolves hits between characters: it works out damage for weapon attacks, spells and fixed
 * amounts, removes it from the target's controller, and plays the feedback (floating text,
 * particles, sounds, camera shake, stun, knockback). CharacterAttacked runs a chain of random
 * rolls (repeat projectile, miss, dodge, crit, block), then absorption, damage reduction and melee
 * damage return, before health is removed. A positive splash amount skips that chain. Both attack
 * paths return a CombatHandlerResult and share CreateHitEffect for visuals and enemy hit
 * reactions, and both credit the attacker with leeched life and mana taken from the final damage.
 */
using System;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Game.Effects;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Engine.Handlers
{
    /// <summary>
    /// Holds no state; all the work is in static methods, so the empty constructor is never needed
    /// to use them.
    /// </summary>
    public class CombatHandler
    {
        public CombatHandler()
        {
        }

        /// <summary>
        /// Applies the amount as given, with no miss, absorption or reduction step; zero or
        /// negative damage does nothing at all.
        /// </summary>
        public static void CharacterAttackedByFixedDamage(CharBaseController attackerController, CharBaseController targetController, int damage)
        {
            if (damage > 0)
            {
                //Remove points from character
                targetController.RemoveHealthPoints(damage, attackerController, true);

                //Create effect
                GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Damage, targetController, damage);
            }
        }

        /// <summary>
        /// The caster controller may be null, and then leech and the stat-based override are
        /// skipped; the target controller must be present. Base damage is effect.Value converted to
        /// int. Example: with a caster average damage of 40 and FactorDamageAsValue 1.5, damage
        /// becomes 60 instead. There is no miss, dodge, crit, block or reduction roll, so only
        /// IsDamaged is ever set in the result.
        /// </summary>
        public static CombatHandlerResult CharacterAttackedBySpell(CharBaseController casterController, CharBaseController targetController, GameCardSpell spell, GameCardSpellEffect effect)
        {
            CombatHandlerResult result = new CombatHandlerResult();

            LevelCharacter charCaster = casterController != null ? casterController.Char : null;
            LevelCharacter charTarget = targetController.Char;

            int damage = Convert.ToInt32(effect.Value);

            if (charCaster != null && spell != null && spell.EnemySpellStats != null && spell.EnemySpellStats.FactorDamageAsValue > 0)
            {
                int avgDamage = charCaster.GetCurrentAvgDamage(true);
                damage = Convert.ToInt32(avgDamage * spell.EnemySpellStats.FactorDamageAsValue);
            }

            if (damage > 0)
            {
                // AbsorbeDamage may lower damage through the ref parameter; the second check tells
                // a partial absorb apart from a full one.
                charTarget.AbsorbeDamage(ref damage);

                if (damage > 0)
                {
                    result.IsDamaged = true;
                    targetController.RemoveHealthPoints(damage, casterController, true);

                    //damage effect
                    CreateHitEffect(result, 0, charCaster, charTarget, casterController, targetController, false, true);
                    GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Damage, targetController, damage);

                    if (charCaster != null)
                    {
                        //Life Leech
                        float lifeLeechFactor = charCaster.GetLifeLeechFactor();
                        if (lifeLeechFactor > 0)
                        {
                            // The cast truncates: 45 damage at a 0.1 factor gives 4.5, so the
                            // caster heals 4.
                            charCaster.IncreaseCurrentHealthPoints((int)(damage * lifeLeechFactor));
                        }

                        //Mana Leech
                        float manaLeechFactor = charCaster.GetManaLeechFactor();
                        if (manaLeechFactor > 0)
                        {
                            charCaster.IncreaseCurrentMagicPoints((int)(damage * manaLeechFactor));
                        }
                    }

                    // Status is read after health was removed, so a killing spell plays no hurt
                    // sound.
                    if (charTarget.Status != XQConsts.CharStatuses.Dead)
                    {
                        targetController.sounds.PlayHurtSfx();
                    }

                    if (effect.PlayImpactSfx)
                    { 
                        targetController.sounds.PlayImpactSfx(false, charTarget.Status == XQConsts.CharStatuses.Dead);
                    }
                }
                else
                {
                    //Absorbed !
                    GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Absorbed, targetController, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// A positive splashDamage marks a splash hit that uses that amount directly and skips the
        /// rolls, melee return, camera shake and stun. Rolls that end the attack return early with
        /// only their flag set, and nothing more is applied.
        /// </summary>
        public static CombatHandlerResult CharacterAttacked(GameScene gameScene, CharBaseController attackerController, CharBaseController targetController, bool isRanged, ProjectileController projectile, bool hasExplosion, int splashDamage)
        {
            CombatHandlerResult result = new CombatHandlerResult();

            LevelCharacter charAttacker = attackerController.Char;
            LevelCharacter charTarget = targetController.Char;

            int damage = 0;
            bool isSplash = splashDamage > 0;

            if (!isSplash)
            {
                //only one attack per projectile
                if (targetController.AttackedByProjectileAttackId != null && projectile != null && targetController.AttackedByProjectileAttackId == projectile.ProjectileAttackId)
                {
                    result.IsMultiArrowIgnored = true;
                    return result;
                }

                //check miss
                result.IsMissed = XQGameContext.RndPct(charAttacker.GetMissPct());
                if (result.IsMissed)
                {
                    GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Miss, attackerController, 0);
                    return result;
                }

                //check dodge
                result.IsDodged = XQGameContext.RndPct(charTarget.GetDodgePct());
                if (result.IsDodged)
                {
                    GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Dodge, targetController, 0);
                    return result;
                }

                //calc base damage
                int[] charDamages = charAttacker.GetCurrentDamage(false);
                int minDamage = charDamages[0];
                int maxDamage = charDamages[1];
                // The +1 makes maxDamage reachable under Random.Next's exclusive upper bound:
                // damages [5, 8] roll 5 to 8.
                damage = XQGameContext.Rnd.Next(minDamage, (maxDamage + 1));

                //projectile damage factor
                if (projectile != null && projectile.DamageFactor != 1f)
                {
                    // Truncation can reach zero, so the floor of 1 keeps a weakened projectile
                    // from dealing nothing: 3 × 0.25 = 0.75 becomes 0, then 1. The floor applies
                    // only when a factor other than 1 was used.
                    damage = (int)(damage * projectile.DamageFactor);
                    if (damage < 1)
                    {
                        damage = 1;
                    }
                }

                //check critical hit
                result.IsCrit = XQGameContext.RndPct(charAttacker.GetCriticalPct());
                if (result.IsCrit)
                {
                    // Convert.ToInt32 rounds to the nearest even integer on a tie: 7 × 1.5 = 10.5
                    // becomes 10.
                    damage = Convert.ToInt32(damage * 1.5f);
                }

                // Captured after the crit but before block, elemental damage, absorption and
                // reduction, so it reflects the attacker's roll and none of this target's
                // defenses.
                result.DamageForSplash = damage;

                //check blocking
                result.IsBlocked = XQGameContext.RndPct(charTarget.GetBlockPct());
                if (result.IsBlocked)
                {
                    // The removed part is rounded, not truncated: 15 loses 4 (4.5 rounds to even)
                    // and ends at 11.
                    damage -= Convert.ToInt32(damage * 0.3f);   //30% less damage !
                }

                //Apply elemental damages
                bool hasFire;
                bool hasIce;
                bool hasPoison;
                bool hasLightning;
                // Elemental damage is added after the block, so blocking never reduces it. The
                // element flags are not used here.
                int elementalDamage = charAttacker.GetElementalDamage(out hasFire, out hasIce, out hasPoison, out hasLightning);
                if (elementalDamage > 0)
                {
                    damage += elementalDamage;
                }
            }
            else
            {
                damage = splashDamage;
            }

            if (damage > 0)
            {
                //Check Absorbtion
                charTarget.AbsorbeDamage(ref damage);

                // When absorption swallows everything, the result is marked absorbed and the
                // attack stops before reduction, leech and effects.
                if (damage <= 0)
                {
                    //Absorbed !
                    result.IsAbsorbed = true;
                    GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Absorbed, targetController, 0);
                    return result;
                }
            }

            //Damage reduction
            float damageReduction = 0;
            // Reduction is capped at 90%: 50 damage at 0.95 is treated as 0.9, so 45 is removed
            // and 5 is dealt. Truncating the removed part rounds the remainder up: 11 at 0.5
            // removes 5 and leaves 6.
            if (damage > 0)
            {
                //Get the Damage Reduction %
                damageReduction = charTarget.GetCurrentDamageReduction();
                if (damageReduction > 0)
                {
                    if (damageReduction > 0.9f)
                    {
                        damageReduction = 0.9f; //max -90% damage reduction
                    }
                    damage -= (int)(damage * damageReduction);
                }

                //Apply Cap
                if (damage < 0)
                {
                    damage = 0;
                }
            }

            //Apply melee damage return
            if (damage > 0 && !isSplash && !isRanged)
            {
                // Only direct melee hits return damage, using the amount left after absorption and
                // reduction.
                GameScene.Instance.ReturnMeleeDamage(targetController, attackerController, damage);                
            }

            int finalDamage = damage;

            if (finalDamage > 0)
            {
                result.IsDamaged = true;

                targetController.RemoveHealthPoints(finalDamage, attackerController, false);

                // Recorded only on a damaging hit, which is what the repeat-projectile check at
                // the top compares against.
                if (projectile != null && !string.IsNullOrEmpty(projectile.ProjectileAttackId))
                {
                    targetController.AttackedByProjectileAttackId = projectile.ProjectileAttackId;
                }

                if (!isSplash)
                {
                    //camera shake
                    if (charTarget.Status != XQConsts.CharStatuses.Dead)
                    {
                        if (result.IsCrit)
                        {
                            gameScene.camera.Shake();
                        }
                        else
                        {
                            gameScene.camera.ShakeMinor();
                        }
                    }
                    else
                    {
                        if (charTarget.CharType != XQConsts.CharTypes.Hero)
                        {
                            gameScene.camera.Shake();
                        }
                    }
                }

                //damage & Impact effect
                CreateHitEffect(result, damageReduction, charAttacker, charTarget, attackerController, targetController, isRanged, false);
                GameUIHelper.CreateTextEffect(result.IsCrit ? GameUIHelper.HudEffectTextTypes.CriticalDamage : GameUIHelper.HudEffectTextTypes.Damage, targetController, finalDamage);

                //Life Leech
                float lifeLeechFactor = charAttacker.GetLifeLeechFactor();
                if (lifeLeechFactor > 0)
                {
                    charAttacker.IncreaseCurrentHealthPoints((int)(finalDamage * lifeLeechFactor));
                }

                //Mana Leech
                float manaLeechFactor = charAttacker.GetManaLeechFactor();
                if (manaLeechFactor > 0)
                {
                    charAttacker.IncreaseCurrentMagicPoints((int)(finalDamage * manaLeechFactor));
                }

                //Attack Stun
                if (charTarget.Status != XQConsts.CharStatuses.Dead)
                {
                    targetController.sounds.PlayHurtSfx();

                    //No stun for splash damage
                    if (!isSplash)
                    {
                        float stunDuration = 0;
                        int stunPct = charAttacker.GetAttackStunPct(out stunDuration);
                        if (stunPct > 0)
                        {
                            // Next(100) yields 0 to 99, so a stunPct of 25 stuns on 25 of 100
                            // values and 100 or more always stuns.
                            bool isStunned = XQGameContext.Rnd.Next(100) < stunPct;
                            if (isStunned)
                            {
                                gameScene.StunTarget(targetController, stunDuration);
                            }
                        }                        
                    }
                }

                // Skipped when an explosion accompanies the hit.
                if (!hasExplosion)
                {
                    targetController.sounds.PlayImpactSfx(isRanged, charTarget.Status == XQConsts.CharStatuses.Dead);
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses coloured particles or pooled blood depending on the blood setting, then makes
        /// enemy targets react with a hurt animation and knockback. Everything runs inside a try
        /// block, so any exception is only logged and the damage applied earlier stays in place.
        /// </summary>
        private static void CreateHitEffect(CombatHandlerResult result, float damageReduction, LevelCharacter attacker, LevelCharacter target, CharBaseController attackerController, CharBaseController targetController, bool isRanged, bool isSpell)
        {
            try
            {
                // The first element found wins, checked in the order fire, poison, ice, lightning;
                // without an attacker or element the standard hit is used.
                if (XQContext.Settings.IsBloodDisabled)
                {
                    //colored hit (no blood)
                    string effectName = "HitEffectStd1";

                    if (attacker != null)
                    {
                        //check element color
                        if (attacker.Weapon.HasFireDamage())
                        {
                            effectName = "HitEffectRed";
                        }
                        else
                        if (attacker.Weapon.HasPoisonDamage())
                        {
                            effectName = "HitEffectGreen";
                        }
                        else
                        if (attacker.Weapon.HasIceDamage())
                        {
                            effectName = "HitEffectBlue";
                        }
                        else
                        if (attacker.Weapon.HasLightningDamage())
                        {
                            effectName = "HitEffectWhite";
                        }
                    }

                    // The particle is parented to the target, so the position and rotation set
                    // below are local to it.
                    GameObject particlePrefab = Resources.Load("Particles/Hit/" + effectName) as GameObject;
                    GameObject particle = GameObject.Instantiate(particlePrefab);
                    particle.transform.parent = targetController.transform;

                    //Resize effect
                    float size = 1.0f;
                    // Crit enlarges by 10%, otherwise block shrinks by 20%, otherwise reduction
                    // above 40% shrinks by 10%; a dead target overrides all of these with a fixed
                    // 1.2.
                    if (result.IsCrit)
                    {
                        size *= 1.1f;
                    }
                    else if (result.IsBlocked)
                    {
                        size *= 0.8f;
                    }
                    else if (damageReduction > 0.4f)
                    {
                        size *= 0.9f;
                    }

                    if (target.Status == XQConsts.CharStatuses.Dead)
                    {
                        size = 1.2f;
                    }

                    particle.transform.localScale = new Vector3(size, size, size);

                    // Next(-3, 3) gives -0.3 to 0.2 and Z gives 0 to 0.3. Y defaults to 50% or 60%
                    // of collider height. HitYRange is scaled by ten for the integer roll: [0.4,
                    // 0.8] rolls 4 to 7, so 40% to 70% of the height.
                    float rndX = XQGameContext.Rnd.Next(-3, 3) / 10.0f;
                    float rndZ = XQGameContext.Rnd.Next(0, 4) / 10.0f;
                    float rndY = targetController.ColliderHeight * (XQGameContext.Rnd.Next(5, 7) / 10.0f);
                    if (targetController.HitYRange != null)
                    {
                        rndY = targetController.ColliderHeight * (XQGameContext.Rnd.Next((int)(targetController.HitYRange[0] * 10), (int)(targetController.HitYRange[1] * 10)) / 10.0f);
                    }

                    particle.transform.localPosition = new Vector3(rndX, rndY, rndZ);

                    float randRotX = XQGameContext.Rnd.Next(-30, 30);
                    float randRotY = XQGameContext.Rnd.Next(0, 360);
                    particle.transform.localRotation = Quaternion.Euler(randRotX, randRotY, 0);
                }
                else
                {
                    // Only enemies get this extra small pooled hit particle, which is placed in
                    // world space rather than parented.
                    if (target.CharType == XQConsts.CharTypes.Enemy)
                    {
                        GameObject particle = GameScene.Instance.Pool.GetBloodEffect("Particles/Hit/", "HitEffectBlood1");

                        //Resize effect
                        float size = 0.1f;
                        particle.transform.localScale = new Vector3(size, size, size);

                        float rndX = XQGameContext.Rnd.Next(-3, 3) / 10.0f;
                        float rndZ = XQGameContext.Rnd.Next(0, 4) / 10.0f;
                        float rndY = targetController.ColliderHeight * (XQGameContext.Rnd.Next(5, 7) / 10.0f);
                        if (targetController.HitYRange != null)
                        {
                            rndY = targetController.ColliderHeight * (XQGameContext.Rnd.Next((int)(targetController.HitYRange[0] * 10), (int)(targetController.HitYRange[1] * 10)) / 10.0f);
                        }

                        particle.transform.position = targetController.transform.position + new Vector3(rndX, rndY, rndZ);

                        float randRotX = XQGameContext.Rnd.Next(-30, 30);
                        float randRotY = XQGameContext.Rnd.Next(0, 360);
                        particle.transform.rotation = targetController.transform.rotation * Quaternion.Euler(randRotX, randRotY, 0);
                    }

                    // Every target gets a blood effect, and it switches to an explosion when the
                    // target is dead.
                    string effectName = "BloodEffect1";

                    if (target.Status == XQConsts.CharStatuses.Dead)
                    {
                        effectName = "BloodExplosion1";
                    }

                    //Blood Effect
                    GameObject particle2 = GameScene.Instance.Pool.GetBloodEffect("Particles/Hit/", effectName);
                    particle2.GetComponent<BloodEffectBase>().Initialize(targetController);

                    //Resize effect
                    float size2 = targetController.BloodScale;
                    if (result.IsCrit)
                    {
                        size2 *= 1.1f;
                    }
                    else if (result.IsBlocked)
                    {
                        size2 *= 0.7f;
                    }
                    else if (damageReduction > 0.4f)
                    {
                        size2 *= 0.9f;
                    }

                    particle2.transform.localScale = new Vector3(size2, size2, size2);

                    float rndX2 = 0;
                    float rndZ2 = 0;
                    float rndY2 = targetController.ColliderHeight * (XQGameContext.Rnd.Next(5, 7) / 10.0f);
                    if (targetController.HitYRange != null)
                    {
                        rndY2 = targetController.ColliderHeight * (XQGameContext.Rnd.Next((int)(targetController.HitYRange[0] * 10), (int)(targetController.HitYRange[1] * 10)) / 10.0f);
                    }

                    particle2.transform.position = targetController.transform.position + new Vector3(rndX2, rndY2, rndZ2);

                    float randRotX2 = XQGameContext.Rnd.Next(-10, 10);
                    float randRotY2 = XQGameContext.Rnd.Next(0, 360);
                    particle2.transform.rotation = targetController.transform.rotation * Quaternion.Euler(randRotX2, randRotY2, 0);

                    // A collider radius of 0.4 gives 1.0; 1.0 would give 2.5 but is capped at 1.7.
                    float radius = Math.Min(1.7f, targetController.ColliderRadius * 2.5f);
                    Vector3 ptDst = Vector3.zero;

                    // On death the splat lands 1.5 units beyond the target along the line from the
                    // attacker. Otherwise it lands radius units along the blood effect's rolled
                    // forward axis, turned into an offset from the effect.
                    if (target.Status == XQConsts.CharStatuses.Dead)
                    {
                        //Splats : position away from the attacker
                        ptDst = targetController.transform.position - attackerController.transform.position;
                        ptDst.Normalize();
                        ptDst *= 1.5f;
                    }
                    else
                    {
                        //Blood Splats
                        ptDst = new Vector3(0, 0, radius);
                        ptDst = particle2.transform.TransformPoint(ptDst);
                        ptDst -= particle2.transform.position;
                    }

                    // The splat sits just above the target's base height, whatever direction was
                    // chosen.
                    ptDst.y = 0.02f;

                    //Resize Blood Splat
                    float sizeSplat = targetController.BloodSplatScale;
                    // Splats under a living target are half the configured scale.
                    if (target.Status != XQConsts.CharStatuses.Dead)
                    {
                        sizeSplat *= 0.5f;
                    }

                    //Blood Splat
                    effectName = "BloodSplat" + XQGameContext.Rnd.Next(1, 7);
                    GameObject splat = GameScene.Instance.Pool.GetBloodSplat("Particles/Hit/", effectName);
                    splat.GetComponent<BloodSplatEffect>().Initialize(targetController.BloodSplatColor);

                    splat.transform.position = targetController.transform.position + ptDst;

                    splat.transform.localRotation = Quaternion.identity;
                    splat.transform.Rotate(0f, UnityEngine.Random.Range(0f, 360f), 0f);

                    splat.transform.localScale = new Vector3(sizeSplat, sizeSplat, sizeSplat);
                }

                if (targetController is EnemyController)
                {
                    EnemyController enemyController = (EnemyController)targetController;

                    if (target.Status != XQConsts.CharStatuses.Dead)
                    {
                        // Enemies casting a spell and static towers get no hurt reaction or
                        // knockback.
                        if (enemyController.aiStatus != EnemyController.AIStatuses.Spell && !enemyController.IsStaticTower)
                        {
                            bool playHurt = false;
                            // The hurt chance drops with CancelledAttacksCount: 0 always plays, 1
                            // plays 75% of the time, 2 plays 50% and more plays 25%.
                            if (enemyController.CancelledAttacksCount == 0)
                            {
                                playHurt = true;
                            }
                            else
                            if (enemyController.CancelledAttacksCount == 1)
                            {
                                playHurt = XQGameContext.RndPct(75);
                            }
                            else
                            if (enemyController.CancelledAttacksCount == 2)
                            {
                                playHurt = XQGameContext.RndPct(50);
                            }
                            else
                            if (enemyController.CancelledAttacksCount > 2)
                            {
                                playHurt = XQGameContext.RndPct(25);
                            }

                            // Force is 0.3, or 0.6 when the hurt animation cancelled the attack;
                            // ranged hits subtract 0.4 and spells 0.2. A ranged hit without hurt
                            // gives -0.1, so there is no knockback, while a spell without hurt
                            // gives 0.1.
                            float forceFactor = 0.3f;
                            if (playHurt)
                            {
                                enemyController.animatorSetInteger("HitOption", 0);
                                enemyController.animatorSetTrigger("HitTrigger");
                                enemyController.CancelCurrentAttack();

                                forceFactor = 0.6f;
                            }

                            //Force
                            if (isRanged)
                            {
                                forceFactor -= 0.4f;
                            }
                            else if (isSpell)
                            {
                                forceFactor -= 0.2f;
                            }

                            // Only hero attackers knock enemies back, and static enemies never
                            // move.
                            if (attacker != null && attacker.CharType == XQConsts.CharTypes.Hero && forceFactor > 0 && !enemyController.IsStaticEnemy)
                            {
                                //knock back !
                                Vector3 forceKnockback = attackerController.transform.position - enemyController.transform.position;
                                forceKnockback.y = 0;
                                forceKnockback.Normalize();
                                forceKnockback *= (-forceFactor);
                                enemyController.AddForcePositional(forceKnockback, 0.25f);
                            }
                        }
                    }
                    else
                    {
                        if (!enemyController.IsStaticEnemy)
                        {
                            // +Force ! knockback on death
                            float forceFactor = XQGameContext.Rnd.Next(25, 35) / 10.0f;

                            Vector3 forceKnockback = attackerController.transform.position - enemyController.transform.position;
                            forceKnockback.y = 0;
                            forceKnockback.Normalize();
                            forceKnockback *= (-forceFactor);
                            enemyController.AddForcePositional(forceKnockback, 0.75f);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error creating hit effects: " + ex);
            }
        }
    }
}
