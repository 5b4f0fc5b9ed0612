/*
 * Drives the player's hero each frame: InputEngine presses become a roll, cast or attack, and the
 * stick input moves a CharacterController relative to the camera view. SetHero runs Initialize,
 * which gathers the components, model and run speed once and then mounts equipment, loads the
 * weapon's animator override controller and binds the spells to the input. The inherited canAction
 * flag gates every action: LockMovementAndAttack and FrontRoll clear it for an animation's length
 * and then set it again, and attackOption steps through the weapon's attack sequence. FixedUpdate
 * samples grounding with a raycast, and Update reads it to block actions and to apply gravity.
 */
using com.ootii.Actors;
using Assets.Scripts.Engine.Input;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    /// <summary>
    /// The hero played by the user: moves, attacks, rolls and casts from the player input (InputEngine),
    /// with its equipment mounted on its model.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    public class HeroController : CharBaseController
    {
        /// <summary>
        /// Multiplies the full-input move vector while rolling: with runSpeed 4 and speedFactor 1,
        /// a roll covers 1.5 * 4 = 6 units per second instead of 4.
        /// </summary>
        private const float ROLL_SPEED_FACTOR = 1.5f;
        /// <summary>
        /// The ray starts GROUND_CHECK_OFFSET above the feet and reaches 0.5 + 2 = 2.5 units down.
        /// A hit within 0.5 + 0.05 = 0.55 counts as standing, so ground up to 0.05 below the feet
        /// still counts.
        /// </summary>
        private const float GROUND_CHECK_OFFSET = 0.5f;
        private const float GROUND_CHECK_DISTANCE = 2f;
        private const float GROUND_TOLERANCE = 0.05f;
        /// <summary>
        /// Full cone in degrees used for melee auto-targeting; spells and ranged attacks use their
        /// own angles from CharParams.
        /// </summary>
        private const float MELEE_TARGET_ANGLE = 120f;
        private const float BIG_BONE_SIZE = 1.1f;

        [HideInInspector]
        public WeaponController Weapon1;
        [HideInInspector]
        public WeaponController Weapon2;

        protected InputEngine inputEngine;
        protected CharacterController cc;
        protected MountPoints mountPoints;
        protected TargetController targetController;
        protected bool isRolling;
        /// <summary>
        /// Starts true so that actions are allowed in the frames before the first FixedUpdate
        /// grounding check.
        /// </summary>
        protected bool isGrounded = true;
        /// <summary>
        /// 0 means not yet set; Initialize then takes the hero's base move speed.
        /// </summary>
        protected float runSpeed;
        /// <summary>
        /// Scales both the movement velocity and the animator's MoveSpeedFactor; it is refreshed by
        /// UpdateSpeedFactor.
        /// </summary>
        protected float speedFactor = 1f;
        /// <summary>
        /// While true, Update returns before reading input or moving, so the hero neither walks nor
        /// falls.
        /// </summary>
        protected bool isIdleCutscene;
        private Light heroLight;

        public Hero Hero
        {
            // Char must hold a Hero; any other char type makes this cast throw.
            get { return (Hero)Char; }
        }

        #region Init

        /// <summary>
        /// Char must be set first, because Initialize reads Hero for the run speed, equipment and
        /// spells. On an already initialized controller Initialize does nothing, so only the stats
        /// and speed are refreshed, and equipment is re-mounted only by calling InitEquipment.
        /// </summary>
        public void SetHero(Hero hero)
        {
            Char = hero;
            Initialize();
            InitCharacterStats();
            UpdateSpeedFactor();
        }

        protected override void Initialize()
        {
            // Each lookup below runs only when its field is still null, so a value set earlier,
            // for example through InitCharacterController, is kept.
            if (!isInitialized)
            {
                if (inputEngine == null)
                {
                    inputEngine = new InputEngine();
                }

                // cc has to exist before InitCharacterBlob reads cc.center below.
                InitCc();

                if (targetController == null)
                {
                    targetController = gameObject.AddComponent<TargetController>();
                }

                if (mountPoints == null)
                {
                    // The MountPoints component is looked up on this object first, then in its
                    // children; it can stay null, and it is passed unchanged to MountWeapon.
                    mountPoints = gameObject.GetComponent<MountPoints>();
                    if (mountPoints == null)
                    {
                        mountPoints = gameObject.GetComponentInChildren<MountPoints>();
                    }
                }

                if (Visual == null)
                {
                    Visual = gameObject.FindByName("Model");
                }

                if (runSpeed == 0)
                {
                    runSpeed = Hero.GetBaseMoveSpeed();
                }

                // Placed at the controller's centre in x and z, so cc must already be set here.
                InitCharacterBlob(cc.center.x, 0.05f, cc.center.z, 1.3f);

                // base.Initialize runs after the fields above are filled. Equipment and spells
                // follow it, and InitEquipment's InitWeaponAnimations reads animators, which are
                // inherited.
                base.Initialize();

                InitEquipment();
                InitSpells();
            }
        }

        private void InitCc()
        {
            if (cc == null)
            {
                cc = gameObject.GetComponent<CharacterController>();
                if (cc == null)
                {
                    cc = gameObject.AddComponent<CharacterController>();
                }
            }
        }

        public void InitCharacterController(float stepOffset, float slopeLimit)
        {
            // Works before Initialize because InitCc creates or finds the CharacterController on
            // demand.
            InitCc();
            cc.stepOffset = stepOffset;
            cc.slopeLimit = slopeLimit;
        }

        public MountPoints GetMountPoints()
        {
            return mountPoints;
        }

        /// <summary>
        /// Mounts the hero's equipment (body parts and weapons) and sets the animations of the weapon.
        /// </summary>
        public void InitEquipment()
        {
            // Old weapon objects are destroyed first so repeated calls replace the weapons rather
            // than adding more. Each field is cleared at once, so it stays null if mounting fails.
            if (Weapon1 != null)
            {
                Destroy(Weapon1.gameObject);
                Weapon1 = null;
            }
            if (Weapon2 != null)
            {
                Destroy(Weapon2.gameObject);
                Weapon2 = null;
            }

            GameCardEquipment weapon = Hero.GetCurrentEquipment(XQConsts.EquipSlots.WeaponPrimary);
            GameCardEquipment shield = Hero.GetCurrentEquipment(XQConsts.EquipSlots.WeaponSecondary);
            // Body parts and weapons are mounted in separate try blocks, so a failure in one still
            // lets the other mount. Errors are only logged, and a weapon that fails leaves its
            // field null.
            try
            {
                HeroInitializer.MountEquipments(gameObject, Hero);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error mounting hero equipment: " + ex);
            }
            try
            {
                if (weapon != null)
                {
                    Weapon1 = LevelHelper.MountWeapon(gameObject, mountPoints, LevelHelper.GetEquipmentMountPoint(weapon), weapon);
                }
                if (shield != null)
                {
                    Weapon2 = LevelHelper.MountWeapon(gameObject, mountPoints, LevelHelper.GetEquipmentMountPoint(shield), shield);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error mounting hero weapons: " + ex);
            }

            // Animations, stats and speed are recomputed after mounting because the equipped
            // weapon feeds all three.
            InitWeaponAnimations(weapon);
            InitCharacterStats();
            UpdateSpeedFactor();
        }

        private void InitWeaponAnimations(GameCardEquipment weapon)
        {
            // A weapon without an AnimationCategory, or no weapon at all, uses the "Unarmed" set,
            // which loads from Resources at "Animations/Hero/Unarmed".
            string category = (weapon != null && !string.IsNullOrEmpty(weapon.AnimationCategory)) ? weapon.AnimationCategory : "Unarmed";
            AnimatorOverrideController controller = Resources.Load<AnimatorOverrideController>("Animations/Hero/" + category);
            // When the resource is missing, the animators keep their current controller, and the
            // animation table below is built from an empty override controller.
            if (controller == null)
            {
                LogHelper.LogDebug("Hero animations not found: " + category);
                controller = new AnimatorOverrideController();
            }
            else if (animators != null)
            {
                foreach (Animator animator in animators)
                {
                    animator.runtimeAnimatorController = controller;
                }
            }

            // A fresh CharAnimations is built on every equipment change, so lengths such as
            // "Roll-Forward" and the attack clips follow the current weapon.
            animations = new CharAnimations();
            animations.Init(controller, weapon);
        }

        public void InitSpells()
        {
            // Creates the input engine itself so that spells can be bound before Initialize has
            // run.
            if (inputEngine == null)
            {
                inputEngine = new InputEngine();
            }
            inputEngine.InitSpells(Hero.Spells);
        }

        public void InitHeroLight(bool isEnabled, float range, float intensity, float y)
        {
            // The light is created once as a child of the hero; later calls only change its
            // height, range, intensity and visibility.
            if (heroLight == null)
            {
                heroLight = LevelPrefabs.CreateInstance<Light>("GameScene/Lights", "HERO_LIGHT", transform);
            }
            heroLight.transform.localPosition = new Vector3(0f, y, 0f);
            heroLight.range = range;
            heroLight.intensity = intensity;
            heroLight.gameObject.SetActive(isEnabled);
        }

        public void SetBoneSize(bool big)
        {
            if (Visual != null)
            {
                Visual.transform.localScale = Vector3.one * (big ? BIG_BONE_SIZE : 1f);
            }
        }

        #endregion

        #region Char Base

        public override float ColliderRadius
        {
            // cc must be set, through Initialize or InitCharacterController, before either
            // collider size is read.
            get { return cc.radius; }
        }

        public override float ColliderHeight
        {
            get { return cc.height; }
        }

        /// <summary>
        /// Number of attacks in sequence of the current weapon.
        /// </summary>
        public override int MaxAttackOptions
        {
            get
            {
                // Falls back to a single attack when animations, char or weapon are missing.
                if (animations == null || Char == null || Char.Weapon == null)
                {
                    return 1;
                }
                string attackName = Char.Weapon.IsRanged ? "AttackRange" : "Attack";
                int count = 0;
                // Counts consecutive clips Attack1, Attack2 and so on (AttackRange1… for ranged
                // weapons), stopping at the first one with no length, up to 4. With Attack1 and
                // Attack2 present and Attack3 missing the result is 2; with none present it is
                // still 1.
                while (count < 4 && animations.GetTargetLength(attackName + (count + 1)) > 0)
                {
                    count++;
                }
                return Math.Max(1, count);
            }
        }

        public override LayerMask AttackTargetMask
        {
            get { return XQContext.Layers.HeroAttackTargetMask; }
        }

        public override LayerMask AttackMeleeIgnoreMask
        {
            get { return XQContext.Layers.HeroAttackIgnoreMask; }
        }

        public override LayerMask SpellEnemyTargetMask
        {
            get { return XQContext.Layers.HeroSpellEnemyTargetMask; }
        }

        public override LayerMask SpellEnemyIgnoreTargetMask
        {
            get { return XQContext.Layers.HeroSpellEnemyIgnoreMask; }
        }

        public override LayerMask SpellAllyTargetMask
        {
            get { return XQContext.Layers.HeroSpellAllyTargetMask; }
        }

        public override LayerMask SpellAllyIgnoreTargetMask
        {
            get { return XQContext.Layers.HeroSpellAllyIgnoreMask; }
        }

        protected override WeaponTrail WeaponTrail
        {
            get { return Weapon1 != null ? Weapon1.Trail : null; }
        }

        /// <summary>
        /// The enemy (or breakable) to attack: the closest one in front of the hero, the current target first.
        /// </summary>
        protected override GameObject GetAutoTarget(bool isRangedAttack, bool isSpell)
        {
            // Melee values are the default; a spell overrides them even when isRangedAttack is
            // also true.
            float distance = GetMeleeAttackDistance();
            float angle = MELEE_TARGET_ANGLE;
            if (isSpell)
            {
                distance = XQConsts.CharParams.DefaultSpellAttackDistance;
                angle = XQConsts.CharParams.SightAngle;
            }
            else if (isRangedAttack)
            {
                distance = GetRangedAttackDistance();
                angle = XQConsts.CharParams.BaseRangedAttackAngle;
            }

            // The target already held by the TargetController is passed along as the preferred
            // choice.
            GameObject preferredTarget = targetController != null ? targetController.CurrentTarget : null;
            return AIUtils.GetClosestAttackTarget(transform, XQConsts.CharParams.SightOffset, angle, distance,
                isSpell ? SpellEnemyTargetMask : AttackTargetMask, XQConsts.CharParams.TargetOffset,
                isSpell ? SpellEnemyIgnoreTargetMask : AttackMeleeIgnoreMask,
                !isRangedAttack && !isSpell, preferredTarget, isRangedAttack);
        }

        protected override void SetCurrentTarget(GameObject autoTarget)
        {
            if (targetController != null)
            {
                targetController.SetCurrentTarget(autoTarget);
            }
        }

        public override Vector3 GetProjectileSpawnPosition(ProjectileStats stats, Vector3 targetPosition)
        {
            // Without stats the projectile starts at the hero's feet.
            if (stats == null)
            {
                return transform.position;
            }
            // A ground area spell spawns on the ground at the target position, and
            // GroundFollowHero spawns on the ground under the hero.
            if (stats.IsArea && stats.ProjectileSpawnPosition == GameCardSpell.ProjectilePositions.Ground)
            {
                return GetProjectileSpawnPositionOnGround(stats, targetPosition);
            }
            if (stats.IsArea && stats.ProjectileSpawnPosition == GameCardSpell.ProjectilePositions.GroundFollowHero)
            {
                return GetProjectileSpawnPositionOnGround(stats, transform.position);
            }

            // This offset is local to the hero. With height 2 and radius 0.5, a non-area
            // projectile starts at (0, 1.4, 0.25) in front of the chest and an area one at (0, 1,
            // 0). ProjectileSpawnOffset is then added, and TransformPoint applies the hero's
            // position, rotation and scale.
            Vector3 offset = new Vector3(0f, !stats.IsArea ? ColliderHeight * 0.7f : ColliderHeight * 0.5f,
                !stats.IsArea ? ColliderRadius * 0.5f : 0f);
            offset += stats.ProjectileSpawnOffset;
            return transform.TransformPoint(offset);
        }

        /// <summary>
        /// Locks the hero while an attack or a cast plays; after an attack the next one of the sequence follows.
        /// </summary>
        public override IEnumerator LockMovementAndAttack(float lockTime, bool isAttack, string lockAttackId)
        {
            // Weapons count as attacking only while the lock of an attack lasts, not during a
            // cast.
            canAction = false;
            SetWeaponsAttacking(isAttack);
            yield return new WaitForSeconds(lockTime);
            // A newer attack changes attackId, so this older lock neither releases actions nor
            // advances the sequence; that is left to the newer lock.
            if (lockAttackId == null || attackId == lockAttackId)
            {
                canAction = true;
                SetWeaponsAttacking(false);
                if (isAttack)
                {
                    // attackOption cycles through 0 to MaxAttackOptions - 1: with 3 attacks it
                    // goes 0, 1, 2, 0.
                    attackOption++;
                    if (attackOption >= MaxAttackOptions)
                    {
                        attackOption = 0;
                    }
                    StartCoroutine(CheckSequentialAttacks(attackId));
                }
            }
        }

        private void SetWeaponsAttacking(bool isAttacking)
        {
            if (Weapon1 != null)
            {
                Weapon1.IsAttacking = isAttacking;
            }
            if (Weapon2 != null)
            {
                Weapon2.IsAttacking = isAttacking;
            }
        }

        public override void UpdateSpeedFactor()
        {
            // Without a char the factor is 1. The animator receives the same factor so that step
            // animations match the movement speed.
            speedFactor = Char != null ? Char.GetMoveSpeedFactor() : 1f;
            animatorSetFloat("MoveSpeedFactor", speedFactor);
        }

        #endregion

        #region Update

        protected override void Update()
        {
            // Before initialization there is no input engine or CharacterController to use.
            if (!isInitialized)
            {
                return;
            }

            // The base update runs even while the hero is dead or held in a cutscene.
            RunBaseUpdate();

            if (IsDead || isIdleCutscene)
            {
                return;
            }

            inputEngine.Update();

            // A roll, cast or attack starts only when the hero is free, grounded, not rolling and
            // not stunned. Within one frame a roll wins over a cast and a cast over an attack.
            if (canAction && isGrounded && !isRolling && !IsStunned)
            {
                if (inputEngine.InputRoll)
                {
                    StartPausableCoroutine(FrontRoll());
                }
                else if (inputEngine.InputCast)
                {
                    Cast(inputEngine.CastOption);
                }
                else if (inputEngine.InputAttack)
                {
                    Attack();
                }
            }

            // Movement runs even when actions are blocked, so rolling motion and falling go on
            // during locks.
            UpdateMovement();
        }

        protected override void FixedUpdate()
        {
            // Grounding is sampled on the physics step; Update reads the last sampled value.
            CheckForGrounded();
        }

        /// <summary>
        /// Moves with the input (relative to the camera view), rolls ahead, or falls to the ground below.
        /// </summary>
        protected void UpdateMovement()
        {
            Vector3 move = Vector3.zero;
            if (isRolling)
            {
                move = transform.forward * ROLL_SPEED_FACTOR;
            }
            else if (canAction && !IsStunned)
            {
                Vector3 input = new Vector3(inputEngine.InputHorizontal, 0f, inputEngine.InputVertical);
                // Caps diagonal input: (1, 0, 1) becomes (0.707, 0, 0.707), so moving diagonally
                // is not faster, while smaller stick values keep their reduced speed.
                if (input.sqrMagnitude > 1f)
                {
                    input.Normalize();
                }
                move = ToCameraView(input);
                if (move != Vector3.zero)
                {
                    // The hero turns at once to face the move direction; with no input it keeps
                    // its facing.
                    transform.rotation = Quaternion.LookRotation(move);
                }
            }

            // A roll keeps the facing direction and ignores the stick. With runSpeed 4 and
            // speedFactor 1.25, full input gives 5 units per second and a roll 7.5.
            Vector3 velocity = move * runSpeed * speedFactor;
            // The speed is taken before gravity is added, so falling alone does not play the walk
            // animation.
            float moveSpeed = velocity.magnitude;
            if (!isGrounded)
            {
                // Gravity is a fixed downward speed, not an acceleration, and it is applied only
                // while a grounding check says the hero is above the ground.
                velocity.y = -XQConsts.CharParams.Gravity;
            }
            // No Move call is made when there is no input and no fall.
            if (velocity != Vector3.zero)
            {
                cc.Move(velocity * Time.deltaTime);
            }

            animatorSetFloat("MoveSpeed", moveSpeed);
            animatorSetBool("Moving", moveSpeed > 0f);
            if (sounds != null)
            {
                sounds.Update(velocity);
            }
        }

        private static Vector3 ToCameraView(Vector3 input)
        {
            Camera mainCamera = Camera.main;
            if (mainCamera == null)
            {
                return input;
            }
            Vector3 forward = mainCamera.transform.forward;
            forward.y = 0f;
            // A camera looking straight down has no horizontal forward, so the raw input is used
            // as world axes.
            if (forward.sqrMagnitude < 0.0001f)
            {
                return input;
            }
            forward.Normalize();
            // This is forward turned 90 degrees clockwise seen from above: for forward (0, 0, 1),
            // right is (1, 0, 0). With the camera facing +x, pushing up moves the hero toward +x.
            Vector3 right = new Vector3(forward.z, 0f, -forward.x);
            return forward * input.z + right * input.x;
        }

        /// <summary>
        /// Grounded when the environment is right below the hero (or there is nothing below to fall on).
        /// </summary>
        protected void CheckForGrounded()
        {
            RaycastHit hit;
            // The ray starts above the feet so that it still hits ground that sits slightly above
            // them, such as a step or a slope.
            Vector3 origin = transform.position + Vector3.up * GROUND_CHECK_OFFSET;
            if (Physics.Raycast(origin, Vector3.down, out hit, GROUND_CHECK_OFFSET + GROUND_CHECK_DISTANCE,
                XQContext.Layers.EnvironmentMask))
            {
                isGrounded = hit.distance <= GROUND_CHECK_OFFSET + GROUND_TOLERANCE;
            }
            else
            {
                // Ground more than 2 units below, or no environment below at all, counts as
                // grounded, so the hero never falls into an empty void.
                isGrounded = true;
            }
        }

        #endregion

        #region Actions

        protected void Attack()
        {
            // Without a weapon the attack input does nothing.
            if (Char.Weapon == null)
            {
                return;
            }
            if (Char.Weapon.IsRanged)
            {
                AttackRanged();
            }
            else
            {
                AttackMelee();
            }
        }

        /// <summary>
        /// Casts the spell bound to the cast button castOption (1 to 8); a toggle spell is switched on or off.
        /// </summary>
        protected void Cast(int castOption)
        {
            // The state is checked again here because Cast is callable apart from Update's own
            // check.
            if (!canAction || !isGrounded || Hero.Spells == null)
            {
                return;
            }

            // The first spell bound to the button is used; passive spells are never cast.
            GameCardSpell spell = Hero.Spells.FirstOrDefault(x => x.ButtonBinding == castOption);
            if (spell == null || spell.IsPassive)
            {
                return;
            }

            // A toggle spell only flips its flag, without the IsCastable check or CastSpell.
            if (spell.IsToggle)
            {
                spell.IsToggleActive = !spell.IsToggleActive;
            }
            else if (spell.IsCastable(Hero))
            {
                CastSpell(spell, castOption);
            }
        }

        public virtual IEnumerator FrontRoll()
        {
            isRolling = true;
            canAction = false;
            animatorSetTrigger("RollTrigger");

            // The lock lasts as long as the weapon set's "Roll-Forward" clip, or
            // DefaultRollDuration when that clip is missing or has no length.
            float rollLength = animations != null ? animations.GetTargetLength("Roll-Forward") : 0f;
            if (rollLength <= 0f)
            {
                rollLength = XQConsts.CharParams.DefaultRollDuration;
            }
            yield return new WaitForSeconds(rollLength);

            isRolling = false;
            canAction = true;
        }

        public void StopMoving()
        {
            animatorSetFloat("MoveSpeed", 0f);
            animatorSetBool("Moving", false);
            if (sounds != null)
            {
                sounds.StopStepsSounds();
            }
        }

        /// <summary>
        /// Keeps the hero idle (no input) while a cutscene or a dialogue plays.
        /// </summary>
        public void SetIdleCutscene(bool isIdle)
        {
            isIdleCutscene = isIdle;
            if (isIdle)
            {
                // Only animator values and step sounds are reset. Movement needs no stop, because
                // Update no longer reads input while the hero is idle.
                StopMoving();
            }
            animatorSetBool("IdleCutscene", isIdle);
        }

        /// <summary>
        /// Brings the dead hero back with full health and magic.
        /// </summary>
        public void Revive()
        {
            // HP and MP are restored to the maxima computed at this moment, before
            // InitCharacterStats runs.
            Char.Status = XQConsts.CharStatuses.Normal;
            Char.HPCurrent = Char.GetMaxHealthPoints();
            Char.MPCurrent = Char.GetMaxMagicPoints();
            // A roll cut short by death would otherwise leave the hero rolling and unable to act.
            isRolling = false;
            canAction = true;
            animatorSetBool("IsDead", false);
            animatorSetTrigger("RecoverTrigger");
            InitCharacterStats();
        }

        #endregion
    }
}
