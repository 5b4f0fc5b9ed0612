/*
 * Keeps one timed spell effect running on a character, as a component added to the character's
 * object by Generate. Initialize registers the effect with target.Char, spawns its particles and
 * recomputes the character's stats. Update then counts CurrentEffectTime down each frame, and
 * DamagePerSecond effects also deal damage once per second. Remove unregisters the effect,
 * recomputes the stats again, runs on-remove spell effects only when time ran out, and destroys
 * the particles and the component. With ResetTimeIfExists, a matching effect already running just
 * gets its timer restarted and the new component destroys itself.
 */
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Handlers;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Spells
{
    /// <summary>
    /// A spell effect that lasts over time on a character (stun, freeze, speed, regen, shields, damage per second...).
    /// The effect stays in the character's SpellEffects while it lasts, with its particles, and is removed at the end.
    /// </summary>
    public class SpellEffectController : MonoBehaviour
    {
        /// <summary>
        /// Seconds between two DamagePerSecond hits.
        /// </summary>
        private const float DAMAGE_TICK_TIME = 1f;

        private CharBaseController target;
        private GameCardSpellEffect effect;
        private GameCardSpell spell;
        private List<GameObject> particles;
        private float tickTime;
        private bool isActive;

        public static SpellEffectController Generate(GameObject target)
        {
            return target.AddComponent<SpellEffectController>();
        }

        public void Initialize(CharBaseController target, GameCardSpellEffect effect, GameCardSpell spell)
        {
            this.target = target;
            this.effect = effect;
            this.spell = spell;

            // Same effect already running on the target: restart its time instead
            if (effect.ResetTimeIfExists)
            {
                foreach (SpellEffectController other in target.gameObject.GetComponents<SpellEffectController>())
                {
                    if (other != this && other.isActive && other.IsSameEffect(effect, spell))
                    {
                        // Returning here leaves isActive false, so this component's Update does
                        // nothing until Destroy takes effect.
                        other.effect.CurrentEffectTime = effect.LengthTime;
                        Destroy(this);
                        return;
                    }
                }
            }

            // The countdown lives on the effect object itself, which is the same object registered
            // with the character and later removed from it.
            effect.CurrentEffectTime = effect.LengthTime;
            target.Char.AddSpellEffect(effect);
            particles = effect.TargetEffects != null && effect.TargetEffects.Count > 0
                ? GameUtils.CreateSpellEffects(effect.TargetEffects, target)
                : new List<GameObject>();
            isActive = true;
            // Runs after AddSpellEffect so that stun, speed and regen are recomputed with this
            // effect included.
            RefreshTarget();
        }

        private bool IsSameEffect(GameCardSpellEffect otherEffect, GameCardSpell otherSpell)
        {
            // Effects match when their types are equal and either both have no spell or both
            // spells share a SpellType.
            return effect.EffectType == otherEffect.EffectType
                && (spell == null ? otherSpell == null : otherSpell != null && spell.SpellType == otherSpell.SpellType);
        }

        private void Update()
        {
            if (!isActive)
            {
                return;
            }

            // A target that is gone or dead loses the effect without the on-remove spell effects.
            if (target == null || target.Char == null || target.IsDead)
            {
                Remove(false);
                return;
            }

            if (effect.EffectType == GameCardSpell.EffectTypes.DamagePerSecond)
            {
                tickTime += Time.deltaTime;
                if (tickTime >= DAMAGE_TICK_TIME)
                {
                    // Subtracting keeps the remainder: after 1.02 s, 0.02 s carries over, so the
                    // next hit follows 0.98 s later. At most one hit happens per frame.
                    tickTime -= DAMAGE_TICK_TIME;
                    // There is no attacker, and the cast truncates the value, so 4.7 deals 4.
                    CombatHandler.CharacterAttackedByFixedDamage(null, target, (int)effect.Value);
                    if (target.IsDead)
                    {
                        Remove(false);
                        return;
                    }
                }
            }

            // The timer still runs on a frame that dealt damage, so the last hit and expiry can
            // fall on the same frame.
            effect.CurrentEffectTime -= Time.deltaTime;
            if (effect.CurrentEffectTime <= 0)
            {
                Remove(true);
            }
        }

        private void Remove(bool applyOnRemoveEffects)
        {
            // This is cleared first so that Update stops acting on this component straight away.
            isActive = false;
            if (target != null && target.Char != null)
            {
                target.Char.RemoveSpellEffect(effect);
                // Runs after RemoveSpellEffect so the stats are recomputed without this effect.
                RefreshTarget();
                // Only expiry passes true, so only effects that run their full time trigger the
                // on-remove spell effects.
                if (applyOnRemoveEffects && spell != null && GameScene.Instance != null)
                {
                    GameScene.Instance.ApplyOnRemoveSpellEffects(target, spell, target.transform);
                }
            }

            foreach (GameObject particle in particles)
            {
                if (particle != null)
                {
                    Destroy(particle);
                }
            }

            Destroy(this);
        }

        private void RefreshTarget()
        {
            // Other effect types have no derived values to refresh.
            switch (effect.EffectType)
            {
                case GameCardSpell.EffectTypes.Stun:
                case GameCardSpell.EffectTypes.Freeze:
                    target.CheckStunned();
                    break;
                case GameCardSpell.EffectTypes.SpeedFactor:
                    target.UpdateSpeedFactor();
                    break;
                case GameCardSpell.EffectTypes.IncreaseLifeRegenPct:
                case GameCardSpell.EffectTypes.IncreaseManaRegenPct:
                    target.UpdateRegenValues();
                    break;
            }
        }
    }
}
