/*
 * Holds per-enemy settings for one spell. The GameCardSpell(EnemySpellStats) constructor first
 * builds the normal spell for SpellType at CharLevel, then copies string values only when they are
 * non-empty and numbers only when they are positive. An empty or zero field therefore keeps the
 * spell's own value.
 */
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public class EnemySpellStats
    {
        /// <summary>
        /// SpellType and CharLevel choose which spell is built and at what level; CharLevel becomes
        /// the spell's SpellLevel.
        /// </summary>
        public XQConsts.SpellCardTypes SpellType;
        public int CharLevel;
        public string Animation;
        public float AnimationTargetLength;
        /// <summary>
        /// Read as a 0 to 1 delay fraction: it replaces CasterEffectsDelayFactor, and also the
        /// delay of every effect whose delay is already positive.
        /// </summary>
        public float CastDelay;
        public string CasterEffect;
        public string ProjectileType;
        public float ProjectileSize;
        public float ProjectileLifetime;
        public string TargetEffect;
        public string SfxImmediate;
        public float Cooldown;
        public int CastPct;
        public int CastPctRemovedPerUse;
        public float FactorDamageAsValue;

        public EnemySpellStats(XQConsts.SpellCardTypes spellType, int charLevel, string animation, float animationTargetLength,
            float castDelay, string casterEffect, string projectileType, float projectileSize, float projectileLifetime,
            string targetEffect, string sfxImmediate, float cooldown, int castPctInitial, int castPctRemovedPerUse,
            float factorDamageAsValue)
        {
            this.SpellType = spellType;
            this.CharLevel = charLevel;
            this.Animation = animation;
            this.AnimationTargetLength = animationTargetLength;
            this.CastDelay = castDelay;
            this.CasterEffect = casterEffect;
            this.ProjectileType = projectileType;
            this.ProjectileSize = projectileSize;
            this.ProjectileLifetime = projectileLifetime;
            this.TargetEffect = targetEffect;
            this.SfxImmediate = sfxImmediate;
            this.Cooldown = cooldown;
            // The castPctInitial argument is stored in CastPct, so CastPct holds the starting
            // value right after construction.
            this.CastPct = castPctInitial;
            this.CastPctRemovedPerUse = castPctRemovedPerUse;
            this.FactorDamageAsValue = factorDamageAsValue;
        }
    }
}
