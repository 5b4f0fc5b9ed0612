/*
 * Builds a spell card and its effects for heroes and enemies. The constructors set type and level,
 * then InitStatsAndEffect makes empty effect, particle and projectile containers.
 * GameCardSpellHelper fills those containers and then sets the localized text. Only type, level,
 * the two cooldown values and the button binding are written to JSON, so everything else is
 * rebuilt by Init. An enemy spell is built as the normal spell at the enemy's level, then
 * overwritten with the non-empty or positive values of its EnemySpellStats. IsCastable and
 * HasMagicToCast compare cooldown and magic cost against a LevelCharacter's current MP.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine.Events;

using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public class GameCardSpell : GameCard
    {
		public enum ParticlePositions
		{
			Feet,
			MiddleRandom,
			TopOfHead,
			Weapon
		}
		
		public enum ProjectilePositions
		{
			Default,
			Ground,
			GroundFollowHero
		}
		
		public enum EffectTriggers
		{ 
			OnCast, 
			OnHitTarget, 
			OnRemoved,
			OnEnemyKilled
		}; //When does the effect triggers. OnCast (immediate) or OnHit (requires hit target)

        public enum EffectTypes
        {
			None,
            DirectDamage,
            Stun,
            Freeze,
            SpeedFactor,
            RestoreHP,
            DefenseFactor,
            DamageFactor,
            IncreaseLifeRegenPct,
            IncreaseManaRegenPct,
			MultiArrows,
			AddFireDamage,
	        AddPoisonDamage,
	        AddLightningDamage,
	        AddIceDamage,
			AbsorbDamage,
			DamagePerSecond,
			Summon,
			Charge,
			SummonAllyTimed, // same as summon ally but for a shorted duration time (Effect.LengthTime)
			ReturnMeleeDamage
        }

        public enum SpellTargets
        {
			Self,
			Ally,
			Enemy,
			Passive
        }

        public enum SpellAreas
        {
			Single, //Only one target
			AoE, //Hits all close enemies
			Melee, //Short distance to hit 
			Line //languishes towards a direction
		}

		public enum SpellLengths
		{
			Immediate, //Runs as an instant effect
			OverTime //Runs as a timed effect
		}

        [JsonProperty("st")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.SpellCardTypes SpellType;

        [JsonProperty("sl")]
        public int SpellLevel;

        [JsonProperty("scl")]
        public float CurrentCooldown; //-1 if not cast, 0 after cast, on begin increse to cooldown once it's < than DisplayCooldownTime

        [JsonProperty("sctt")]
        public float DisplayCooldownTime; //used on UI, since we dont wanna show the full cooldown time

        [JsonProperty("bb")]
        public int ButtonBinding;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsToggleActive;

        [XmlIgnore]
        [JsonIgnore]
        public XQConsts.SpellCategories SpellCategory;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsPassive;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsToggle;

        [XmlIgnore]
        [JsonIgnore]
        public Int32 MaxSpellLevel;

        [XmlIgnore]
        [JsonIgnore]
        public int TreeRow;

        [XmlIgnore]
        [JsonIgnore]
        public int TreeCol;

        [XmlIgnore]
        [JsonIgnore]
        public bool IgnoreDependency;

        //animation when casting. this can be overriden if Spell.Length == Over time and an animation is set
        [XmlIgnore]
        [JsonIgnore]
        public string CasterAnimation;

        [XmlIgnore]
        [JsonIgnore]
        public float CasterAnimationTargetLength;

        [XmlIgnore]
        [JsonIgnore] 
        public float CasterExtraLockTime; //some spells like charge has a post animation action since the action can be delayed/extended if it doesnt collides on first trial
        //but the post animation locking state uses the original animation cast to compute the when the locking ends, that's why we need to compute how much extra time that will take	
        //int order to not cast again before charging is completed

        [XmlIgnore]
        [JsonIgnore]
        public float CasterEffectsDelayFactor; //0 to 1 effect triggers after delay (pctg of CasterAnimationTime)

        [XmlIgnore]
        [JsonIgnore] 
        public string CastCameraShake;

        [XmlIgnore]
        [JsonIgnore]
        public List<GameCardSpellParticle> CasterEffects;

        [XmlIgnore]
        [JsonIgnore]
        public ProjectileStats ProjectileStats;
		
		//Computed values
        [XmlIgnore]
        [JsonIgnore]
		public int MagicCost;

        [XmlIgnore]
        [JsonIgnore]
		public float CooldownTime;

        [XmlIgnore]
        [JsonIgnore]
		public string ToggleGroup;

        [XmlIgnore]
        [JsonIgnore]
        public string SfxImmediate;

        [XmlIgnore]
        [JsonIgnore]
        public string SfxCast;

        [XmlIgnore]
        [JsonIgnore]
		public int MinHeroLevel;

        [XmlIgnore]
        [JsonIgnore]
		public List<GameCardSpellEffect> Effects;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsEquipped;
		
		//AI
        [XmlIgnore]
        [JsonIgnore]
		public float AILastCastTime;
		[XmlIgnore]
		[JsonIgnore]
		public float CasterAnimationLength;
		[XmlIgnore]
		[JsonIgnore]
		public EnemySpellStats EnemySpellStats; //attached only to enemies
		[XmlIgnore]
		[JsonIgnore]
		public SpellTargets AITarget;
		[XmlIgnore]
		[JsonIgnore]
		public float AIDistance;

		/// <summary>
		/// Leaves Effects, CasterEffects and ProjectileStats null, so MainEffect, MainHitEffect and
		/// WakeUpTargets throw until Init is called.
		/// </summary>
		public GameCardSpell ()
        {

        }

        /// <summary>
        /// A spell built from a type alone starts at level 1.
        /// </summary>
        public GameCardSpell(XQConsts.SpellCardTypes spellType)
        {
            this.SpellType = spellType;
            SpellLevel = 1;
            Init();
        }

        public GameCardSpell(XQConsts.SpellCardTypes spellType, Int32 spellLevel)
        {
            this.SpellType = spellType;
            SpellLevel = spellLevel;
            Init();
        }

        public GameCardSpell(XQConsts.SpellCardTypes spellType, String assignedCardId)
        {
            this.SpellType = spellType;
            this.AssignedCardId = assignedCardId;
            this.SpellLevel = 1;
            Init();
        }

        /// <summary>
        /// The chained constructor runs InitSpell first, so the lists and ProjectileStats exist
        /// before the overrides below are applied.
        /// </summary>
        public GameCardSpell(EnemySpellStats stats) : this (stats.SpellType, (int) stats.CharLevel)
        {
            EnemySpellStats = stats;

            if (!String.IsNullOrEmpty(stats.Animation))
            {
                this.CasterAnimation = stats.Animation;
            }

            if (stats.AnimationTargetLength > 0)
            {
                this.CasterAnimationTargetLength = stats.AnimationTargetLength;
            }

            if (stats.CastDelay > 0f)
            {
                // Example: CastDelay 0.4 sets the caster delay to 0.4, and an effect whose delay
                // was 0.2 also becomes 0.4. An effect whose delay was 0 stays immediate.
                this.CasterEffectsDelayFactor = stats.CastDelay;

				foreach (GameCardSpellEffect effect in Effects) {
					if (effect.TargetEffectsDelayFactor > 0f) {
						effect.TargetEffectsDelayFactor = stats.CastDelay;
					}
				}
            }

            if (!String.IsNullOrEmpty(stats.SfxImmediate))
            {
                this.SfxImmediate = stats.SfxImmediate;
            }

            if (stats.Cooldown > 0)
            {
                // A positive enemy cooldown replaces the CooldownTime InitSpell set; MagicCost is
                // never overridden here.
                this.CooldownTime = (float) stats.Cooldown;
            }

            if (!String.IsNullOrEmpty(stats.CasterEffect))
            {
                // Requires InitSpell to have added at least one caster particle, since index 0 is
                // written directly.
                this.CasterEffects[0].EffectName = stats.CasterEffect;
            }

            if (!String.IsNullOrEmpty(stats.ProjectileType))
            {
                this.ProjectileStats.ProjectileType = stats.ProjectileType;
            }

            if (stats.ProjectileSize > 0)
            {
                this.ProjectileStats.ProjectileSize = stats.ProjectileSize;
            }

            if (stats.ProjectileLifetime > 0)
            {
                this.ProjectileStats.ProjectileLifetime = stats.ProjectileLifetime;
            }

            if (!String.IsNullOrEmpty(stats.TargetEffect))
            {
                // Only the first target particle of the last effect is renamed, so Effects and
                // that effect's TargetEffects must both be non-empty.
                this.Effects[this.Effects.Count - 1].TargetEffects[0].EffectName = stats.TargetEffect;
            }
        }

        public float GetDefenseFactor()
        {
            if (this.Effects == null)
            {
                return 0f;
            }
            else
            {
                // Adds up Value over every DefenseFactor effect: two effects of 0.1 and 0.15 give
                // 0.25, and none gives 0.
                return this.Effects.Where(x => x.EffectType == EffectTypes.DefenseFactor).Sum(x => x.Value);
            }
        }

        public float GetDamageFactor()
        {
            if (this.Effects == null)
            {
                return 0f;
            }
            else
            {
                // Same summing as GetDefenseFactor, but over DamageFactor effects.
                return this.Effects.Where(x => x.EffectType == EffectTypes.DamageFactor).Sum(x => x.Value);
            }
        }

        public void Init()
        {
            //default
            InitStatsAndEffect();
        }

        public void InitForNewGame()
        {
        }

        public override string GetImageFileNameNoPath()
        {
			// Example: category Fire with type Fireball gives "Fire_Fireball".
			return SpellCategory.ToString() + "_" + SpellType.ToString();
        }

        protected void InitStatsAndEffect()
        {
			MaxSpellLevel = 10;
			// The containers are recreated on every call, so re-running Init drops earlier effects
			// along with their hit-target records.
			Effects = new List<GameCardSpellEffect> ();
			CasterEffects = new List<GameCardSpellParticle> ();
			ProjectileStats = new ProjectileStats ();

			// Reset to 0 before the helper runs, so a spell type the helper does not handle ends
			// up free and without a level requirement.
			MinHeroLevel = 0;
			GoldCost = 0;
			MagicCost = 0;

			GameCardSpellHelper.InitSpell (this);
			// Runs after InitSpell so the text can be built from the stats just set, in the
			// current culture.
			GameCardSpellHelper.InitSpellNameAndDescription(this, XQContext.CurrentCulture);
        }

        [XmlIgnore]
        [JsonIgnore]
		public GameCardSpellEffect MainEffect
        {
            get
            {
				// Throws if Effects is empty; the first effect counts as the main one.
				return Effects [0];
            }
        }

        [XmlIgnore]
        [JsonIgnore]
        public GameCardSpellEffect MainHitEffect
        {
            get
            {
				// Returns null when no effect is triggered on hit.
				return Effects.Where(x => x.EffectTrigger == GameCardSpell.EffectTriggers.OnHitTarget).FirstOrDefault();
            }
        }

		[XmlIgnore]
		[JsonIgnore]
		public bool WakeUpTargets {
			get {
				// True as soon as any single effect has WakeUpTargets set.
				return Effects.Where (x => x.WakeUpTargets == true).Count () > 0;
			}
		}
		
		public bool IsCastable(LevelCharacter caster)
		{
			// Needs the cooldown at 0 or below (the -1 not-cast state counts) and enough MP: cost
			// 20 with 19 MP gives false.
			return this.CurrentCooldown <= 0 && caster.MPCurrent >= this.MagicCost;
		}

		public bool HasMagicToCast(LevelCharacter caster)
		{
			// Ignores cooldown; a spell that costs 0 passes even with 0 MP.
			return this.MagicCost == 0 || caster.MPCurrent >= this.MagicCost;
		}

        public override bool Equals(object o)
        {
            // Compares only SpellType, so the same spell at levels 1 and 5 counts as equal.
            return o != null && o is GameCardSpell && ((GameCardSpell)o).SpellType == this.SpellType;
        }

        /// <summary>
        /// Builds a new instance so effects' hit-target records and runtime values are not shared
        /// between casts. Only type and level, or the enemy stats, carry over; cooldown, button
        /// binding and equipped state start at their defaults.
        /// </summary>
        public GameCardSpell CloneForCasting() {
            if (this.EnemySpellStats != null) {
                return new GameCardSpell(this.EnemySpellStats);
            }
            return new GameCardSpell(this.SpellType, this.SpellLevel);
        }

    }
}
