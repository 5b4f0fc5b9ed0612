/*
 * Runs one melee fighter. At setup it finds the fighter's body and hit colliders and its
 * animators. It then runs timed punch attacks and turns incoming hits into damage, sounds,
 * particle effects, camera shake and hit animations. An attack takes a fresh AttackId, plays an
 * animation sped up or slowed to fit the lock time, switches on one hit collider for that time and
 * locks movement and actions. When another fighter's armed hit collider touches this fighter's
 * body collider, the body collider raises an event handled here, and that handler may mark the
 * attacker blocked to lengthen its lock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Fighting;
using static Zenvodor.XQuestARPG1.Common.XQConsts.Fighting;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System.Linq;

public abstract class FightingBaseController : CoroutineBehavior
{
	/// <summary>
	/// Set to a new GUID in Initialize; Equals compares controllers by this value alone.
	/// </summary>
	public string CharId;
	protected bool isInitialized;

    [HideInInspector] public Rigidbody rb;
    /// <summary>
    /// Copied into every collider during InitColliders, so assigning it later does not update
    /// colliders already set up.
    /// </summary>
    [HideInInspector] public FightingBaseController TargetController;

    /// <summary>
    /// Every child Animator except those on objects carrying a WeaponTrail; each parameter helper
    /// writes to all of them.
    /// </summary>
    [HideInInspector] public List<Animator> animators;
    [HideInInspector] public Animator mainAnimator;
	[HideInInspector] public FightingCharAnimations animations;
	[HideInInspector] public FightingCharSounds sounds;

    /// <summary>
    /// Switched off once found; each attack turns on one of them for its lock time.
    /// </summary>
    protected List<FightingHitCollider> hitColliders;
    protected FightingBodyCollider bodyCollider;
    /// <summary>
    /// Read on the defender when a hit lands; when true every attack type is blocked, because
    /// GetBlockTypeByAttackType returns High in all cases.
    /// </summary>
    public bool IsBlockingH;
    public bool IsAttacking;
    /// <summary>
    /// Set on the attacker by the defender's hit handler, checked after the lock time to add the
    /// blocked penalty, then cleared.
    /// </summary>
    public bool IsAttackBlocked;

    public AttackTypes AttackType;
    /// <summary>
    /// A new GUID per attack, also stamped on the active hit collider; the defender's body collider
    /// clears it there on first contact.
    /// </summary>
    public string AttackId;

    public abstract float ColliderRadius { get; }
    public abstract float ColliderHeight { get; }
    public abstract bool IsHero { get; }
    public bool IsBlocking { get { return IsBlockingH; } }
    /// <summary>
    /// Any value at or below zero counts as dead, since damage can drive HPCurrent negative.
    /// </summary>
    public bool IsDead { get { return HPCurrent <= 0; } }

    /// <summary>
    /// Cleared for the length of an attack's lock; while false, incoming hits play no hit-reaction
    /// animation.
    /// </summary>
    protected bool canAction = true;
    protected bool canMove = true;
    protected bool isMoving;

    /// <summary>
    /// Its sign gives direction along x; LateUpdate reads that sign differently for the hero and
    /// for other fighters.
    /// </summary>
    protected float currSpeed;

    public int HPCurrent;
    public int HPMax;
    public float MoveSpeed;
    public int DamageLow;
    public int DamageMed;
    public int DamageHigh;

    public abstract string SfxWin { get; }
    public abstract string SfxDeath { get; }
    public abstract string SfxHurtLow { get; }
    public abstract string SfxHurtMed { get; }
    public abstract string SfxHurtHigh { get; }
    public abstract string SfxAttackLow { get; }
    public abstract string SfxAttackMed { get; }
    public abstract string SfxAttackHigh { get; }
    public abstract string SfxBlockMed { get; }
    public abstract string SfxImpactMed { get; }

    /// <summary>
    /// The isInitialized guard makes a second call do nothing, so components are not added to the
    /// colliders twice.
    /// </summary>
    public virtual void Initialize()
    {
        if (!isInitialized)
        {
            InitCharacter();
            InitAnimators();
            InitAnimations();
            InitColliders();
            InitSounds();
            isInitialized = true;
        }
    }

    /// <summary>
    /// Restores full health only; locks, flags and animator state are left as they are.
    /// </summary>
    public virtual void InitForNewGame()
    {
        HPCurrent = HPMax;
    }

    private void InitCharacter()
    {
        CharId = Guid.NewGuid().ToString();
        rb = this.gameObject.GetComponent<Rigidbody>();
    }

    private void InitAnimations()
    {
        animations = new FightingCharAnimations();
        animations.Init(this);
    }

    private void InitColliders()
    {
        hitColliders = new List<FightingHitCollider>();

        // Without includeInactive, Unity returns only colliders on active objects, so children
        // that are already inactive here are not wired up.
        var components = this.GetComponentsInChildren<Collider>();
        foreach(var component in components)
        {
            FightingHitCollider hit = null;
            // Colliders are matched by the exact name of their object, and any other name is
            // ignored. The body collider's event is routed to this controller's handler, so this
            // fighter is the one that takes the damage.
            if (component.gameObject.name == "CollisionBody")
            {
                bodyCollider = component.gameObject.AddComponent<FightingBodyCollider>();
                bodyCollider.Collider = component;
                bodyCollider.Owner = this;
                bodyCollider.Target = TargetController;
                bodyCollider.BodyColliderEnter += BodyCollider_HitColliderEnter;
            }

            if (component.gameObject.name == "HitPunchR")
            {
                hit = component.gameObject.AddComponent<FightingHitCollider>();
                hit.ColliderType = HitColliderTypes.PunchR;
            }
            else if (component.gameObject.name == "HitPunchL")
            {
                hit = component.gameObject.AddComponent<FightingHitCollider>();
                hit.ColliderType = HitColliderTypes.PunchL;
            }
            else if (component.gameObject.name == "HitKickL")
            {
                hit = component.gameObject.AddComponent<FightingHitCollider>();
                hit.ColliderType = HitColliderTypes.KickL;
            }
            else if (component.gameObject.name == "HitKickR")
            {
                hit = component.gameObject.AddComponent<FightingHitCollider>();
                hit.ColliderType = HitColliderTypes.KickR;
            }

            if (hit != null)
            {
                hit.Collider = component;
                hit.Owner = this;
                hit.Target = TargetController;

                hitColliders.Add(hit);
            }
        }

        // Hit colliders start switched off so they only register contact while an attack has
        // switched them on.
        foreach(var coll in hitColliders)
        {
            coll.gameObject.SetActive(false);
        }

        if (bodyCollider == null)
        {
            LogHelper.LogDebug("MISSING BODY COLLIDER WITH NAME CollisionBody ON " + this.gameObject.name);
        }
    }

    private void InitSounds()
    {
        sounds = new FightingCharSounds(this);
        sounds.InitCharEffects(
            this,
            new string[] {
                SfxHurtLow,
                SfxHurtMed,
                SfxHurtHigh,
            },
            SfxDeath,
            new string[] {
                SfxAttackLow,
                SfxAttackMed,
                SfxAttackHigh,
            },
            SfxImpactMed,
            SfxWin,
            SfxBlockMed
        );
    }

    protected virtual void Update()
    {
        FixPostion();
    }

    protected virtual void FixedUpdate()
    {
    }

	/// <summary>
	/// Picks the movement animation after other updates have set currSpeed. The hero treats
	/// positive speed as forward and other fighters treat negative speed as forward, so a non-hero
	/// with currSpeed 2 plays MovingB. A fighter that is dead, blocking or locked clears both
	/// flags.
	/// </summary>
	protected void LateUpdate()
    {
        isMoving = false;
        if (!IsDead && canMove && !IsBlocking)
        {
			if ((IsHero && currSpeed > 0) || (!IsHero && currSpeed < 0))
			{
				animatorSetBool("MovingF", true);
				animatorSetBool("MovingB", false);
				isMoving = true;
			}
			else if ((IsHero && currSpeed < 0) || (!IsHero && currSpeed > 0))
			{
				animatorSetBool("MovingB", true);
                animatorSetBool("MovingF", false);
                isMoving = true;
			}
        }

        if (!isMoving)
        {
            animatorSetBool("MovingB", false);
            animatorSetBool("MovingF", false);
        }
    }

	/// <summary>
	/// Runs every frame from Update and undoes any y or z movement, keeping the fighter on the x
	/// axis.
	/// </summary>
	protected void FixPostion()
	{
		var pos = gameObject.transform.position;
		pos.y = 0f;
		pos.z = 0f;
		gameObject.transform.position = pos;
	}

    /// <summary>
    /// Adds a shadow blob only when no BlobShadowProjector is found, reusing an object named Blob
    /// or else creating one from the prefab. The scale is multiplied by ColliderRadius / 0.8 and
    /// then by sizeFactor: radius 0.4 with sizeFactor 1.5 scales the blob by 0.5 × 1.5 = 0.75.
    /// </summary>
    protected void InitCharacterBlob(float x, float y, float z, float sizeFactor)
    {
        var blobSample = this.gameObject.FindByName("BlobShadowProjector");
        if (blobSample == null)
        {
            var blob = this.gameObject.FindByName("Blob");
            if (blob == null)
            {
                var blobPrefab = Resources.Load<GameObject>("GameScene/Characters/Blob");
                blob = Instantiate(blobPrefab, this.gameObject.transform);
            }

            if (blob != null)
            {
                blob.layer = this.gameObject.layer;
                var sampleFactor = 0.8f;

                var size = blob.transform.localScale;
                var baseSizeFactor = (ColliderRadius / sampleFactor);
                size = size * baseSizeFactor;
                size = size * sizeFactor;

                blob.transform.localScale = size;
                blob.transform.localPosition = new Vector3(x, y, z);
            }
        }
    }

    /// <summary>
    /// Extra lock added after the normal lock when the attack was blocked; a blocked PunchH totals
    /// 0.55 + 0.15 = 0.7 seconds.
    /// </summary>
    private float GetBlockedLockTimeByAttackType(AttackTypes attackType)
    {
        switch (attackType)
        {
            case AttackTypes.PunchL:
                return 0.15f;
            case AttackTypes.PunchH:
                return 0.15f;
            case AttackTypes.PunchX:
                return 0.2f;
            default:
                return 0.1f;
        }
    }

    /// <summary>
    /// Seconds the attacker stays locked and its hit collider stays on; the attack animation is
    /// also sped up or slowed to last this long.
    /// </summary>
    private float GetLockTimeByAttackType(AttackTypes attackType)
	{
        switch (attackType)
        {
            case AttackTypes.PunchL:
                return 0.3f;
            case AttackTypes.PunchH:
                return 0.55f;
            case AttackTypes.PunchX:
                return 0.8f;
            default:
                return 1.0f;
        }
	}

    protected string GetAnimationNameByAttackType(AttackTypes attackType)
    {
        switch (attackType)
        {
            case AttackTypes.PunchH:
                return "PunchH";
            case AttackTypes.PunchX:
                return "PunchX";
            default:
                return "PunchL";
        }
    }

    /// <summary>
    /// PunchH and PunchX use the right-punch collider and every other type uses the left; kick
    /// colliders are never chosen here.
    /// </summary>
    protected HitColliderTypes GetHitColliderByAttackType(AttackTypes attackType)
    {
        switch (attackType)
        {
            case AttackTypes.PunchH:
                return HitColliderTypes.PunchR;
            case AttackTypes.PunchX:
                return HitColliderTypes.PunchR;
            default:
                return HitColliderTypes.PunchL;
        }
    }

    /// <summary>
    /// Every case yields High, so whether a hit is blocked depends only on the defender's
    /// IsBlockingH.
    /// </summary>
    protected BlockTypes GetBlockTypeByAttackType(AttackTypes attackType)
    {
        switch (attackType)
        {
            case AttackTypes.PunchH:
                return BlockTypes.High;
            case AttackTypes.PunchX:
                return BlockTypes.High;
            default:
                return BlockTypes.High;
        }
    }

    /// <summary>
    /// Does not check canAction, so callers decide whether an attack may begin. The animation speed
    /// is the base clip length over the lock time: a 1.1-second PunchH clip with a 0.55 lock plays
    /// at speed 2 and ends with the lock.
    /// </summary>
    public void AttackMelee(AttackTypes attackType)
    {
        AttackId = System.Guid.NewGuid().ToString();
        this.AttackType = attackType;

        canAction = false;
        canMove = false;
        IsAttacking = true;

        // The enum's integer value drives the animator's AttackOption. That value minus one is
        // passed as the attack sound index; the attack sounds were registered in low, medium, high
        // order.
        var attackVal = (int)attackType;
        var lockTime = this.GetLockTimeByAttackType(attackType);
        var animation = animations.GetBaseLength(this.GetAnimationNameByAttackType(attackType));
        var animationSpeed = animation / lockTime;

        animatorSetFloat("AttackSpeed", animationSpeed);
        animatorSetInteger("AttackOption", attackVal);
        animatorSetTrigger("AttackTrigger");

        var sfxIndex = attackVal - 1;
        sounds.PlayAttackSfx(sfxIndex);

        // Both coroutines start together over the same lock time, so the hit collider switches off
        // as the normal lock ends; a block lengthens the lock but not the collider's active time.
        StartPausableCoroutine(this.EnableHitColliders(lockTime, this.AttackId, attackType));
        StartPausableCoroutine(this.LockMovementAndAttack(lockTime, this.AttackId, attackType));
    }

    /// <summary>
    /// IsAttackBlocked is read only after the first wait, so a block registered at any point during
    /// the lock adds the penalty. Clearing the flag at the end readies it for the next attack.
    /// </summary>
    protected virtual IEnumerator LockMovementAndAttack(float lockTime, string lockAttackId, AttackTypes attackType)
    {
        canAction = false;
        canMove = false;
        IsAttacking = true;
        animatorApplyRootMotion(false);

        yield return new WaitForSeconds(lockTime);
        if (IsAttackBlocked)
        {
            yield return new WaitForSeconds(GetBlockedLockTimeByAttackType(attackType));
        }

        canAction = true;
        canMove = true;
        IsAttacking = false;
        IsAttackBlocked = false;
        animatorApplyRootMotion(false);
    }

    private IEnumerator EnableHitColliders(float totalLockTime, string attackId, AttackTypes attackType)
    {
        var activeTime = totalLockTime;
        var hitColliderType = this.GetHitColliderByAttackType(attackType);
        // The first collider of the mapped type is used; if the fighter has none, the attack still
        // locks the fighter but can never land.
        var hitCollider = hitColliders.Where(x => x.ColliderType == hitColliderType).FirstOrDefault();
        if (hitCollider != null)
        {
            // Stamping the attack id arms the collider; a body collider accepts contact only while
            // this id is non-null.
            hitCollider.AttackId = attackId;
            hitCollider.AttackType = attackType;
            hitCollider.gameObject.SetActive(true);
            yield return new WaitForSeconds(activeTime);
            hitCollider.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError($"HIT COLLIDER NOT FOUND ON {this.gameObject.name} COLLIDER TYPE: {hitColliderType}");
        }
    }

    /// <summary>
    /// Called on the attacker by the defender's hit handler.
    /// </summary>
    protected void AttackWasBlocked()
    {
        IsAttackBlocked = true;
    }

    /// <summary>
    /// Hook run on the defender after it blocks; empty in this class.
    /// </summary>
    protected virtual void HasBlockedAttack()
    {
    }

    /// <summary>
    /// Runs on the defender, since the event comes from its own body collider; hit.Owner is the
    /// attacker. Health is removed before the hit animation is chosen, so a killing blow makes
    /// IsDead true and no hit reaction plays.
    /// </summary>
    private void BodyCollider_HitColliderEnter(FightingBodyCollider collider, FightingHitCollider hit)
    {
        var blockType = GetBlockTypeByAttackType(hit.AttackType);
        var isAttackBlocked = blockType == BlockTypes.High && collider.Owner.IsBlockingH;
        if (isAttackBlocked)
        {
            hit.Owner.AttackWasBlocked();
            HasBlockedAttack();
        }

        RemoveHealthPoints(collider, hit, isAttackBlocked);
        CreateHitEffect(collider, hit, isAttackBlocked);
        CreateHitAnimation(collider, hit, isAttackBlocked);
    }

    private void CreateHitAnimation(FightingBodyCollider collider, FightingHitCollider hit, bool isAttackBlocked)
    {
        // A fighter that is dead or locked in its own attack is not interrupted by a reaction
        // animation.
        if (IsDead || !canAction)
        {
            // Don't do anything
        }
        else
        {
            var hitAnim = "HitTopLTrigger";
            if (hit.AttackType == AttackTypes.PunchH || hit.AttackType == AttackTypes.PunchX)
            {
                hitAnim = "HitTopHTrigger";
            }

            if (isAttackBlocked)
            {
                hitAnim = "HitBlockTrigger";
            }

            animatorSetTrigger(hitAnim);
        }
    }

    /// <summary>
    /// The effect's scale is the base factor times this fighter's x scale: a PunchH on a fighter
    /// scaled 2 gives 2.0, and the same hit blocked gives 0.6. Camera shake is 1, 1.5 or 2 for
    /// light hits, PunchH and PunchX, and 0.5 when blocked.
    /// </summary>
    private void CreateHitEffect(FightingBodyCollider collider, FightingHitCollider hit, bool isAttackBlocked)
    {
        var hitFx = "HitEffectL";
        var baseHitFxSpeed = 0.6f;
        if (hit.AttackType == AttackTypes.PunchH || hit.AttackType == AttackTypes.PunchX)
        {
            baseHitFxSpeed = 1.0f;
            hitFx = "HitEffectH";
        }
        if (isAttackBlocked)
        {
            baseHitFxSpeed = 0.3f;
        }

        // The effect is parented to the defender but placed at the hit collider's x and y, with z
        // set to 0.
        var task = Resources.Load("Particles/Fighting/" + hitFx) as GameObject;
        var effectObject = Instantiate(task, this.gameObject.transform);

        var hitFxSpeedFactor = baseHitFxSpeed * this.gameObject.transform.localScale.x;

        effectObject.transform.localScale = new Vector3(hitFxSpeedFactor, hitFxSpeedFactor, hitFxSpeedFactor);
        effectObject.transform.position = new Vector3(hit.gameObject.transform.position.x, hit.gameObject.transform.position.y, 0);

        var hitShake = 1.0f;
        if (hit.AttackType == AttackTypes.PunchH)
        {
            hitShake = 1.50f;
        }
        else if (hit.AttackType == AttackTypes.PunchX)
        {
            hitShake = 2.0f;
        }
        if (isAttackBlocked)
        {
            hitShake = 0.5f;
        }
        FightingGameScene.Instance.cameraController.Shake(hitShake);
    }

    /// <summary>
    /// Clears speed and both movement flags at once instead of waiting for LateUpdate.
    /// </summary>
    public void StopMoving()
    {
        this.isMoving = false;
        this.currSpeed = 0;

        animatorSetBool("MovingB", false);
        animatorSetBool("MovingF", false);
    }

    /// <summary>
    /// Damage comes from the attacker's stats and is taken from this fighter, so DamageMed 15
    /// against 10 HP leaves -5 and notifies the scene of a death instead of playing a hurt sound.
    /// hitOption 0, 1 or 2 is the hurt sound index, and the hurt sounds were registered low,
    /// medium, high. A block zeroes damage and plays the block sound, and an unblocked hit with
    /// zero damage does nothing.
    /// </summary>
    private void RemoveHealthPoints(FightingBodyCollider collider, FightingHitCollider hit, bool isAttackBlocked)
    {
        var dmg = hit.Owner.DamageLow;
        var hitOption = 0;
        if (hit.AttackType == AttackTypes.PunchH)
        {
            dmg = hit.Owner.DamageMed;
            hitOption = 1;
        }
        else if (hit.AttackType == AttackTypes.PunchX)
        {
            dmg = hit.Owner.DamageHigh;
            hitOption = 2;
        }

        if (isAttackBlocked)
        {
            dmg = 0;
        }

        if (dmg > 0)
        {
            HPCurrent -= dmg;
            if (HPCurrent <= 0)
            {
                FightingGameScene.Instance.NotifyCharacterDeath(this);
            }
            else
            {
                this.sounds.PlayHurtSfx(hitOption);
            }
        }
        else if (isAttackBlocked)
        {
            this.sounds.PlayBlockSfx();
        }
    }

    public void PlayDeathSfx()
    {
        this.sounds.PlayDeathSfx();
    }

    public void PlayWinSfx()
    {
        this.sounds.PlayWinSfx();
    }

    /// <summary>
    /// Rebuilds the list from scratch, skipping objects that have a WeaponTrail. Every animator
    /// kept gets the first one's controller and is rebound, so all of them run the same state
    /// machine together.
    /// </summary>
    public void InitAnimators()
    {
        animators = new List<Animator>();
        if (this.gameObject == null)
        {
            return;
        }
        
        var components = this.gameObject.GetComponentsInChildren<Animator>();
        foreach (var item in components)
        {
            var hasWeaponTrail = item.gameObject.GetComponent<Zenvodor.XQuestARPG1.Items.Game.WeaponTrail>() != null;
            if (!hasWeaponTrail)
            {
                animators.Add(item);
            }
        }

        mainAnimator = animators[0];
        if (mainAnimator != null)
        {
            foreach (Animator item in animators)
            {
                item.runtimeAnimatorController = mainAnimator.runtimeAnimatorController;
                item.Rebind();
            }
        }

        animatorApplyRootMotion(false);
    }

    /// <summary>
    /// Like each animator helper here, applies the value to every animator and logs exceptions
    /// instead of throwing them, so an animator error does not stop the fight logic.
    /// </summary>
    public void animatorSetBool(string name, bool value)
    {
        try
        {
            CheckAnimators();
            foreach (var animator in animators)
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
            CheckAnimators();
            foreach (var animator in animators)
            {
                animator.speed = value;
            }
        }
        catch(Exception ex)
        {
            LogHelper.LogDebug("Animtator error: " + ex);
        }
    }

    public void animatorSetFloat(string name, float value)
    {
        try
        {
            CheckAnimators();
            foreach (var animator in animators)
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
            CheckAnimators();
            foreach (var animator in animators)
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
            CheckAnimators();
            foreach (var animator in animators)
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
            CheckAnimators();
            foreach (var animator in animators)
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
            CheckAnimators();
            foreach (var animator in animators)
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
    /// Rebuilds the list once if any entry is destroyed or disabled, then stops the scan.
    /// </summary>
    protected void CheckAnimators()
    {
        try
        {
            foreach (var animator in animators)
            {
                if (animator == null || !animator.enabled)
                {
                    InitAnimators();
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
    /// Only the main animator's root motion is set; the other animators keep their own setting.
    /// </summary>
    public void animatorApplyRootMotion(bool value)
    {
        try
        {
            if (mainAnimator != null)
            {
                mainAnimator.applyRootMotion = value;
            }
        }
        catch { }
    }

    /// <summary>
    /// Equality rests on CharId alone, which Initialize assigns.
    /// </summary>
    public override bool Equals(object other)
    {
        return other != null && other is FightingBaseController && this.CharId == ((FightingBaseController)other).CharId;
    }

}
