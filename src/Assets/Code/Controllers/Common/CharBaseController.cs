/*
 * Shared base for hero, enemy and ally controllers: it wraps a LevelCharacter (Char) and drives
 * animation, melee, ranged and spell attacks, projectiles, damage and regeneration. Each attack
 * sets animator parameters so the clip plays in a target length, stamps a fresh attackId, and
 * starts delayed coroutines that apply the hit or spawn projectiles, plus a pausable lock
 * coroutine supplied by the subclass. The delayed coroutines re-check that attackId, so a newer
 * attack drops a pending hit from an older one. Initialize, InitCharacterStats and per-frame
 * RunBaseUpdate must be called by subclasses once Char is set; subclasses also supply collider
 * size, layer masks, targeting, spawn position and locking.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Handlers;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Controllers.Player.Common;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Effects;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Abstract base every character controller derives from; all animator changes go through the
/// wrapper methods below so every collected Animator stays in sync.
/// </summary>
public abstract class CharBaseController : CoroutineBehavior
{
	[HideInInspector]
	public LevelCharacter Char;
	protected BlinkerEffect blinker;
	[HideInInspector]
	public ScoreFlashFollow3D scoreFlashFollow;
	public CharAnimations animations;
	public CharSounds sounds;
	/// <summary>
	/// Index of the current attack animation; CheckSequentialAttacks resets it to 0 when no new
	/// attack follows within a second.
	/// </summary>
	protected int attackOption;
	/// <summary>
	/// Identifier of the latest melee or ranged attack; delayed hit and projectile coroutines
	/// compare against it and do nothing if a newer attack has replaced it.
	/// </summary>
	protected string attackId;
	protected bool isInitialized;
	public string AttackedByProjectileAttackId;
	[HideInInspector]
	public List<Animator> animators;
	[HideInInspector]
	public Animator mainAnimator;
	[HideInInspector]
	public GameObject Visual;
	[HideInInspector]
	public bool IsStunned;
	/// <summary>
	/// Fractional regeneration carried between frames, so small per-frame amounts add up to whole
	/// points.
	/// </summary>
	protected float hpRegenBuffer;
	protected float mpRegenBuffer;
	protected float hpRegenPerSecond;
	protected float mpRegenPerSecond;
	/// <summary>
	/// Set on any damage taken; only written here.
	/// </summary>
	protected bool hasLostHP;
	[HideInInspector]
	public bool canAction = true;

	public abstract float ColliderRadius { get; }

	public abstract float ColliderHeight { get; }

	public bool IsDead
	{
		get
		{
			return Char != null && Char.Status == XQConsts.CharStatuses.Dead;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return Char != null && Char.IsPlaying;
		}
	}

	public bool IsCharHero
	{
		get
		{
			return Char != null && Char.CharType == XQConsts.CharTypes.Hero;
		}
	}

	public bool IsCharEnemy
	{
		get
		{
			return Char != null && Char.CharType == XQConsts.CharTypes.Enemy;
		}
	}

	public bool IsCharAlly
	{
		get
		{
			return Char != null && Char.CharType == XQConsts.CharTypes.Ally;
		}
	}

	protected virtual float BlobScale
	{
		get
		{
			return 0f;
		}
	}

	public abstract int MaxAttackOptions { get; }

	/// <summary>
	/// Runs once per controller, guarded by isInitialized: gathers animators, tunes skinned meshes,
	/// adds the blinker and score-flash components, and creates the sound helper.
	/// </summary>
	protected virtual void Initialize()
	{
		if (!isInitialized)
		{
			InitAnimators();
			InitMeshes();
			this.blinker = base.gameObject.AddComponent<BlinkerEffect>();
			this.scoreFlashFollow = base.gameObject.AddComponent<ScoreFlashFollow3D>();
			// Score flash floats 0.1 above the collider top, capped at 4; height 2 gives 2.1,
			// height 5 gives 4.
			float flashHeight = this.ColliderHeight;
			flashHeight += 0.1f;
			if (flashHeight > 4.0)
			{
				flashHeight = 4f;
			}
			this.scoreFlashFollow.worldPositionOffset = new Vector3(0f, flashHeight, 0f);
			// Uses the first Renderer under Visual when Visual is set, otherwise the first one
			// under this object.
			this.scoreFlashFollow.targetRenderer = ((!(this.Visual != null)) ? base.gameObject.GetComponentInChildren<Renderer>() : this.Visual.GetComponentInChildren<Renderer>());
			this.sounds = new CharSounds(this);
			this.isInitialized = true;
		}
	}

	/// <summary>
	/// Sets every skinned mesh under the character to skip off-screen bounds updates and motion
	/// vectors and to use automatic skin quality.
	/// </summary>
	private void InitMeshes()
	{
		SkinnedMeshRenderer[] skinnedMeshRenderers = base.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < skinnedMeshRenderers.Length; i++)
		{
			skinnedMeshRenderers[i].updateWhenOffscreen = false;
			skinnedMeshRenderers[i].quality = SkinQuality.Auto;
			skinnedMeshRenderers[i].skinnedMotionVectors = false;
		}
	}

	/// <summary>
	/// Subclasses call this from their own Update; the base Update is empty, so skipping it stops
	/// regeneration.
	/// </summary>
	protected void RunBaseUpdate()
	{
		this.UpdateCharacterRegen();
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	protected virtual void LateUpdate()
	{
	}

	/// <summary>
	/// Adds a blob shadow at the given local position unless a BlobShadowProjector child already
	/// exists; an existing "Blob" child is reused rather than loaded again.
	/// </summary>
	protected void InitCharacterBlob(float x, float y, float z, float sizeFactor)
	{
		GameObject blobShadowProjector = base.gameObject.FindByName("BlobShadowProjector");
		if (!(blobShadowProjector == null))
		{
			return;
		}
		GameObject blob = base.gameObject.FindByName("Blob");
		if (blob == null)
		{
			GameObject blobPrefab = Resources.Load<GameObject>("GameScene/Characters/Blob");
			blob = UnityEngine.Object.Instantiate<GameObject>(blobPrefab, base.gameObject.transform);
			blob.name = "Blob";
		}
		if (blob != null)
		{
			blob.layer = base.gameObject.layer;
			float blobBaseRadius = 0.8f;
			Vector3 localScale = blob.transform.localScale;
			// A nonzero BlobScale override wins; otherwise the scale follows collider radius over
			// a base radius of 0.8, capped at 2. Radius 1.2 gives 1.5, radius 2 gives 2.5, capped
			// to 2; sizeFactor then multiplies the result.
			float blobScale = this.BlobScale;
			if (blobScale == 0.0)
			{
				blobScale = this.ColliderRadius / blobBaseRadius;
				if (blobScale > 2.0)
				{
					blobScale = 2f;
				}
			}
			localScale *= blobScale;
			localScale *= sizeFactor;
			blob.transform.localScale = localScale;
			blob.transform.localPosition = new Vector3(x, y, z);
		}
	}

	/// <summary>
	/// Falls back to 1 when the character's value is zero or negative.
	/// </summary>
	public float BloodScale
	{
		get
		{
			return (!(this.Char.BloodScale > 0f)) ? 1f : this.Char.BloodScale;
		}
	}

	public float BloodSplatScale
	{
		get
		{
			return this.BloodScale;
		}
	}

	public Color BloodColor
	{
		get
		{
			// A color with zero alpha counts as unset and falls back to the default red.
			return (!(this.Char.BloodColor.a > 0f)) ? XQConsts.BloodColors.RedDefault : this.Char.BloodColor;
		}
	}

	public Color BloodSplatColor
	{
		get
		{
			// Scales all four channels, alpha included, to 22%.
			return this.BloodColor * 0.22f;
		}
	}

	public float[] HitYRange
	{
		get
		{
			return this.Char.HitYRange;
		}
	}

	public float HitCenterOffset
	{
		get
		{
			// Zero or negative offsets fall back to 0.4.
			return (!(this.Char.HitCenterOffset > 0f)) ? 0.4f : this.Char.HitCenterOffset;
		}
	}

	public abstract LayerMask AttackTargetMask { get; }

	public abstract LayerMask AttackMeleeIgnoreMask { get; }

	public abstract LayerMask SpellEnemyTargetMask { get; }

	public abstract LayerMask SpellEnemyIgnoreTargetMask { get; }

	public abstract LayerMask SpellAllyTargetMask { get; }

	public abstract LayerMask SpellAllyIgnoreTargetMask { get; }

	protected abstract GameObject GetAutoTarget(bool isRangedAttack, bool isSpell);

	protected abstract WeaponTrail WeaponTrail { get; }

	/// <summary>
	/// Plays the cast animation, aims at an auto target or a point ahead, schedules the projectile
	/// and caster effects after a delay, charges magic and starts the cooldown, then locks the
	/// character. Null spells are ignored.
	/// </summary>
	public virtual void CastSpell(GameCardSpell spell, int castOption)
	{
		if (spell == null)
		{
			return;
		}
		this.canAction = false;
		// The animation is sped up to fit the target length: a 2 s clip with a 1 s target gives
		// CastSpeed 2. A zero target length counts as 1, and a missing clip length is logged and
		// treated as 1.
		float castTargetLength = (spell.CasterAnimationTargetLength != 0f) ? spell.CasterAnimationTargetLength : 1f;
		float castAnimationLength = spell.CasterAnimationLength;
		if (castAnimationLength <= 0f)
		{
			LogHelper.LogDebug("CAST ANIMATION LENGTH IS EMPTY! SPELL: " + spell.SpellType);
			castAnimationLength = 1f;
		}
		float castSpeed = castAnimationLength / castTargetLength;
		// From here on castAnimationLength is the time actually on screen, used for delays and
		// locking.
		castAnimationLength = castTargetLength;
		this.animatorSetFloat("CastSpeed", castSpeed);
		// The animator's CastOption starts at zero, so castOption 1 maps to 0.
		this.animatorSetInteger("CastOption", castOption - 1);
		this.animatorSetTrigger("CastTrigger");
		GameObject autoTarget = this.GetAutoTarget(false, true);
		Vector3 targetPosition;
		if (autoTarget != null)
		{
			this.SetCurrentTarget(autoTarget);
			this.LookAt(autoTarget.transform);
			targetPosition = AIUtils.GetObjectCenterPosition(autoTarget);
		}
		else
		{
			// Without a target, spells aim 20 units ahead (8 for area projectiles), 1 unit above
			// the caster's feet.
			float targetDistance = 20f;
			if (spell.ProjectileStats != null && spell.ProjectileStats.IsArea)
			{
				targetDistance = 8f;
			}
			targetPosition = base.transform.position + base.transform.forward * targetDistance;
			targetPosition.y = base.transform.position.y + 1f;
		}
		float effectDelay = castAnimationLength * spell.CasterEffectsDelayFactor;
		// The projectile and scene cast effects get a clone; caster effects and cooldown use the
		// original spell.
		GameCardSpell sp = spell.CloneForCasting();
		this.CreateSpellProjectile(sp, Vector3.zero, autoTarget, targetPosition, effectDelay, castAnimationLength, false);
		base.StartCoroutine(this.CreateSpellCasterEffects(spell, effectDelay));
		GameScene.Instance.ApplyCastSpellEffects(this, autoTarget, sp, castAnimationLength, effectDelay);
		this.Char.RemoveMagicPoints(spell.MagicCost);
		// Cooldown is scaled by the character's factor; DisplayCooldownTime keeps the full value
		// while CurrentCooldown counts down from it.
		spell.DisplayCooldownTime = spell.CooldownTime * this.Char.GetSpellCooldownFactor();
		spell.CurrentCooldown = spell.DisplayCooldownTime;
		float lockTime = castAnimationLength + spell.CasterExtraLockTime;
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, false, null));
	}

	/// <summary>
	/// Spawns only when the spell defines a projectile type; a zero effectDelay falls back to half
	/// the animation length. No attack id is passed, so attackId changes never cancel spell
	/// projectiles.
	/// </summary>
	public void CreateSpellProjectile(GameCardSpell spell, Vector3 sourcePosition, GameObject target, Vector3 targetPosition, float effectDelay, float animationLength, bool isBounce = false)
	{
		if (spell.ProjectileStats != null && !string.IsNullOrEmpty(spell.ProjectileStats.ProjectileType))
		{
			float delay = effectDelay;
			if (delay == 0f)
			{
				delay = animationLength * 0.5f;
			}
			base.StartCoroutine(this.CreateProjectile(sourcePosition, target, targetPosition, delay, spell.ProjectileStats, spell, null, isBounce));
		}
	}

	/// <summary>
	/// The immediate sound plays at once; after the delay, caster particles, camera shake ("L"
	/// large, "S" small, anything else none) and cast sound play only if the character is still
	/// playing and not stunned.
	/// </summary>
	protected IEnumerator CreateSpellCasterEffects(GameCardSpell spell, float delay)
	{
		if (!string.IsNullOrEmpty(spell.SfxImmediate))
		{
			this.sounds.PlaySpellSfx(spell.SfxImmediate, this.Char.IsFemale);
		}
		yield return new WaitForSeconds(delay);
		if (this.IsPlaying && !this.IsStunned)
		{
			this.CreateSpellEffects(spell.CasterEffects);
			if (!string.IsNullOrEmpty(spell.CastCameraShake))
			{
				if (spell.CastCameraShake == "L")
				{
					GameScene.Instance.camera.ShakeSpellLarge();
				}
				else if (spell.CastCameraShake == "S")
				{
					GameScene.Instance.camera.ShakeSpellSmall();
				}
			}
			if (!string.IsNullOrEmpty(spell.SfxCast))
			{
				this.sounds.PlaySpellSfx(spell.SfxCast, this.Char.IsFemale);
			}
		}
		yield break;
	}

	public void CreateSpellEffects(List<GameCardSpellParticle> effects)
	{
		GameUtils.CreateSpellEffects(effects, this);
	}

	/// <summary>
	/// Melee reach is collider radius plus weapon reach, or plus 1 without a weapon;
	/// GetRangedAttackDistance works the same with ranged reach.
	/// </summary>
	public float GetMeleeAttackDistance()
	{
		float distance = this.ColliderRadius;
		distance += ((this.Char.Weapon != null) ? this.Char.Weapon.GetMeleeAttackDistance() : 1f);
		return distance;
	}

	public float GetRangedAttackDistance()
	{
		float distance = this.ColliderRadius;
		distance += ((this.Char.Weapon != null) ? this.Char.Weapon.GetRangedAttackDistance() : 1f);
		return distance;
	}

	public void AttackMelee()
	{
		this.AttackMelee(false);
	}

	/// <summary>
	/// isRangedWeapon is true only when AttackRanged falls back to melee; it suppresses the melee
	/// swing sound.
	/// </summary>
	public void AttackMelee(bool isRangedWeapon)
	{
		GameObject autoTarget = this.GetAutoTarget(false, false);
		if (autoTarget != null)
		{
			this.SetCurrentTarget(autoTarget);
			this.LookAt(autoTarget.transform);
		}
		this.attackId = Guid.NewGuid().ToString();
		this.canAction = false;
		// Attack speed factor shortens the target length: base 1.2 s, target 0.8 s, factor 1.6
		// gives target 0.5 s and AttackSpeed 2.4. A zero factor leaves the target as is.
		float targetLength = this.animations.GetTargetLength(this.attackOption, false);
		float animationLength = this.animations.GetBaseLength(this.attackOption, false);
		float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
		if (attackSpeedFactor != 0f)
		{
			targetLength /= attackSpeedFactor;
		}
		float attackSpeed = animationLength / targetLength;
		this.animatorSetFloat("AttackSpeed", attackSpeed);
		animationLength = targetLength;
		this.animatorSetInteger("AttackOption", this.attackOption);
		this.animatorSetTrigger("AttackTrigger");
		if (!isRangedWeapon)
		{
			this.sounds.PlayAttackSfx(this.attackOption, false);
		}
		if (this.WeaponTrail != null)
		{
			base.StartCoroutine(this.ShowTrailMelee(animationLength, this.attackOption));
		}
		// Lock lasts 90% of the played length, so the next action can start just before the clip
		// ends; with 0.5 s that is 0.45 s.
		float lockTime = animationLength * 0.9f;
		base.StartCoroutine(this.CalculateMeleeAttack(animationLength, autoTarget, this.attackId));
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, true, this.attackId));
	}

	/// <summary>
	/// Turns only around the vertical axis by flattening the height difference.
	/// </summary>
	protected virtual void LookAt(Transform target)
	{
		Vector3 fromTarget = base.transform.position - target.position;
		fromTarget.y = 0f;
		base.transform.rotation = Quaternion.LookRotation(-fromTarget);
	}

	/// <summary>
	/// Resolves the hit at 40% of the played length (0.2 s for a 0.5 s attack), only if the
	/// attacker is not stunned or dead and the attack is still the latest one.
	/// </summary>
	protected IEnumerator CalculateMeleeAttack(float animationLength, GameObject autoTarget, string lockAttackId)
	{
		yield return new WaitForSeconds(animationLength * 0.4f);
		if (!this.IsStunned && !this.IsDead && (lockAttackId == null || this.attackId == lockAttackId))
		{
			float attackPointsMultiplier = 0f;
			// The weapon returns the swing angle and a splash multiplier through the out
			// parameter; 0 means no splash.
			float meleeAttackAngle = this.Char.Weapon.GetMeleeAttackAngle(out attackPointsMultiplier);
			List<GameObject> objectsInSight = AIUtils.GetObjectsInSight(base.transform, 
				XQConsts.CharParams.SightOffset, 
				meleeAttackAngle, 
				this.GetMeleeAttackDistance(), 
				this.AttackTargetMask, 
				XQConsts.CharParams.TargetOffset, 
				this.AttackMeleeIgnoreMask, 
				true, 
				false);

			// Hit priority: the auto target if it is in the cone, else the first character found,
			// else the first object with a BreakableObject parent.
			if (objectsInSight.Count > 0)
			{
				GameObject hitObject = null;
				foreach (GameObject sightObj in objectsInSight)
				{
					if (sightObj == autoTarget)
					{
						hitObject = sightObj;
						break;
					}
				}

				if (hitObject == null)
				{
					foreach (GameObject sightObj in objectsInSight)
					{
						CharBaseController charController = sightObj.GetComponent<CharBaseController>();
						if (charController != null)
						{
							hitObject = sightObj;
							break;
						}
					}
				}

				if (hitObject == null)
				{
					foreach (GameObject sightObj in objectsInSight)
					{
						BreakableObject breakable = sightObj.GetComponentInParent<BreakableObject>();
						if (breakable != null)
						{
							hitObject = sightObj;
							break;
						}
					}
				}

				if (hitObject != null)
				{
					CharBaseController hitChar = hitObject.GetComponent<CharBaseController>();
					if (hitChar != null)
					{
						CombatHandlerResult combatHandlerResult = GameScene.Instance.HandleMeleeAttack(this, hitChar, 0);
						// Splash hits every other character in the cone with the primary's splash
						// damage times the multiplier, for example 40 × 0.5 = 20; a rounded result
						// of 0 skips splash.
						if (combatHandlerResult != null && attackPointsMultiplier > 0f && combatHandlerResult.IsDamaged && combatHandlerResult.DamageForSplash > 0)
						{
							int splashDamage = Convert.ToInt32(combatHandlerResult.DamageForSplash * attackPointsMultiplier);
							if (splashDamage > 0)
							{
								foreach (GameObject sightObj in objectsInSight)
								{
									if (sightObj != hitObject)
									{
										CharBaseController splashChar = sightObj.GetComponent<CharBaseController>();
										if (splashChar != null)
										{
											GameScene.Instance.HandleMeleeAttack(this, splashChar, splashDamage);
										}
									}
								}
							}
						}
					}
					else
					{
						BreakableObject breakable = hitObject.GetComponentInParent<BreakableObject>();
						if (breakable != null)
						{
							GameScene.Instance.HandleBreakableAttacked(this, breakable);
						}
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Aims at the auto target or 20 units ahead at chest height, plays the ranged clip, and
	/// schedules the projectile at half the played length.
	/// </summary>
	public void AttackRanged()
	{
		GameObject autoTarget = this.GetAutoTarget(true, false);
		Vector3 targetPosition;
		if (autoTarget != null)
		{
			// A breakable target closer than melee reach, judged by AIUtils.LastDistance, is
			// struck in melee instead.
			if (autoTarget.layer == XQContext.Layers.Breakable && AIUtils.LastDistance < this.GetMeleeAttackDistance())
			{
				this.AttackMelee(true);
				return;
			}
			this.SetCurrentTarget(autoTarget);
			this.LookAt(autoTarget.transform);
			targetPosition = AIUtils.GetObjectCenterPosition(autoTarget);
		}
		else
		{
			targetPosition = base.transform.position + base.transform.forward * 20f;
			targetPosition.y = base.transform.position.y + 1f;
		}
		this.attackId = Guid.NewGuid().ToString();
		this.canAction = false;
		float targetLength = this.animations.GetTargetLength(this.attackOption, true);
		float animationLength = this.animations.GetBaseLength(this.attackOption, true);
		float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
		if (attackSpeedFactor != 0f)
		{
			targetLength /= attackSpeedFactor;
		}
		float attackSpeed = animationLength / targetLength;
		this.animatorSetFloat("AttackSpeed", attackSpeed);
		animationLength = targetLength;
		this.animatorSetInteger("AttackOption", this.attackOption);
		this.animatorSetTrigger("AttackRangeTrigger");
		float lockTime = animationLength * 0.9f;
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, true, this.attackId));
		base.StartCoroutine(this.CreateProjectile(autoTarget, targetPosition, animationLength * 0.5f, this.attackId));
	}

	/// <summary>
	/// Weapon shot: uses the weapon's projectile stats, no spell, and the attack id so a newer
	/// attack cancels it.
	/// </summary>
	private IEnumerator CreateProjectile(GameObject target, Vector3 targetPosition, float delay, string lockAttackId)
	{
		return this.CreateProjectile(Vector3.zero, target, targetPosition, delay, this.Char.Weapon.RangedStats.ProjectileStats, null, lockAttackId, false);
	}

	/// <summary>
	/// After the delay, spawns one or more projectiles if the attacker is not stunned or dead and,
	/// when lockAttackId is given, the attack is still current.
	/// </summary>
	private IEnumerator CreateProjectile(Vector3 sourcePosition, GameObject target, Vector3 targetPosition, float delay, ProjectileStats projectileStats, GameCardSpell spell, string lockAttackId, bool isBounce = false)
	{
		yield return new WaitForSeconds(delay);
		if (!this.IsStunned && !this.IsDead && (lockAttackId == null || this.attackId == lockAttackId))
		{
			if (spell == null)
			{
				this.sounds.PlayAttackSfx(this.attackOption, true);
			}
			float attackPointsMultiplier = 1f;
			int projectileCount = 1;
			GameCardSpell rangerAbility = null;
			// Non-spell arrows consume ranger abilities and multishot, which may change projectile
			// count and damage multiplier; the count never drops below 1.
			if (spell == null && projectileStats.IsArrow)
			{
				rangerAbility = this.Char.GetAndUseRangerAbilities();
				projectileCount = this.Char.GetAndUseMultiShotArrows(ref attackPointsMultiplier);
				if (projectileCount < 1)
				{
					projectileCount = 1;
				}
				this.Char.UpdateProjectileType(rangerAbility);
			}
			// Casting an enemy-targeted area spell first detonates any area projectiles parented
			// under this character.
			if (projectileStats.IsArea && spell.MainEffect.Target == GameCardSpell.SpellTargets.Enemy)
			{
				AreaProjectileController[] areaProjectiles = base.gameObject.GetComponentsInChildren<AreaProjectileController>();
				if (areaProjectiles != null && areaProjectiles.Length > 0)
				{
					foreach (AreaProjectileController areaProjectileController in areaProjectiles)
					{
						areaProjectileController.Explode(true);
					}
				}
			}
			GameObject projectileContainerPrefab = LevelPrefabs.GetProjectileContainerPrefab(projectileStats);
			Vector3 spawnPosition = sourcePosition;
			// Vector3.zero means no source was given, so the subclass picks the spawn point.
			if (spawnPosition == Vector3.zero)
			{
				spawnPosition = this.GetProjectileSpawnPosition(projectileStats, targetPosition);
			}
			if (spell != null && spell.MainEffect != null && spell.MainEffect.SpecialEffect == XQConsts.SpellSpecialEffects.Unstoppable)
			{
				// Unstoppable spells fly level at spawn height.
				targetPosition.y = spawnPosition.y;
			}
			Vector3 eulerAngles = new Vector3(0f, 0f, 0f);
			// Every projectile from this call shares one magic id.
			string magicId = Guid.NewGuid().ToString();
			for (int i = 0; i < projectileCount; i++)
			{
				ProjectileController projectile = UnityEngine.Object.Instantiate<GameObject>(projectileContainerPrefab, GameScene.Instance.transform).GetComponent<ProjectileController>();
				Vector3 projectileTargetPosition = targetPosition;
				if (i > 0)
				{
					// Extra projectiles alternate sides with growing offsets: i=1 turns +10°, i=2
					// -20° to -10°, i=3 +30° to 20°, i=4 -40° to -20°, giving a fan of 0, 10, -10,
					// 20, -20 degrees.
					float spreadAngle = 10 * i;
					if (i % 2 == 0)
					{
						eulerAngles.y -= spreadAngle;
					}
					else
					{
						eulerAngles.y += spreadAngle;
					}
					projectileTargetPosition = AIUtils.RotatePointAroundPivot(targetPosition, spawnPosition, eulerAngles);
				}
				projectile.transform.position = spawnPosition;
				// Area projectiles keep identity rotation; others face their own target point.
				if (projectileStats.IsArea)
				{
					projectile.transform.rotation = Quaternion.identity;
				}
				else
				{
					projectile.transform.LookAt(projectileTargetPosition);
				}
				projectile.Initialize(this, target, projectileStats, spawnPosition, spell, magicId, attackPointsMultiplier, isBounce, rangerAbility);
			}
		}
		yield break;
	}

	/// <summary>
	/// Drops the target point onto the environment below within 20 units (keeping its height if
	/// nothing is hit), then adds the stats' spawn offset.
	/// </summary>
	protected Vector3 GetProjectileSpawnPositionOnGround(ProjectileStats stats, Vector3 targetPosition)
	{
		Vector3 result = targetPosition;
		RaycastHit raycastHit;
		if (Physics.Linecast(result, result + new Vector3(0f, -20f, 0f), out raycastHit, XQContext.Layers.EnvironmentMask))
		{
			result.y = raycastHit.point.y;
		}
		result += stats.ProjectileSpawnOffset;
		return result;
	}

	/// <summary>
	/// The weapon trail is emitted at 25% of the played length, unless the character is stunned or
	/// dead by then.
	/// </summary>
	private IEnumerator ShowTrailMelee(float animationLength, int attackOption)
	{
		if (this.WeaponTrail != null)
		{
			float delay = animationLength * 0.25f;
			yield return new WaitForSeconds(delay);
			if (!this.IsStunned && !this.IsDead)
			{
				this.WeaponTrail.EmitSingle(animationLength, this.animations.GetTrailDirection(attackOption, false), this.animations.GetTrailOffset(attackOption, false));
			}
		}
		yield break;
	}

	/// <summary>
	/// Resets the attack combo to the first option when no new attack has started within one
	/// second.
	/// </summary>
	protected IEnumerator CheckSequentialAttacks(string lastAttackId)
	{
		yield return new WaitForSeconds(1f);
		if (this.attackId == lastAttackId)
		{
			this.attackOption = 0;
		}
		yield break;
	}

	/// <summary>
	/// Char.RemoveHealthPoints returning true means the character died: the scene is told and no
	/// blink plays.
	/// </summary>
	public virtual void RemoveHealthPoints(int amount, CharBaseController attacker, bool isSpell)
	{
		this.hasLostHP = true;
		if (this.Char.RemoveHealthPoints(amount))
		{
			GameScene.Instance.NotifyCharacterDeath(this, attacker, isSpell);
			return;
		}
		this.Blink();
	}

	public void Blink()
	{
		if (this.blinker != null)
		{
			this.blinker.Blink();
		}
	}

	/// <summary>
	/// Rebuilds the animator list from all children except WeaponTrail objects, sets every one to
	/// share the first animator's controller and event handler, and turns off root motion.
	/// </summary>
	public void InitAnimators()
	{
		this.animators = new List<Animator>();
		if (base.gameObject == null)
		{
			return;
		}
		foreach (Animator animator in base.GetComponentsInChildren<Animator>())
		{
			animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
			if (animator.gameObject.GetComponent<WeaponTrail>() == null)
			{
				this.animators.Add(animator);
			}
		}
		// The first collected animator becomes the main one whose controller the others copy.
		this.mainAnimator = this.animators[0];
		this.CheckEventHandlers(this.mainAnimator);
		if (this.mainAnimator != null)
		{
			foreach (Animator animator in this.animators)
			{
				animator.runtimeAnimatorController = this.mainAnimator.runtimeAnimatorController;
				this.CheckEventHandlers(animator);
				animator.Rebind();
			}
		}
		this.animatorApplyRootMotion(false);
	}

	private void CheckEventHandlers(Animator anim)
	{
		if (anim.gameObject.GetComponent<SpellAnimationEventHandler>() == null)
		{
			anim.gameObject.AddComponent<SpellAnimationEventHandler>();
		}
	}

	/// <summary>
	/// Each animator wrapper below checks the list first and logs exceptions instead of throwing,
	/// so animation errors never break gameplay code.
	/// </summary>
	public void animatorSetBool(string name, bool value)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.SetBool(name, value);
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	public void animatorSetSpeed(float value)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.speed = value;
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	public void animatorSetFloat(string name, float value)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.SetFloat(name, value);
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	public void animatorSetInteger(string name, int value)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.SetInteger(name, value);
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	public void animatorSetTrigger(string trigger)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.SetTrigger(trigger);
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	protected void animatorPlay(string animation)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.Play(animation);
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	protected void animatorSetEnabled(bool value)
	{
		try
		{
			this.CheckAnimators();
			foreach (Animator animator in this.animators)
			{
				animator.enabled = value;
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Animtator error: " + ex);
		}
	}

	/// <summary>
	/// Rebuilds the list when any animator was destroyed or disabled; break is needed because
	/// InitAnimators replaces the list being looped over. While animators stay disabled, every
	/// wrapper call rebuilds it again.
	/// </summary>
	protected void CheckAnimators()
	{
		try
		{
			foreach (Animator animator in this.animators)
			{
				if (animator == null || !animator.enabled)
				{
					this.InitAnimators();
					break;
				}
			}
		}
		catch (Exception ex)
		{
			LogHelper.LogDebug("Error checking animators: " + ex);
		}
	}

	/// <summary>
	/// Only the main animator's root motion is set; errors are ignored.
	/// </summary>
	public void animatorApplyRootMotion(bool value)
	{
		try
		{
			if (this.mainAnimator != null)
			{
				this.mainAnimator.applyRootMotion = value;
			}
		}
		catch
		{
		}
	}

	public void CreateHealEffect(int amount, bool playParticles)
	{
		GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.Heal, this, amount);
		if (playParticles)
		{
			this.CreateEffect("EffectHeal");
		}
	}

	public void CreateManaEffect(int amount, bool playParticles)
	{
		GameUIHelper.CreateTextEffect(GameUIHelper.HudEffectTextTypes.RestoreMagic, this, amount);
		if (playParticles)
		{
			this.CreateEffect("EffectMana");
		}
	}

	public void CreateEffect(string effectName)
	{
		GameObject effectPrefab = LevelPrefabs.GetEffectPrefab(effectName);
		if (effectPrefab != null)
		{
			UnityEngine.Object.Instantiate<GameObject>(effectPrefab, base.transform).transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Controllers are equal when their characters share a CharId.
	/// </summary>
	public override bool Equals(object other)
	{
		return other != null && other is CharBaseController && this.Char.CharId == ((CharBaseController)other).Char.CharId;
	}

	/// <summary>
	/// Acts only when the combined stunned-or-frozen state changes. Stunned triggers the
	/// special-state animation; frozen only sets speed to 0. When both hold, the stun branch
	/// returns first and speed stays 1.
	/// </summary>
	public virtual void CheckStunned()
	{
		bool stunned = this.Char.IsStunned();
		bool frozen = this.Char.IsFrozen();
		if ((stunned || frozen) != this.IsStunned)
		{
			this.IsStunned = (stunned || frozen);
			this.animatorSetSpeed(1f);
			this.animatorSetBool("Stunned", stunned);
			this.animatorSetBool("HasSpecialState", stunned);
			if (stunned)
			{
				this.animatorSetTrigger("SpecialStateTrigger");
				return;
			}
			if (frozen)
			{
				this.animatorSetSpeed(0f);
			}
		}
	}

	/// <summary>
	/// At 3 HP per second and 60 fps each frame adds 0.05; once the buffer passes 1 the whole part
	/// is added and the fraction kept.
	/// </summary>
	private void UpdateCharacterRegen()
	{
		if (this.IsPlaying)
		{
			if (this.hpRegenPerSecond > 0f)
			{
				this.hpRegenBuffer += Time.deltaTime * this.hpRegenPerSecond;
				if (this.hpRegenBuffer > 1f)
				{
					this.Char.IncreaseCurrentHealthPoints((int)this.hpRegenBuffer);
					this.hpRegenBuffer %= 1f;
				}
			}
			if (this.mpRegenPerSecond > 0f)
			{
				this.mpRegenBuffer += Time.deltaTime * this.mpRegenPerSecond;
				if (this.mpRegenBuffer > 1f)
				{
					this.Char.IncreaseCurrentMagicPoints((int)this.mpRegenBuffer);
					this.mpRegenBuffer %= 1f;
				}
			}
		}
	}

	/// <summary>
	/// Must run after Char is set and again whenever regen stats change; regen is 20 times faster
	/// in scenes where actions are disabled.
	/// </summary>
	protected void InitCharacterStats()
	{
		this.hpRegenBuffer = 0f;
		this.mpRegenBuffer = 0f;
		this.hpRegenPerSecond = this.Char.GetRegenHpPerSecond();
		this.mpRegenPerSecond = this.Char.GetRegenMpPerSecond();
		if (GameScene.Instance != null && GameScene.Instance.IsActionsDisabledInScene)
		{
			this.hpRegenPerSecond *= 20f;
			this.mpRegenPerSecond *= 20f;
		}
	}

	public void UpdateRegenValues()
	{
		this.InitCharacterStats();
	}

	/// <summary>
	/// Average damage divided by average attack time; 0 without a character, weapon or usable
	/// animation length.
	/// </summary>
	public float GetDamagePerSecond(bool excludeActiveSpells = false)
	{
		float result = 0f;
		if (this.Char != null && this.Char.Weapon != null)
		{
			float currentAvgDamage = this.Char.GetCurrentAvgDamage(excludeActiveSpells);
			float avgAnimationLength = this.GetAvgAnimationLength();
			if (avgAnimationLength > 0f)
			{
				result = currentAvgDamage / avgAnimationLength;
			}
		}
		return result;
	}

	/// <summary>
	/// Averages the locked time over every attack option, scaled by attack speed. Both branches use
	/// 90%. Enemies count at least their attack cooldown: targets 1.0 and 1.4 give 0.9 and 1.26,
	/// average 1.08; a 1.2 cooldown gives 1.2 and 1.26, average 1.23.
	/// </summary>
	public float GetAvgAnimationLength()
	{
		bool isRanged = this.Char.Weapon.IsRanged;
		int maxAttackOptions = this.MaxAttackOptions;
		if (maxAttackOptions > 0)
		{
			float totalAttackTime = 0f;
			for (int i = 0; i < maxAttackOptions; i++)
			{
				float animationLength = this.animations.GetTargetLength(i, isRanged);
				float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
				if (attackSpeedFactor != 0f)
				{
					animationLength /= attackSpeedFactor;
				}
				float attackTime = animationLength;
				if (isRanged)
				{
					attackTime *= 0.9f;
				}
				else
				{
					attackTime *= 0.9f;
				}
				if (this is EnemyController)
				{
					float attackCooldown = ((EnemyController)this).Enemy.GetAttackCooldown();
					attackTime = Math.Max(attackTime, attackCooldown);
				}
				totalAttackTime += attackTime;
			}
			return totalAttackTime / maxAttackOptions;
		}
		return 0f;
	}

	protected abstract void SetCurrentTarget(GameObject autoTarget);

	public abstract Vector3 GetProjectileSpawnPosition(ProjectileStats stats, Vector3 targetPosition);

	/// <summary>
	/// Subclass coroutine that blocks movement and attacks for lockTime; attack locks pass the
	/// attack id.
	/// </summary>
	public abstract IEnumerator LockMovementAndAttack(float lockTime, bool isAttack, string lockAttackId);

	public abstract void UpdateSpeedFactor();
}
