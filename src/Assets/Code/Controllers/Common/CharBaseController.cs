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

public abstract class CharBaseController : CoroutineBehavior
{
	[HideInInspector]
	public LevelCharacter Char;
	protected BlinkerEffect blinker;
	[HideInInspector]
	public ScoreFlashFollow3D scoreFlashFollow;
	public CharAnimations animations;
	public CharSounds sounds;
	protected int attackOption;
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
	protected float hpRegenBuffer;
	protected float mpRegenBuffer;
	protected float hpRegenPerSecond;
	protected float mpRegenPerSecond;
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

	protected virtual void Initialize()
	{
		if (!isInitialized)
		{
			InitAnimators();
			InitMeshes();
			this.blinker = base.gameObject.AddComponent<BlinkerEffect>();
			this.scoreFlashFollow = base.gameObject.AddComponent<ScoreFlashFollow3D>();
			float num = this.ColliderHeight;
			num += 0.1f;
			if ((double)num > 4.0)
			{
				num = 4f;
			}
			this.scoreFlashFollow.worldPositionOffset = new Vector3(0f, num, 0f);
			this.scoreFlashFollow.targetRenderer = ((!(this.Visual != null)) ? base.gameObject.GetComponentInChildren<Renderer>() : this.Visual.GetComponentInChildren<Renderer>());
			this.sounds = new CharSounds(this);
			this.isInitialized = true;
		}
	}

