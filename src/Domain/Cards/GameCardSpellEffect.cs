/*
 * Describes one effect of a spell: when it fires, whom and what area it hits, its kind, value,
 * duration and particles. It also tracks at run time which characters it has already hit. Fields
 * marked "JsonIgnore" (per-level increments, summons, hit tracking) are not saved and must be set
 * again after loading. Each hit is stored with Unity's Time.time and compared against
 * ReApplyAfterTime. That comparison decides whether a character still counts as hit or may be hit
 * again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
	public class GameCardSpellEffect
	{
		[JsonProperty("eid")]
		public string EffectId;
		
		[JsonProperty("et")]
		[JsonConverter(typeof(StringEnumConverter))]
		public GameCardSpell.EffectTriggers EffectTrigger;

		[JsonProperty("tt")]
		[JsonConverter(typeof(StringEnumConverter))]
		public GameCardSpell.SpellTargets Target;

		[JsonProperty("aa")]
		[JsonConverter(typeof(StringEnumConverter))]
		public GameCardSpell.SpellAreas Area;

		[JsonProperty("ty")]
		[JsonConverter(typeof(StringEnumConverter))]
		public GameCardSpell.EffectTypes EffectType;

		[JsonProperty("vl")]
		public float Value;

		[XmlIgnore]
		[JsonIgnore]
		public float ValuePerLevel;

		[JsonProperty("dst")]
		public float Distance;

		[XmlIgnore]
		[JsonIgnore]
		public float DistancePerLevel;

		[JsonProperty("tc")]
		public int TargetsCount;

		[XmlIgnore]
		[JsonIgnore]
		public int TargetsCountPerLevel;

		[JsonProperty("lng")]
		[JsonConverter(typeof(StringEnumConverter))]
		public GameCardSpell.SpellLengths Length;

		[JsonProperty("lnt")]
		public float LengthTime;

		[XmlIgnore]
		[JsonIgnore]
		public float LengthTimePerLevel;

		[JsonProperty("tge")]
		public List<GameCardSpellParticle> TargetEffects;
		
		[JsonProperty("twc")]
		public List<XQConsts.EquipSubCategories> FilterWeaponCategories;
		
		[JsonProperty("tcs")]
		public string TargetCameraShake;

		[JsonProperty("ted")]
		public float TargetEffectsDelayFactor;
		
		//When set to true and the target was already hit, its current path is invalidated
		[JsonProperty("wt")]
		public bool WakeUpTargets;
		
		[JsonProperty("rt")]
		public bool ResetTimeIfExists;
		
		[JsonProperty("spfx")]
		[JsonConverter(typeof(StringEnumConverter))]
		public XQConsts.SpellSpecialEffects SpecialEffect;

		[JsonProperty("spvv")]
		public float SpecialEffectValue;

        [JsonProperty("imfx")]
        public bool PlayImpactSfx;
		
		[XmlIgnore]
		[JsonIgnore]
		public Dictionary<string, HitTargetInfo> HitTargets;
		
		[XmlIgnore]
		[JsonIgnore]
		public float CurrentEffectTime;
		
		[XmlIgnore]
		[JsonIgnore]
		public float ReApplyAfterTime;

		[XmlIgnore]
		[JsonIgnore]
		public float CurrentDurationValue;
		
		[XmlIgnore]
		[JsonIgnore]
		public XQConsts.EnemiesTypes SummonEnemyType;

		[XmlIgnore]
		[JsonIgnore]
		public XQConsts.AllyTypes SummonAllyType;

		[XmlIgnore]
		[JsonIgnore]
		public int SummonCreaturesCount;

		[XmlIgnore]
		[JsonIgnore]
		public bool DontSkipTarget;

		public GameCardSpellEffect ()
		{
			// Each instance gets a new GUID, so two effects with identical data are not equal
			// unless an id is loaded from JSON.
			this.EffectId = System.Guid.NewGuid ().ToString ();
			this.TargetEffects = new List<GameCardSpellParticle> ();
			this.FilterWeaponCategories = new List<XQConsts.EquipSubCategories> ();
			this.HitTargets = new Dictionary<string, HitTargetInfo> ();
		}

		public override bool Equals(object obj) {

			return obj != null && obj is GameCardSpellEffect && EffectId == ((GameCardSpellEffect)obj).EffectId;
		}

		/// <summary>
		/// Creates only the collections that are null and keeps any existing contents, so it can be
		/// called repeatedly.
		/// </summary>
		public void Init ()
		{
			if (this.TargetEffects == null) {
				this.TargetEffects = new List<GameCardSpellParticle>();
			}

			if (this.FilterWeaponCategories == null) {
				this.FilterWeaponCategories = new List<XQConsts.EquipSubCategories>();
			}
			
			if (this.HitTargets == null) {
				this.HitTargets = new Dictionary<string, HitTargetInfo>();
			}
		}

		public bool ContainsHitTargetId(String charId)
		{
			// Example: ReApplyAfterTime 2 and a hit at 10.0 gives true at 11.5 and false at 12.0.
			// With ReApplyAfterTime at 0 or below, a recorded target counts as hit for good.
			return this.HitTargets != null 
					&& this.HitTargets.ContainsKey(charId)
					&& (this.ReApplyAfterTime <= 0 || (Time.time - this.HitTargets[charId].HitTime) < this.ReApplyAfterTime);
		}

		/// <summary>
		/// Counts every recorded target, including ones whose re-apply time has passed.
		/// </summary>
		public int HitTargetsCount()
		{
			if (this.HitTargets != null) {
				return this.HitTargets.Count;
			} else {
				return 0;
			}
		}

		public void AddHitTarget(String charId)
		{
			if (this.HitTargets == null) {
				this.HitTargets = new Dictionary<string, HitTargetInfo>();
			}

			// The indexer overwrites an existing entry, so hitting the same character again
			// restarts its timer instead of throwing on a duplicate key.
			this.HitTargets [charId] = new HitTargetInfo () { 

				HitTime = Time.time
			};
		}
		
		public bool IsHitTargetExpired(String charId)
		{
			// Not the exact opposite of ContainsHitTargetId: with ReApplyAfterTime 0 a recorded
			// target is expired at once. An id that was never recorded returns false.
			return this.HitTargets != null 
				&& this.HitTargets.ContainsKey(charId)
				&& (Time.time - this.HitTargets[charId].HitTime) >= this.ReApplyAfterTime;
		}
	}
}