	private void InitMeshes()
	{
		SkinnedMeshRenderer[] componentsInChildren = base.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].updateWhenOffscreen = false;
			componentsInChildren[i].quality = SkinQuality.Auto;
			componentsInChildren[i].skinnedMotionVectors = false;
		}
	}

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

	protected void InitCharacterBlob(float x, float y, float z, float sizeFactor)
	{
		GameObject gameObject = base.gameObject.FindByName("BlobShadowProjector");
		if (!(gameObject == null))
		{
			return;
		}
		GameObject gameObject2 = base.gameObject.FindByName("Blob");
		if (gameObject2 == null)
		{
			GameObject original = Resources.Load<GameObject>("GameScene/Characters/Blob");
			gameObject2 = UnityEngine.Object.Instantiate<GameObject>(original, base.gameObject.transform);
			gameObject2.name = "Blob";
		}
		if (gameObject2 != null)
		{
			gameObject2.layer = base.gameObject.layer;
			float num = 0.8f;
			Vector3 localScale = gameObject2.transform.localScale;
			float num2 = this.BlobScale;
			if ((double)num2 == 0.0)
			{
				num2 = this.ColliderRadius / num;
				if ((double)num2 > 2.0)
				{
					num2 = 2f;
				}
			}
			localScale *= num2;
			localScale *= sizeFactor;
			gameObject2.transform.localScale = localScale;
			gameObject2.transform.localPosition = new Vector3(x, y, z);
		}
	}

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
			return (!(this.Char.BloodColor.a > 0f)) ? XQConsts.BloodColors.RedDefault : this.Char.BloodColor;
		}
	}

	public Color BloodSplatColor
	{
		get
		{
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

	public virtual void CastSpell(GameCardSpell spell, int castOption)
	{
		if (spell == null)
		{
			return;
		}
		this.canAction = false;
		float num = (spell.CasterAnimationTargetLength != 0f) ? spell.CasterAnimationTargetLength : 1f;
		float num2 = spell.CasterAnimationLength;
		if (num2 <= 0f)
		{
			LogHelper.LogDebug("CAST ANIMATION LENGTH IS EMPTY! SPELL: " + spell.SpellType);
			num2 = 1f;
		}
		float num3 = num2 / num;
		num2 = num;
		this.animatorSetFloat("CastSpeed", num3);
		this.animatorSetInteger("CastOption", castOption - 1);
		this.animatorSetTrigger("CastTrigger");
		GameObject autoTarget = this.GetAutoTarget(false, true);
		Vector3 vector;
		if (autoTarget != null)
		{
			this.SetCurrentTarget(autoTarget);
			this.LookAt(autoTarget.transform);
			vector = AIUtils.GetObjectCenterPosition(autoTarget);
		}
		else
		{
			float num4 = 20f;
			if (spell.ProjectileStats != null && spell.ProjectileStats.IsArea)
			{
				num4 = 8f;
			}
			vector = base.transform.position + base.transform.forward * num4;
			vector.y = base.transform.position.y + 1f;
		}
		float num5 = num2 * spell.CasterEffectsDelayFactor;
		GameCardSpell sp = spell.CloneForCasting();
		this.CreateSpellProjectile(sp, Vector3.zero, autoTarget, vector, num5, num2, false);
		base.StartCoroutine(this.CreateSpellCasterEffects(spell, num5));
		GameScene.Instance.ApplyCastSpellEffects(this, autoTarget, sp, num2, num5);
		this.Char.RemoveMagicPoints(spell.MagicCost);
		spell.DisplayCooldownTime = spell.CooldownTime * this.Char.GetSpellCooldownFactor();
		spell.CurrentCooldown = spell.DisplayCooldownTime;
		float lockTime = num2 + spell.CasterExtraLockTime;
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, false, null));
	}

	public void CreateSpellProjectile(GameCardSpell spell, Vector3 sourcePosition, GameObject target, Vector3 targetPosition, float effectDelay, float animationLength, bool isBounce = false)
	{
		if (spell.ProjectileStats != null && !string.IsNullOrEmpty(spell.ProjectileStats.ProjectileType))
		{
			float num = effectDelay;
			if (num == 0f)
			{
				num = animationLength * 0.5f;
			}
			base.StartCoroutine(this.CreateProjectile(sourcePosition, target, targetPosition, num, spell.ProjectileStats, spell, null, isBounce));
		}
	}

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

	public float GetMeleeAttackDistance()
	{
		float colliderRadius = this.ColliderRadius;
		colliderRadius += ((this.Char.Weapon != null) ? this.Char.Weapon.GetMeleeAttackDistance() : 1f);
		return colliderRadius;
	}

	public float GetRangedAttackDistance()
	{
		float colliderRadius = this.ColliderRadius;
		colliderRadius += ((this.Char.Weapon != null) ? this.Char.Weapon.GetRangedAttackDistance() : 1f);
		return colliderRadius;
	}

	public void AttackMelee()
	{
		this.AttackMelee(false);
	}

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
		float num = this.animations.GetTargetLength(this.attackOption, false);
		float num2 = this.animations.GetBaseLength(this.attackOption, false);
		float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
		if (attackSpeedFactor != 0f)
		{
			num /= attackSpeedFactor;
		}
		float value = num2 / num;
		this.animatorSetFloat("AttackSpeed", value);
		num2 = num;
		this.animatorSetInteger("AttackOption", this.attackOption);
		this.animatorSetTrigger("AttackTrigger");
		if (!isRangedWeapon)
		{
			this.sounds.PlayAttackSfx(this.attackOption, false);
		}
		if (this.WeaponTrail != null)
		{
			base.StartCoroutine(this.ShowTrailMelee(num2, this.attackOption));
		}
		float lockTime = num2 * 0.9f;
		base.StartCoroutine(this.CalculateMeleeAttack(num2, autoTarget, this.attackId));
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, true, this.attackId));
	}

	protected virtual void LookAt(Transform target)
	{
		Vector3 vector = base.transform.position - target.position;
		vector.y = 0f;
		base.transform.rotation = Quaternion.LookRotation(-vector);
	}

	protected IEnumerator CalculateMeleeAttack(float animationLength, GameObject autoTarget, string lockAttackId)
	{
		yield return new WaitForSeconds(animationLength * 0.4f);
		if (!this.IsStunned && !this.IsDead && (lockAttackId == null || this.attackId == lockAttackId))
		{
			float attackPointsMultiplier = 0f;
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

			if (objectsInSight.Count > 0)
			{
				GameObject obj = null;
				foreach (GameObject sightObj in objectsInSight)
				{
					if (sightObj == autoTarget)
					{
						obj = sightObj;
						break;
					}
				}

				if (obj == null)
				{
					foreach (GameObject sightObj in objectsInSight)
					{
						CharBaseController component = sightObj.GetComponent<CharBaseController>();
						if (component != null)
						{
							obj = sightObj;
							break;
						}
					}
				}

				if (obj == null)
				{
					foreach (GameObject sightObj in objectsInSight)
					{
						BreakableObject component = sightObj.GetComponentInParent<BreakableObject>();
						if (component != null)
						{
							obj = sightObj;
							break;
						}
					}
				}

				if (obj != null)
				{
					CharBaseController component2 = obj.GetComponent<CharBaseController>();
					if (component2 != null)
					{
						CombatHandlerResult combatHandlerResult = GameScene.Instance.HandleMeleeAttack(this, component2, 0);
						if (combatHandlerResult != null && attackPointsMultiplier > 0f && combatHandlerResult.IsDamaged && combatHandlerResult.DamageForSplash > 0)
						{
							int num = Convert.ToInt32((float)combatHandlerResult.DamageForSplash * attackPointsMultiplier);
							if (num > 0)
							{
								foreach (GameObject sightObj in objectsInSight)
								{
									if (sightObj != obj)
									{
										CharBaseController component3 = sightObj.GetComponent<CharBaseController>();
										if (component3 != null)
										{
											GameScene.Instance.HandleMeleeAttack(this, component3, num);
										}
									}
								}
							}
						}
					}
					else
					{
						BreakableObject component4 = obj.GetComponentInParent<BreakableObject>();
						if (component4 != null)
						{
							GameScene.Instance.HandleBreakableAttacked(this, component4);
						}
					}
				}
			}
		}
		yield break;
	}

	public void AttackRanged()
	{
		GameObject autoTarget = this.GetAutoTarget(true, false);
		Vector3 vector;
		if (autoTarget != null)
		{
			if (autoTarget.layer == XQContext.Layers.Breakable && AIUtils.LastDistance < this.GetMeleeAttackDistance())
			{
				this.AttackMelee(true);
				return;
			}
			this.SetCurrentTarget(autoTarget);
			this.LookAt(autoTarget.transform);
			vector = AIUtils.GetObjectCenterPosition(autoTarget);
		}
		else
		{
			vector = base.transform.position + base.transform.forward * 20f;
			vector.y = base.transform.position.y + 1f;
		}
		this.attackId = Guid.NewGuid().ToString();
		this.canAction = false;
		float num = this.animations.GetTargetLength(this.attackOption, true);
		float num2 = this.animations.GetBaseLength(this.attackOption, true);
		float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
		if (attackSpeedFactor != 0f)
		{
			num /= attackSpeedFactor;
		}
		float value = num2 / num;
		this.animatorSetFloat("AttackSpeed", value);
		num2 = num;
		this.animatorSetInteger("AttackOption", this.attackOption);
		this.animatorSetTrigger("AttackRangeTrigger");
		float lockTime = num2 * 0.9f;
		this.StartPausableCoroutine(this.LockMovementAndAttack(lockTime, true, this.attackId));
		base.StartCoroutine(this.CreateProjectile(autoTarget, vector, num2 * 0.5f, this.attackId));
	}

	private IEnumerator CreateProjectile(GameObject target, Vector3 targetPosition, float delay, string lockAttackId)
	{
		return this.CreateProjectile(Vector3.zero, target, targetPosition, delay, this.Char.Weapon.RangedStats.ProjectileStats, null, lockAttackId, false);
	}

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
			int num = 1;
			GameCardSpell rangerAbility = null;
			if (spell == null && projectileStats.IsArrow)
			{
				rangerAbility = this.Char.GetAndUseRangerAbilities();
				num = this.Char.GetAndUseMultiShotArrows(ref attackPointsMultiplier);
				if (num < 1)
				{
					num = 1;
				}
				this.Char.UpdateProjectileType(rangerAbility);
			}
			if (projectileStats.IsArea && spell.MainEffect.Target == GameCardSpell.SpellTargets.Enemy)
			{
				AreaProjectileController[] components = base.gameObject.GetComponentsInChildren<AreaProjectileController>();
				if (components != null && components.Length > 0)
				{
					foreach (AreaProjectileController areaProjectileController in components)
					{
						areaProjectileController.Explode(true);
					}
				}
			}
			GameObject projectileContainerPrefab = LevelPrefabs.GetProjectileContainerPrefab(projectileStats);
			Vector3 vector = sourcePosition;
			if (vector == Vector3.zero)
			{
				vector = this.GetProjectileSpawnPosition(projectileStats, targetPosition);
			}
			if (spell != null && spell.MainEffect != null && spell.MainEffect.SpecialEffect == XQConsts.SpellSpecialEffects.Unstoppable)
			{
				targetPosition.y = vector.y;
			}
			Vector3 eulerAngles = new Vector3(0f, 0f, 0f);
			string magicId = Guid.NewGuid().ToString();
			for (int i = 0; i < num; i++)
			{
				ProjectileController component = UnityEngine.Object.Instantiate<GameObject>(projectileContainerPrefab, GameScene.Instance.transform).GetComponent<ProjectileController>();
				Vector3 targetPosition2 = targetPosition;
				if (i > 0)
				{
					float num2 = (float)(10 * i);
					if (i % 2 == 0)
					{
						eulerAngles.y -= num2;
					}
					else
					{
						eulerAngles.y += num2;
					}
					targetPosition2 = AIUtils.RotatePointAroundPivot(targetPosition, vector, eulerAngles);
				}
				component.transform.position = vector;
				if (projectileStats.IsArea)
				{
					component.transform.rotation = Quaternion.identity;
				}
				else
				{
					component.transform.LookAt(targetPosition2);
				}
				component.Initialize(this, target, projectileStats, vector, spell, magicId, attackPointsMultiplier, isBounce, rangerAbility);
			}
		}
		yield break;
	}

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

	protected IEnumerator CheckSequentialAttacks(string lastAttackId)
	{
		yield return new WaitForSeconds(1f);
		if (this.attackId == lastAttackId)
		{
			this.attackOption = 0;
		}
		yield break;
	}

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

	public void InitAnimators()
	{
		this.animators = new List<Animator>();
		if (base.gameObject == null)
		{
			return;
		}
		Animator[] componentsInChildren = base.GetComponentsInChildren<Animator>();
		foreach (Animator animator in componentsInChildren)
		{
			animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
			if (animator.gameObject.GetComponent<WeaponTrail>() == null)
			{
				this.animators.Add(animator);
			}
		}
		this.mainAnimator = this.animators[0];
		this.CheckEventHandlers(this.mainAnimator);
		if (this.mainAnimator != null)
		{
			foreach (Animator animator2 in this.animators)
			{
				animator2.runtimeAnimatorController = this.mainAnimator.runtimeAnimatorController;
				this.CheckEventHandlers(animator2);
				animator2.Rebind();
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

	public override bool Equals(object other)
	{
		return other != null && other is CharBaseController && this.Char.CharId == ((CharBaseController)other).Char.CharId;
	}

	public virtual void CheckStunned()
	{
		bool flag = this.Char.IsStunned();
		bool flag2 = this.Char.IsFrozen();
		if ((flag || flag2) != this.IsStunned)
		{
			this.IsStunned = (flag || flag2);
			this.animatorSetSpeed(1f);
			this.animatorSetBool("Stunned", flag);
			this.animatorSetBool("HasSpecialState", flag);
			if (flag)
			{
				this.animatorSetTrigger("SpecialStateTrigger");
				return;
			}
			if (flag2)
			{
				this.animatorSetSpeed(0f);
			}
		}
	}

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

	public float GetAvgAnimationLength()
	{
		bool isRanged = this.Char.Weapon.IsRanged;
		int maxAttackOptions = this.MaxAttackOptions;
		if (maxAttackOptions > 0)
		{
			float num = 0f;
			for (int i = 0; i < maxAttackOptions; i++)
			{
				float num2 = this.animations.GetTargetLength(i, isRanged);
				float attackSpeedFactor = this.Char.GetAttackSpeedFactor();
				if (attackSpeedFactor != 0f)
				{
					num2 /= attackSpeedFactor;
				}
				float num3 = num2;
				if (isRanged)
				{
					num3 *= 0.9f;
				}
				else
				{
					num3 *= 0.9f;
				}
				if (this is EnemyController)
				{
					float attackCooldown = ((EnemyController)this).Enemy.GetAttackCooldown();
					num3 = Math.Max(num3, attackCooldown);
				}
				num += num3;
			}
			return num / (float)maxAttackOptions;
		}
		return 0f;
	}

	protected abstract void SetCurrentTarget(GameObject autoTarget);

	public abstract Vector3 GetProjectileSpawnPosition(ProjectileStats stats, Vector3 targetPosition);

	public abstract IEnumerator LockMovementAndAttack(float lockTime, bool isAttack, string lockAttackId);

	public abstract void UpdateSpeedFactor();
}
