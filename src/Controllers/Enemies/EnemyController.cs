/*
 * Drives one spawned enemy or ally character: it builds the visual, colliders, nav agent, nav
 * obstacle and AI stats, then runs a per-frame state machine keyed on aiStatus. Generate adds the
 * subclass component and calls Init, which must run before Activate gives the AI a status; until
 * then ShouldUpdate keeps Update idle. Each status hands movement to one behaviour object (wander,
 * follow, pursue, fallback, flee, charge) and switches status from that object's reached or
 * completed flags, from target death and from periodic target rescans. StopAgent and ResumeAgent
 * trade the NavMeshAgent for a carving NavMeshObstacle around attacks, so the agent and obstacle
 * are never both meant to be running. Death goes through Kill and KillEffect, and allies that
 * auto-revive later come back through RecoverFromDeath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DMM;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Actions;
using Zenvodor.XQuestARPG1.Controllers.Spells;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Effects;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies {
    /// <summary>
    /// Subclasses set per-enemy visuals and flags by overriding the virtual properties, such as the
    /// ally flags, MoveSpeedFactor, the animation switches and the static trap or tower flags, and
    /// by overriding SetupVisual.
    /// </summary>
    public abstract class EnemyController : CharBaseController {
        /// <summary>
        /// Seconds of accumulated frame time between target rescans in RecalculateTarget; the
        /// rescan runs once the counter goes strictly above this value.
        /// </summary>
        private const float RECALCULATE_TARGET_TIME = 2;

        #region Instance Members

        /// <summary>
        /// Built in InitEnemy from this controller and the Enemy data, and refreshed by
        /// UpdateSpeedFactor; the AI behaviours read their distances and speeds from it.
        /// </summary>
        public AIStats Stats;
        /// <summary>
        /// May be null; the sight and distance wake checks in Update only run when it is set and
        /// the matching disabled flag is false.
        /// </summary>
        public EnemySpawnProperties SpawnProperties;
        [HideInInspector] public Rigidbody rb;
        [HideInInspector] public NavMeshAgent agent;
        [HideInInspector] public CapsuleCollider charCollider;
        /// <summary>
        /// Only switched on or off here, in Kill, KillEffect, StopCompletely and
        /// EnableAgentFromDeath, and null-checked each time; this class never assigns it.
        /// </summary>
        [HideInInspector] public CapsuleCollider triggerCollider;
        /// <summary>
        /// Added only for real enemies and for quest or evoked allies; main allies leave it null,
        /// so every use is null-checked.
        /// </summary>
        [HideInInspector] public NavMeshObstacle obstacle;
        protected float checkSightInterval = 0.5f;
        protected float checkDistanceInterval = 0.5f;
        /// <summary>
        /// Minimum seconds between spell attempts; checkSpellTime only grows while the AI is in an
        /// active status, so time spent idle or wandering does not count toward it.
        /// </summary>
        protected float checkSpellInterval = 2f;
        protected AIFollow follow;
        protected AIWander wander;
        protected AIPursue pursue;
        protected AILookAt lookAt;
        protected AIFallback fallback;
        protected AIFlee flee;
        protected AICharge charge;
        /// <summary>
        /// The current character to chase, attack or cast at; it is reassigned by the sight and
        /// range scans, by CheckSpellConditions for enemy-targeted spells and by charges, and
        /// cleared by CheckTargetDead.
        /// </summary>
        protected CharBaseController attackTarget;
        protected DissolveEffect dissolver;
        /// <summary>
        /// Sight, distance and spell timers grow with Time.deltaTime and reset to zero when their
        /// check runs, so each check fires at most once per interval.
        /// </summary>
        protected float checkSightTime = 0;
        protected float checkTargetTime = 0;
        protected float checkSpellTime = 0;
        /// <summary>
        /// Seconds since the last attack, capped near the cooldown; an attack is allowed once it
        /// reaches Enemy.GetAttackCooldown().
        /// </summary>
        protected float attackTime = 0;
        protected float recalculateTargetTime = 0;
        /// <summary>
        /// Set right after an attack so that the next frame in Attack status tries a fallback move
        /// before anything else.
        /// </summary>
        protected bool checkFallback = false;
        [HideInInspector] public bool IsPaused = false;
        /// <summary>
        /// Counts calls to CancelCurrentAttack that found an attack in progress.
        /// </summary>
        [HideInInspector] public int CancelledAttacksCount;
        /// <summary>
        /// Waypoints for the follow behaviour; when non-null, Activate(Follow) uses
        /// AITargetDestination instead of AIFollow.
        /// </summary>
        protected List<GameObject> targetDestinations;
        protected bool destroyOnReachDestination = false;
        /// <summary>
        /// Current AI state; None means inactive, and ShouldUpdate then skips the whole Update.
        /// </summary>
        [HideInInspector] public AIStatuses aiStatus = AIStatuses.None;

        protected EnemyController() {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Char cast to Enemy; the cast throws if Char holds another character type.
        /// </summary>
        public Enemy Enemy {
            get { return (Enemy) Char; }
        }

        [HideInInspector]
        public virtual bool IsAllyMain {
            get { return false; }
        }

        [HideInInspector]
        public virtual bool IsAllyQuest {
            get { return false; }
        }

        [HideInInspector]
        public virtual bool IsAllyEvoked {
            get { return false; }
        }

        /// <summary>
        /// True for any of the three ally kinds; it selects the ally branches in collider setup,
        /// target loss, spell mana checks, flee and target recalculation.
        /// </summary>
        [HideInInspector]
        public virtual bool IsAllyAny {
            get { return IsAllyMain || IsAllyQuest || IsAllyEvoked; }
        }

        /// <summary>
        /// Auto-revive allies are never destroyed on death; Update counts down their death timer
        /// and brings them back.
        /// </summary>
        [HideInInspector]
        public virtual bool IsAutoRevive {
            get { return IsAllyMain; }
        }

        /// <summary>
        /// The enemy type turned into a string, with no other parts added to it.
        /// </summary>
        [HideInInspector]
        public virtual string CacheKey {
            get { return string.Empty + Enemy.EnemyType; }
        }

        [HideInInspector]
        public virtual float MoveSpeedFactor {
            get { return 1; }
        }

        /// <summary>
        /// Attack animation count, used by LockMovementAndAttack to cycle attackOption.
        /// </summary>
        [HideInInspector]
        public override int MaxAttackOptions {
            get { return Enemy.AvailableAttacksCount; }
        }

        [HideInInspector]
        public virtual bool AnimUseWalkAsRun {
            get { return false; }
        }

        /// <summary>
        /// True only when an animator with a non-humanoid avatar is present.
        /// </summary>
        [HideInInspector]
        public virtual bool AnimUseIdleAsStun {
            get {
                return mainAnimator != null && mainAnimator.avatar != null && !mainAnimator.avatar.isHuman;
            }
        }

        [HideInInspector]
        public virtual bool AnimEnableRootMotion {
            get { return false; }
        }

        /// <summary>
        /// An enemy whose MoveSpeed is exactly zero; false when Enemy is null.
        /// </summary>
        [HideInInspector]
        public bool IsStaticEnemy {
            get { return Enemy != null && Enemy.MoveSpeed == 0; }
        }

        [HideInInspector]
        public virtual bool IsStaticTrap {
            get { return false; }
        }

        [HideInInspector]
        public virtual bool IsStaticTower {
            get { return false; }
        }

        #endregion

        #region Init

        /// <summary>
        /// controllerType must derive from EnemyController, or the cast of the added component
        /// throws; the component is initialised at once, so the returned controller is ready for
        /// Activate.
        /// </summary>
        public static EnemyController Generate(GameObject enemyGo, Enemy enemy, Type controllerType, EnemySpawnProperties spawnProperties) {
            // Type: BearController / BalrogController / etc.
            EnemyController enemyController = (EnemyController) enemyGo.AddComponent(controllerType);
            // Initialization with main controller methods
            enemyController.Init(enemyGo, enemy, spawnProperties);
            return enemyController;
        }

        /// <summary>
        /// Order matters: Char is set first because InitVisual looks up the prefab through Enemy,
        /// and InitEnemy reads Visual's collider and scale.
        /// </summary>
        public virtual void Init(GameObject enemyGo, 
                                 Enemy enemy, EnemySpawnProperties spawnProperties) {
            // Set the enemy and init visual
            Char = enemy;
            SpawnProperties = spawnProperties;
            // Places the visual at the logic object's origin as a child, so the logic object's
            // position must already be set.
            InitVisual(enemyGo);
            InitEnemy();
            // Must be called after all initialization for the use of GetComponent tools... Setup each enemy
            SetupVisual();
        }

        /// <summary>
        /// Subclasses visual config each enemy individually
        /// </summary>
        protected virtual void SetupVisual() {
        }

        /// <summary>
        /// Init the visual result instance (prefab visual), move it to the logic game object (need a position already set before this call)
        /// </summary>
        public virtual void InitVisual(GameObject enemyGo) {
            // Instantiate the char visual
            GameObject enemyPrefab = LevelPrefabs.GetEnemyPrefab(Enemy);
            // Parented to the logic object so the visual moves and turns with it; the local
            // position is zeroed right after.
            Visual = (GameObject) Instantiate(enemyPrefab, enemyGo.transform);
            Visual.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Create a mecanim(.overrideController) animator with the enemy prefab animations
        /// </summary>
        public void InitAnimations(AnimatorOverrideController controller) {
            // Must be after the map load, because this operation is very costly (~90ms)
            animations = new CharAnimations();
            // The animation set is built from the override controller and the enemy data, and
            // weapon effects are attached afterwards.
            animations.Init(this, controller, Enemy);
            // Weapon effects?
            sounds.InitWeaponEffects(this);
        }

        /// <summary>
        /// Builds the physical and AI parts of the enemy; it runs after InitVisual because it
        /// copies the visual's capsule collider and scale, and it ends by resetting aiStatus to
        /// None so nothing moves until Activate.
        /// </summary>
        protected virtual void InitEnemy() {
            agent = gameObject.GetComponent<NavMeshAgent>();
            // The agent stays off here and again at the end; Activate turns it on once the AI gets
            // a status.
            agent.enabled = false;
            rb = gameObject.GetComponent<Rigidbody>();
            // Add collider, if none
            charCollider = gameObject.GetComponent<CapsuleCollider>();
            if (charCollider == null)
                charCollider = gameObject.AddComponent<CapsuleCollider>();
            // Add Dissolve Effect
            dissolver = gameObject.AddComponent<DissolveEffect>();
            // Set collider and remove visual capsule collider (if any)
            CapsuleCollider modelCollider = Visual.GetComponent<CapsuleCollider>();
            // Without a capsule on the visual, the root collider keeps its own or default size, no
            // obstacle is added and agent.radius is left unchanged.
            if (modelCollider != null) {
                // Copies the model capsule onto the root, scaled by the visual's local scale: for
                // example radius 0.5 with scale x 2 gives 1, and height 2 with scale y 1.5 gives
                // 3.
                charCollider.height = modelCollider.height * Visual.transform.localScale.y;
                charCollider.radius = modelCollider.radius * Visual.transform.localScale.x;
                charCollider.center = modelCollider.center * Visual.transform.localScale.y;
                charCollider.direction = modelCollider.direction;
                if (IsAllyAny) {
                    agent.radius = 0.4f; // allies region is to low!!! 
                } else {
                    // Caps the agent radius at 1, so a radius-1.5 capsule still gets an agent
                    // radius of 1.
                    agent.radius = Math.Min(1, ColliderRadius);
                }
                // Set Obstacle (Enemy) - Stop when attack on melee
                if (IsCharEnemy || IsAllyQuest || IsAllyEvoked) {
                    // Built disabled; StopAgent turns it on while the enemy stands to attack, so
                    // moving characters path around it, and ResumeAgentCoroutine turns it off
                    // again before the agent moves.
                    obstacle = gameObject.AddComponent<NavMeshObstacle>();
                    obstacle.shape = NavMeshObstacleShape.Capsule;
                    // Enemies get 0.6 of the collider radius and quest or evoked allies 0.7;
                    // height and center are scaled by 0.7 as well.
                    obstacle.radius = charCollider.radius * (!IsAllyQuest
                            && !IsAllyEvoked ? 0.6f : 0.7f);
                    obstacle.center = charCollider.center * 0.7f;
                    obstacle.height = charCollider.height * 0.7f;
                    // Carving cuts a hole in the nav mesh, but only once the obstacle has stayed
                    // within 0.05 units for 0.3 seconds.
                    obstacle.carving = true;
                    obstacle.carveOnlyStationary = true;
                    obstacle.carvingTimeToStationary = 0.3f;
                    obstacle.carvingMoveThreshold = 0.05f;
                    obstacle.enabled = false;
                }
                // Removing the copied model capsule leaves the root capsule as the single body
                // collider.
                Destroy(modelCollider);
            } else {
                Debug.LogError("ATTENTION! The enemy visual is missing the capsule collider: " + Visual.name);
            }
            // Char blob
            InitCharacterBlob(charCollider.center.x, 0.02f, charCollider.center.z, 1);
            // Ai Stats
            Stats = new AIStats(this, Enemy);
            // Wander Distance (override by spawn properties)
            if (SpawnProperties != null && SpawnProperties.WanderDistance > 0)
                Stats.WanderDistance = SpawnProperties.WanderDistance;
            // Char Stats
            InitCharacterStats();
            // Init method from base controller
            Initialize();
            // Mobile shader for all renderers
            GameUtils.ApplyMobileDiffuseColorShader(Visual);
            // Enable animator
            animatorSetEnabled(true);
            // NavMeshAgent
            agent.enabled = false;
            // Resets aiStatus to None so the enemy stays inert until Activate is called.
            aiStatus = AIStatuses.None;
            animatorSetFloat("MoveSpeedFactor", MoveSpeedFactor);
            // It is already a map icon...
            if (!IsAllyAny) {
                // Icon name "enemy" for normal enemy
                string icon = "enemy";
                // Icons: enemy_boss, enemy_leader, enemy
                if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.boss || Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss)
                    icon = "enemy_boss";
                else if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.leader)
                    icon = "enemy_leader";
                // Create default minimap icon
                LevelHelper.CreateMinimapIcon(gameObject, icon, false, false, null, null, null);
            }
        }

        #endregion

        #region Main Methods

        /// <summary>
        /// Wake up the enemy to fight.
        /// If attacker is not null, pursue it.
        /// If not, follow the player from distance (for ally)
        /// </summary>
        public virtual void Activate(AIStatuses status) {
            Activate(status, null);
        }

        /// <summary>
        /// Sets the status and creates that status's behaviour object; any status other than None
        /// also enables the animator and the agent. Exceptions are logged rather than thrown, so a
        /// failed activation can leave the status set with no behaviour object.
        /// </summary>
        public virtual void Activate(AIStatuses status, CharBaseController target) {
            try {
                aiStatus = status;
                if (aiStatus != AIStatuses.None) {
                    animatorSetEnabled(true);
                    if (agent != null)
                        agent.enabled = true;
                }
                if (aiStatus == AIStatuses.Wander) {
                    // Start wandering
                    wander = new AIWander();
                    wander.Init(this, Stats);
                } else if (aiStatus == AIStatuses.Idle) {
                    // nothing :D
                } else if (aiStatus == AIStatuses.Pursue) {
                    // Start pursuing
                    attackTarget = target != null ? target : GameScene.Instance.heroController;
                    // Starts at three quarters of the cooldown, so the first attack can come a
                    // quarter-cooldown after pursuit begins: a 2 s cooldown starts at 1.5 s and
                    // needs 0.5 s more.
                    attackTime = Enemy.GetAttackCooldown() * 0.75f;
                    pursue = new AIPursue();
                    pursue.Init(this, Stats, attackTarget);
                } else if (aiStatus == AIStatuses.Follow) {
                    // Start following
                    if (HasTargetDestination) {
                        // With waypoints set the ally walks the route; otherwise it follows
                        // target, which may be null.
                        follow = new AITargetDestination();
                        ((AITargetDestination) follow).Init(this, Stats, targetDestinations);
                    } else {
                        follow = new AIFollow();
                        follow.Init(this, Stats, target);
                    }
                }
            } catch (Exception ex) {
                LogHelper.LogDebug("Error activating enemy: " + ex);
            }
        }

        /// <summary>
        /// Call it in the visual script for attack detection (InsideRadar).
        /// </summary>
        public virtual void WakeUp(CharBaseController attacker) {
            // Allies scan the ally layer, so an ally wakes other allies and an enemy wakes other
            // enemies.
            LayerMask enemyMask = XQContext.Layers.EnemyMask;
            if (this is AllyController)
                enemyMask = XQContext.Layers.AllyMask;

            // Self pursuit, if sleeping
            if (aiStatus == AIStatuses.None || aiStatus == AIStatuses.Wander
                || aiStatus == AIStatuses.Idle || aiStatus == AIStatuses.Follow)
                Activate(AIStatuses.Pursue, attacker);

            // Check surrounding
            List<CharBaseController> surrounding = AIUtils.GetCharactersInRange(transform, XQConsts.CharParams.SightOffset, 
                15, enemyMask, false);

            // Wake up others if sleeping
            foreach (CharBaseController surroundController in surrounding) {
                // Enemies only
                if (!(surroundController is EnemyController))
                    continue;

                EnemyController enemyController = (EnemyController) surroundController;
                // Neighbours already fighting, fleeing or following are left alone; only those in
                // None, Wander or Idle are pulled into pursuit. This differs from the self check
                // above, which also wakes a following character.
                if (enemyController.aiStatus != AIStatuses.None && enemyController.aiStatus != AIStatuses.Wander
                    && enemyController.aiStatus != AIStatuses.Idle)
                    continue;

                // Wake up!
                enemyController.Activate(AIStatuses.Pursue, attacker);
            }
        }

        #endregion

        #region Char Base Methods

        /// <summary>
        /// Ability has ally target types for Enemy spells only.
        /// </summary>
        public override LayerMask AttackTargetMask {
            get { return XQContext.Layers.EnemyAttackTargetMask; }
        }

        /// <summary>
        /// Mask of melee attack ignore (optimize melee collision).
        /// Used on CheckAttackCollision method to ignore walls.
        /// </summary>
        public override LayerMask AttackMeleeIgnoreMask {
            get { return XQContext.Layers.EnemyAttackIgnoreMask; }
        }

        /// <summary>
        /// Mask for enemy spell selection.
        /// </summary>
        public override LayerMask SpellEnemyTargetMask {
            get { return XQContext.Layers.EnemySpellEnemyTargetMask; }
        }

        /// <summary>
        /// Mask for enemy spell collisions.
        /// </summary>
        public override LayerMask SpellEnemyIgnoreTargetMask {
            get { return XQContext.Layers.EnemySpellEnemyIgnoreMask; }
        }

        /// <summary>
        /// Mask for enemy spell selection.
        /// </summary>
        public override LayerMask SpellAllyTargetMask {
            get { return XQContext.Layers.EnemySpellAllyTargetMask; }
        }

        /// <summary>
        /// Mask for enemy spell collisions.
        /// </summary>
        public override LayerMask SpellAllyIgnoreTargetMask {
            get { return XQContext.Layers.EnemySpellAllyIgnoreMask; }
        }

        /// <summary>
        /// Virtual default values subclasses may change; the wake and target scans in this class
        /// read Stats instead of these.
        /// </summary>
        public virtual float SightAngle {
            get { return 90; }
        }

        public virtual float SightDistance {
            get { return 12; }
        }

        public virtual float WakeDistance {
            get { return 8; }
        }

        /// <summary>
        /// Direction 2 is Unity's Z axis, so a capsule lying along Z is as tall as its diameter:
        /// radius 0.5 gives a height of 1.
        /// </summary>
        public override float ColliderHeight {
            get {
                if (charCollider.direction == 2)
                    return charCollider.radius * 2;
                return charCollider.height;
            }
        }

        /// <summary>
        /// For a Z-axis capsule the reach is half its length or its radius, whichever is larger:
        /// height 3 and radius 0.5 give 1.5.
        /// </summary>
        public override float ColliderRadius {
            get {
                if (charCollider.direction == 2)
                    return Math.Max(charCollider.height / 2, charCollider.radius);
                return charCollider.radius;
            }
        }

        /// <summary>
        /// Ground-spawned area projectiles use the ground helper; every other non-null stats object
        /// gets an offset from the body in local space, and null stats give the transform position
        /// itself.
        /// </summary>
        public override Vector3 GetProjectileSpawnPosition(ProjectileStats stats, Vector3 targetPosition) {
            Vector3 projSpawnPos = transform.position;
            // Calculate and set spawn position for the ranged weapon
            if (stats != null) {
                if (stats.IsArea && stats.ProjectileSpawnPosition == GameCardSpell.ProjectilePositions.Ground) {
                    // Ground Spawn
                    projSpawnPos = GetProjectileSpawnPositionOnGround(stats, targetPosition);
                } else {
                    // Spawn the projectile on the position
                    GameObject charPosition = new GameObject();
                    // A temporary child turns the local offset into a world point that follows the
                    // character's facing, and it is destroyed once read.
                    charPosition.transform.SetParent(transform, false);
                    // Projectile position
                    Vector3 offset = new Vector3(0, !stats.IsArea ? ColliderHeight * 0.7f : ColliderHeight * 0.5f, 
                        !stats.IsArea ? ColliderRadius * 0.5f : 0);
                    // Example: ColliderHeight 2 and ColliderRadius 0.5 give a non-area offset of
                    // (0, 1.4, 0.25) in front of the chest, or (0, 1, 0) for an area spell, before
                    // ProjectileSpawnOffset is added.
                    offset += stats.ProjectileSpawnOffset;
                    charPosition.transform.localPosition += offset;
                    projSpawnPos = charPosition.transform.position;
                    Destroy(charPosition);
                }
            }
            return projSpawnPos;
        }

        /// <summary>
        /// Enemies aim at their current attackTarget whatever the attack type.
        /// </summary>
        protected override GameObject GetAutoTarget(bool isRangedAttack, bool isSpell) {
            return (attackTarget != null) ? attackTarget.gameObject : null;
        }

        /// <summary>
        /// Get some required values.
        /// </summary>
        protected override WeaponTrail WeaponTrail {
            get { return null; }
        }

        /// <summary>
        /// Detect when the animation begins to unlock 
        ///   the attack and movement mecanim.
        /// </summary>
        public override IEnumerator LockMovementAndAttack(float lockTime, bool isAttack, string lockAttackId) {
            // Blocks new actions for lockTime; it is unlocked only when this coroutine's attack is
            // still the current one, or when no id was given.
            canAction = false;
            // Enemy use root motion
            if (AnimEnableRootMotion)
                animatorApplyRootMotion(true);
            // If CancelCurrentAttack cleared attackId meanwhile, the id check below fails and this
            // run leaves the unlock to the coroutine the cancel started.
            yield return new WaitForSeconds(lockTime);
            // Just if the same
            if (lockAttackId == null || attackId == lockAttackId) {
                // Unlock
                canAction = true;
                // Visual (enemy LERP force mov)
                Visual.transform.localPosition = Vector3.zero;
                Visual.transform.localRotation = Quaternion.identity;
                animatorApplyRootMotion(false);
                // Next attack option
                if (isAttack) {
                    // Cycles through the attack animations: with 3 options attackOption goes 0, 1,
                    // 2, then back to 0; with one option it stays 0.
                    int numAttacks = MaxAttackOptions;
                    if (numAttacks > 1) {
                        attackOption++;
                        if (attackOption >= numAttacks)
                            attackOption = 0;
                    } else {
                        attackOption = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Empty override: enemies keep their target in attackTarget instead.
        /// </summary>
        protected override void SetCurrentTarget(GameObject autoTarget) {
        }

        #endregion

        #region Update

        /// <summary>
        /// !!!!! Force overriding process !!!!!
        /// </summary>
        protected override void Update() {
            // Ally resurrect at home
            if (IsAutoRevive && Enemy.Status == XQConsts.CharStatuses.Dead) {
                // Ally Timer to revive
                Enemy.DeathTimer -= Time.deltaTime;
                // Revive?
                if (Enemy.DeathTimer <= 0) {
                    // Ally revive
                    Enemy.DeathTimer = 0;
                    // The revived ally starts fresh but with half its HP removed, and it plays the
                    // recover animation before its agent comes back.
                    Enemy.InitForNewGame();
                    Enemy.RemoveHalfHP();
                    // Recover from death
                    RecoverFromDeath();
                }
                // While an auto-revive ally is dead, nothing but the death timer runs.
                return;
            }
            // If Not enemy status is Start, character is null, is not visible or player is dead, skip update.
            if (!ShouldUpdate())
                return;
            // Recover Status & Conditions
            RunBaseUpdate();
            // The attack timer and spell timer keep counting while stunned, because the stun
            // return comes after them.
            if (attackTime < Enemy.GetAttackCooldown())
                attackTime += Time.deltaTime;
            // Spell time between casts
            if (aiStatus != EnemyController.AIStatuses.Idle && aiStatus != EnemyController.AIStatuses.Wander
                && aiStatus != AIStatuses.None && checkSpellTime < checkSpellInterval)
                checkSpellTime += Time.deltaTime;
            // Cannot update if stunned
            if (IsStunned)
                return;
            // Movement animation is driven by the agent's speed, negated during fallback so the
            // move plays backwards; Attack and Idle leave the animator values alone.
            if (aiStatus != EnemyController.AIStatuses.Attack && aiStatus != EnemyController.AIStatuses.Idle) {
                if (aiStatus == AIStatuses.Fallback)
                    animatorSetFloat("MoveSpeed", -agent.velocity.magnitude);
                else
                    // Move speed to activate enemy move animation
                    animatorSetFloat("MoveSpeed", agent.velocity.magnitude);
                animatorSetBool("Moving", (agent.velocity.magnitude != 0));
                animatorSetFloat("MoveSpeedFactor", MoveSpeedFactor);
            }
            // Wandering, check if the player is in sight or get close. Lair.
            if (aiStatus == AIStatuses.Wander || aiStatus == AIStatuses.Idle) {
                // WakeUp by Sight detection
                if (SpawnProperties != null && !SpawnProperties.WakeSightDisabled) {
                    // Sight checks run every checkSightInterval seconds; a hit wakes this enemy
                    // and its neighbours through WakeUp, which switches status to Pursue.
                    checkSightTime += Time.deltaTime;
                    if (checkSightTime >= checkSightInterval) {
                        checkSightTime = 0;
                        attackTarget = GetTargetInSight();
                        if (attackTarget != null) {
                            WakeUp(attackTarget);
                        }
                    }
                }
                // WakeUp by Distance detection
                if (aiStatus == AIStatuses.Wander || aiStatus == AIStatuses.Idle)
                    if (SpawnProperties != null && !SpawnProperties.WakeDistanceDisabled) {
                        // Runs only if the sight check above did not already wake the enemy this
                        // frame.
                        checkTargetTime += Time.deltaTime;
                        if (checkTargetTime >= checkDistanceInterval) {
                            checkTargetTime = 0;
                            attackTarget = GetTargetInRange(false, false);
                            if (attackTarget != null) {
                                WakeUp(attackTarget);
                            }
                        }
                    }
                // Wander
                if (wander != null)
                    wander.Update();
            }
            // A flee check runs on frames where HP was lost and actions are free; AIFlee.Init
            // decides if fleeing starts. hasLostHP is cleared only at the end of a full update, so
            // a hit taken during a stun or early return is still seen on the next full frame.
            if (aiStatus != AIStatuses.Charging && aiStatus != AIStatuses.Flee && !IsAllyAny
                    && hasLostHP && canAction) {
                // Check flee behaviour first
                flee = new AIFlee();
                // On a failed Init the new flee object is dropped, so the current status carries
                // on.
                if (flee.Init(this, Stats, attackTarget)) {
                    aiStatus = AIStatuses.Flee;
                    if (agent.isStopped)
                        ResumeAgent();
                } else {
                    flee = null;
                }
            }
            // New AI Controller
            if (aiStatus == AIStatuses.Flee && flee != null) {
                // Controller
                flee.Update();
                // Finish when leave battle
                if (flee.HasReachedTarget) {
                    // After fleeing, the enemy goes back to pursuit if it has a pursue behaviour,
                    // or else idles.
                    flee = null;
                    if (pursue != null) {
                        aiStatus = AIStatuses.Pursue;
                        if (agent.isStopped)
                            ResumeAgent();
                    } else {
                        aiStatus = AIStatuses.Idle;
                    }
                }
            }
            // Following allies try a spell first; while a spell starts, the follow and scan steps
            // are skipped for this frame.
            if (aiStatus == AIStatuses.Follow && follow != null && !CheckCastSpell()) {
                // WakeUp by Sight detection
                checkSightTime += Time.deltaTime;
                if (checkSightTime >= checkSightInterval) {
                    checkSightTime = 0;
                    attackTarget = GetTargetInSight();
                    if (attackTarget != null) {
                        // A target found in sight switches at once to a new pursuit, and the
                        // distance check below is skipped because the status is no longer Follow.
                        aiStatus = AIStatuses.Pursue;
                        pursue = new AIPursue();
                        pursue.Init(this, Stats, attackTarget);
                    }
                }
                // WakeUp by Distance detection
                if (aiStatus == AIStatuses.Follow) {
                    checkTargetTime += Time.deltaTime;
                    if (checkTargetTime >= checkDistanceInterval) {
                        checkTargetTime = 0;
                        attackTarget = GetTargetInRange(false, false);
                        if (attackTarget != null) {
                            aiStatus = AIStatuses.Pursue;
                            pursue = new AIPursue();
                            pursue.Init(this, Stats, attackTarget);
                        }
                    }
                }
                // On arrival the agent stops; on a waypoint route the ally is then destroyed or
                // fully stopped, while a plain follow just waits until the target moves again.
                if (aiStatus == AIStatuses.Follow) {
                    follow.Update();
                    if (follow.HasReachedTarget) {
                        // Stop agent in position
                        if (!agent.isStopped)
                            StopAgent();
                        animatorSetFloat("MoveSpeed", 0);
                        animatorSetBool("Moving", false);
                        // Reached the final destination
                        if (HasTargetDestination) {
                            if (destroyOnReachDestination)
                                Destroy(gameObject);
                            else {
                                StopCompletely();
                            }
                        }
                    } else {
                        if (agent.isStopped)
                            ResumeAgent();
                    }
                }
            }
            // New AI Controller
            if (aiStatus == AIStatuses.Pursue && pursue != null) {
                // A dead or lost target ends pursuit through CheckTargetDead; a started spell
                // replaces this frame's movement.
                if (!CheckTargetDead() && !CheckCastSpell()) {
                    // Controller
                    pursue.Update();
                    // Reached target?
                    if (pursue.HasReachedTarget) {
                        // In melee range: stop, face the target and switch to Attack status.
                        BeginAttackOrSpellStatus(false);
                    } else {
                        // Is the NavAgent Stoped?
                        if (agent.isStopped)
                            ResumeAgent();
                        RecalculateTarget();
                    }
                }
            } else if (aiStatus == AIStatuses.Attack) { // New AI Controller
                // Each frame in Attack status does at most one of: re-pursue, attack, fallback
                // check or spell check, and only while canAction is true.
                if (!CheckTargetDead()) {
                    // Enter here after attack delay
                    if (canAction) {
                        animatorSetFloat("MoveSpeed", 0);
                        animatorSetBool("Moving", false);
                        // Look at target
                        if (lookAt != null)
                            lookAt.Update();
                        // Target move away?
                        if (!pursue.HasArrived(true)) {
                            // Restart pursuit
                            aiStatus = AIStatuses.Pursue;
                            ResumeAgent();
                            // No casting?
                            if (pursue == null && attackTarget != null) {
                                pursue = new AIPursue();
                                pursue.Init(this, Stats, attackTarget);
                            }
                        // Attack?
                        } else if (attackTime >= Enemy.GetAttackCooldown()) {
                            // Attack resets attackTime, so the next attack waits a full cooldown.
                            Attack();
                            // Check fallback behaviours next frame
                            checkFallback = true;
                        } else if (checkFallback) {
                            // Check fallback first
                            checkFallback = false;
                            // AIFallback.Init decides if the enemy backs away; this runs once per
                            // attack, since checkFallback is cleared first.
                            fallback = new AIFallback();
                            if (fallback.Init(this, Stats, attackTarget)) {
                                aiStatus = AIStatuses.Fallback;
                                // Resume agent
                                if (agent.isStopped)
                                    ResumeAgent();
                            } else {
                                fallback = null;
                            }
                            
                        } else {
                            // Between attacks the free frames are used to try a spell.
                            CheckCastSpell();
                        }
                    }
                    // Runs even while the attack animation locks actions, so the target can still
                    // be switched mid-attack.
                    RecalculateTarget();
                }
            } else if (aiStatus == AIStatuses.Fallback) {
                // Fallback ends either by returning to pursuit once complete or by attacking
                // straight away when the behaviour says so.
                if (!CheckTargetDead() && !CheckCastSpell()) {
                    fallback.Update();
                    // Ends fallback?
                    if (fallback.IsCompleted) {
                        fallback = null;
                        // Restart pursuit
                        aiStatus = AIStatuses.Pursue;
                        if (pursue == null)
                            pursue = new AIPursue();
                        pursue.Init(this, Stats, attackTarget);
                    } else if (fallback.ShouldAttack) {
                        // Goes straight to attack status without re-checking range; the next
                        // Attack frame re-pursues if the target is out of reach.
                        fallback = null;
                        BeginAttackOrSpellStatus(false);
                    } else {
                        // Look at target
                        if (lookAt != null)
                            lookAt.Update();
                        RecalculateTarget();
                    }
                }
            } else if (aiStatus == AIStatuses.Spell) {
                // Enter here after cast delay
                if (canAction && !CheckTargetDead()) {
                    // Once the cast has unlocked actions, pursuit resumes on attackTarget, which a
                    // spell may have changed.
                    aiStatus = AIStatuses.Pursue;
                    if (pursue == null)
                        pursue = new AIPursue();
                    pursue.Init(this, Stats, attackTarget);
                }
            } else if (aiStatus == AIStatuses.Charging) {
                // A charge runs until its point is reached and then goes back to pursuit, unless
                // the target is gone.
                charge.Update();
                // Continue walking to the random position...
                if (charge.HasReachedTarget && !CheckTargetDead()) {
                    aiStatus = AIStatuses.Pursue;
                    if (pursue == null)
                        pursue = new AIPursue();
                    pursue.Init(this, Stats, attackTarget);
                }
            }
            // Reset lost HP?
            hasLostHP = false;
        }

        /// <summary>
        /// At most one spell is tried per interval: the interval resets as soon as the check
        /// begins, whether or not a spell is cast. Spells are scanned in list order and the first
        /// that passes casts, so earlier spells get first chance.
        /// </summary>
        private bool CheckCastSpell() {
            if (Enemy.Spells != null && Enemy.Spells.Count > 0 && checkSpellTime >= checkSpellInterval) {
                checkSpellTime = 0;
                float now = Time.time;
                // Passive spells are skipped; allies also skip spells they lack mana for, while
                // enemies ignore mana.
                for (int i = 0; i < Enemy.Spells.Count; i++) {
                    GameCardSpell spell = Enemy.Spells[i];
                    // An AILastCastTime of 0 means never cast, so the cooldown check is passed;
                    // otherwise the spell waits until strictly more than CooldownTime seconds have
                    // gone by.
                    if (spell.IsPassive)
                        continue;
                    // Ally/Main Check Only: mana cost
                    if (IsAllyAny && Char.MPCurrent < spell.MagicCost)
                        continue;
                    // Check cooldown
                    if (spell.AILastCastTime != 0 && (now - spell.AILastCastTime) <= spell.CooldownTime)
                        continue;
                    // Cast
                    if (spell.EnemySpellStats.CastPct > 0 && (XQGameContext.Rnd.Next(1, 101) < spell.EnemySpellStats.CastPct)
                            && CheckSpellConditions(spell)) {
                        // The cast roll draws 1 to 100 and must be below CastPct: with CastPct 30,
                        // rolls 1 to 29 pass, a 29 in 100 chance. The spell slot passed on is the
                        // list index plus one.
                        CastSpell(spell, i + 1);
                        spell.AILastCastTime = now;
                        // Each cast lowers its own chance: CastPct 40 with 10 removed per use goes
                        // 40, 30, 20 and so on, and at 0 or below the spell is never tried again.
                        spell.EnemySpellStats.CastPct -= spell.EnemySpellStats.CastPctRemovedPerUse;
                        // Change status
                        BeginAttackOrSpellStatus(true);
                        // Casting also restarts the attack cooldown.
                        attackTime = 0;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks a target exists and that the spell would be useful. For enemy-targeted spells the
        /// found target also becomes attackTarget, even if a later check rejects the spell.
        /// </summary>
        private bool CheckSpellConditions(GameCardSpell spell) {
            CharBaseController targetController = null;
            bool check = false;
            // Found a target to cast spell only!
            if (spell.AITarget == GameCardSpell.SpellTargets.Enemy) {
                // Searches within the spell's AIDistance on the spell enemy mask; the Ally branch
                // uses the spell ally mask instead.
                targetController = GetTargetForSpellInRange(true, spell.AIDistance);
                attackTarget = targetController;
                check = targetController != null;
            } else if (spell.AITarget == GameCardSpell.SpellTargets.Ally) {
                targetController = GetTargetForSpellInRange(false, spell.AIDistance);
                check = targetController != null;
            } else {
                check = true;
            }
            if (check) {
                // Summons are refused while this character already has summons in the scene.
                if (spell.MainEffect.EffectType == GameCardSpell.EffectTypes.Summon || 
                    spell.MainEffect.EffectType == GameCardSpell.EffectTypes.SummonAllyTimed) {
                    // Avoid summon when there is already one
                    if (GameScene.Instance.HasSummons(Char.CharId))
                        return false;
                } else if (spell.MainEffect.EffectType == GameCardSpell.EffectTypes.RestoreHP) {
                    // Heals are allowed only when an ally target was found at 70% health or less.
                    if (targetController == null || targetController.Char.GetCurrentHealthPct() > 70)
                        return false;
                } else {
                    // For other spells, the first over-time effect is found; if the target already
                    // has an effect of that type the cast is refused, so damage or heal over time
                    // is not stacked. Untargeted spells have no target and pass.
                    GameCardSpellEffect spellEffect = spell.Effects
                        .Where(x => x.Length == GameCardSpell.SpellLengths.OverTime)
                        .FirstOrDefault();
                    // Check effect over time
                    if (spellEffect != null && targetController != null && 
                            targetController.Char.HasSpellEffectByType(spellEffect.EffectType))
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Run as a pausable coroutine, so the charge can start after a wind-up delay.
        /// </summary>
        public void BeginCharge(GameCardSpell spell, GameCardSpellEffect effect, float startDelay) {
            StartPausableCoroutine(BeginChargeDelayed(spell, effect, startDelay));
        }

        /// <summary>
        /// Picks a charge point after the delay and puts the AI into Charging; a failure sets Idle.
        /// </summary>
        private IEnumerator BeginChargeDelayed(GameCardSpell spell, GameCardSpellEffect effect, float startDelay) {
            yield return new WaitForSeconds(startDelay);
            try {
                // Charges look for targets up to 2.5 times the wake distance; with none found, the
                // enemy charges 20 units straight ahead.
                attackTarget = GetTargetInRange(false, true);
                Vector3 position = transform.position;
                if (attackTarget != null)
                    position = attackTarget.transform.position;
                else
                    position = transform.position + transform.forward * 20;
                // Sample 5
                if (NavMesh.SamplePosition(position, out NavMeshHit navMeshHit, 5, NavMesh.AllAreas)) {
                    // The point is snapped to the nav mesh within 5 units; if no mesh point is
                    // that close, no charge starts and the status stays as it was.
                    position = navMeshHit.position;
                    charge = new AICharge();
                    charge.Init(this, Stats, position);
                    aiStatus = AIStatuses.Charging;
                }
            } catch (Exception ex) {
                aiStatus = AIStatuses.Idle;
                LogHelper.LogDebug("Enemy error starting charge. " + ex);
            }
        }

        /// <summary>
        /// Stopping the agent also turns on the obstacle, so others path around the attacker; a new
        /// look-at behaviour turns it toward the target, and with no target the old look-at is
        /// kept.
        /// </summary>
        private void BeginAttackOrSpellStatus(bool isSpell) {
            aiStatus = isSpell ? AIStatuses.Spell : AIStatuses.Attack;
            // Stop agent
            if (!agent.isStopped)
                StopAgent();
            animatorSetFloat("MoveSpeed", 0);
            animatorSetBool("Moving", false);
            // Look at target
            if (attackTarget != null) {
                lookAt = new AILookAt();
                lookAt.Init(this, attackTarget.gameObject);
            }
        }

        /// <summary>
        /// Handles a missing, destroyed or dead target by leaving combat: allies go back to
        /// following and enemies to wandering, or to idling if they never had a wander behaviour.
        /// The target, pursuit and fallback are cleared.
        /// </summary>
        private bool CheckTargetDead() {
            if (attackTarget == null || attackTarget.gameObject == null || attackTarget.IsDead) {
                if (IsAllyAny)
                    aiStatus = AIStatuses.Follow;
                else
                    aiStatus = wander == null ? AIStatuses.Idle : AIStatuses.Wander;
                attackTarget = null;
                pursue = null;
                fallback = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every 2 seconds of combat, enemies rescan at twice the wake distance; allies keep their
        /// target. With no target found the enemy stops pursuit and goes back to wander or idle.
        /// </summary>
        private void RecalculateTarget() {
            try {
                // Enemy target is always the player or patrol target
                if (IsAllyAny)
                    return;
                // Recalculate enemy target above the time interval
                recalculateTargetTime += Time.deltaTime;
                // Pursue only
                if (recalculateTargetTime > RECALCULATE_TARGET_TIME) {
                    recalculateTargetTime = 0;
                    // CalculateBestTarget strongly favours the current target, so a switch is rare
                    // while it stays in range.
                    attackTarget = GetTargetInRange(true, false);
                    if (attackTarget == null) {
                        pursue = null;
                        aiStatus = wander == null ? AIStatuses.Idle : AIStatuses.Wander;
                    }
                    // A new pursue behaviour is made only when the chosen target differs from the
                    // one being pursued, or when there is none.
                    if (attackTarget != null && (pursue == null || attackTarget != pursue.target)) {
                        aiStatus = AIStatuses.Pursue;
                        // Change pursue target
                        pursue = new AIPursue();
                        pursue.Init(this, Stats, attackTarget);
                    }
                }
            } catch (Exception ex) {
                LogHelper.LogDebug("Error recalculating target: " + ex);
            }
        }

        /// <summary>
        /// Inactive, dead or paused characters skip the state machine; ShouldUpdate is checked
        /// after the auto-revive branch, so dead allies still count down.
        /// </summary>
        protected bool ShouldUpdate() {
            if (aiStatus == AIStatuses.None)
                return false;
            if (Enemy.Status == XQConsts.CharStatuses.Dead)
                return false;
            if (IsPaused)
                return false;
            return true;
        }

        /// <summary>
        /// Used to disable the enemy movimentation and movement.
        /// </summary>
        public virtual void SetPaused(bool isPaused) {
            // Pausing uses the same stop path as attacks, so the obstacle is turned on; resuming
            // waits two frame ends through the coroutine.
            IsPaused = isPaused;
            if (IsPaused) {
                StopAgent();
                animatorSetFloat("MoveSpeed", 0);
                animatorSetBool("Moving", false);
            } else {
                ResumeAgent();
            }
        }

        /// <summary>
        /// Toggling the agent off and on re-places it on the nav mesh; the path is cleared only if
        /// that worked, and the obstacle is turned off so the two do not run together.
        /// </summary>
        public virtual void RefreshAgent() {
            try {
                // Disable/Enable nav agent
                agent.enabled = false;
                agent.enabled = true;
                if (agent.isActiveAndEnabled) {
                    agent.ResetPath();
                }
                // Obstacle
                if (obstacle != null)
                    obstacle.enabled = false;
            } catch (Exception ex) {
                LogHelper.LogDebug("Error refresh agent: " + ex);
            }
        }

        /// <summary>
        /// Stop the enemy agent : used mainly for attack issues :D
        /// </summary>
        protected virtual void StopAgent() {
            // Clears the path, stops the agent and stops it driving the transform, then turns the
            // carving obstacle on; exceptions, such as from an agent not on the mesh, are logged.
            try {
                if (agent != null && agent.enabled) {
                    agent.ResetPath();
                    agent.isStopped = true;
                    agent.updatePosition = false; // For allies
                    agent.updateRotation = false; // For allies
                }
                // Obstacle to avoid allies walk over enemy post (Activated players were passing through enemies)
                if (obstacle != null && !obstacle.enabled)
                    obstacle.enabled = true;
            } catch (Exception ex) {
                LogHelper.LogDebug("Error when stop enemy agent: " + ex);
            }
        }

        /// <summary>
        /// Resume the agent after the StopAgent method.
        /// </summary>
        protected void ResumeAgent() {
            // Runs on StartCoroutine rather than the pausable helper.
            StartCoroutine(ResumeAgentCoroutine());
        }

        /// <summary>
        /// Turns the obstacle off first, waits two frame ends, then re-enables the agent and clears
        /// its path; it also sets canAction to true, so calling it unlocks actions.
        /// </summary>
        protected virtual IEnumerator ResumeAgentCoroutine() {
            // Turning the obstacle off before the agent comes back means the two are not active
            // together.
            if (obstacle != null && obstacle.enabled)
                obstacle.enabled = false;
            // Wait for new position
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // Continue
            try {
                canAction = true;
                if (agent != null && agent.enabled) {
                    // Refresh the agent (to avoid the enemy to stop walking after attacks, to chase again)
                    agent.enabled = false;
                    agent.enabled = true;
                    // After the off and on toggle the agent moves and turns the transform again;
                    // its path is empty until a behaviour sets a destination.
                    agent.isStopped = false;
                    agent.updatePosition = true;
                    agent.updateRotation = true;
                    agent.ResetPath();
                }
            } catch (Exception ex) {
                LogHelper.LogDebug("Error when resume enemy agent: " + ex);
            }
        }

        /// <summary>
        /// Uses the ranged attack when the stats mark the enemy as ranged, and otherwise melee,
        /// after resetting the cooldown timer.
        /// </summary>
        public void Attack() {
            attackTime = 0;
            if (Stats.IsAttackRanged) {
                AttackRanged();
            } else {
                AttackMelee();
            }
        }

        /// <summary>
        /// Kill the enemy agent and destroy it.
        /// Ally ai: Stop attributes and agent, set map icon to none.
        /// </summary>
        public virtual void Kill() {
            // Gotta Kill’em All!
            try {
                // Shuts down AI, agent, colliders and obstacle at once and removes child
                // projectiles; auto-revive allies keep their map icon. Each stage catches and logs
                // its own errors, so the death effect still starts if cleanup fails.
                aiStatus = AIStatuses.None;
                // Disable nav agent
                SetAgentEnabled(false);
                // Remove collider
                charCollider.enabled = false;
                // Trigger Collider
                if (triggerCollider != null)
                    triggerCollider.enabled = false;
                if (obstacle != null)
                    obstacle.enabled = false;
                // Stop active projectiles
                ProjectileController[] projectiles = GetComponentsInChildren<ProjectileController>();
                if (projectiles != null && projectiles.Length > 0) {
                    foreach (ProjectileController projectile in projectiles) {
                        if (projectile != null && projectile.gameObject != null)
                            Destroy(projectile.gameObject);
                    }
                }
                // Only characters that stay dead lose their map icon.
                if (!IsAutoRevive) {
                    // Remove fixed map icon                
                    DMMapIcon mapIcon = GetComponent<DMMapIcon>();
                    if (mapIcon != null)
                        Destroy(mapIcon);
                }
            } catch (Exception ex) {
                LogHelper.LogDebug("Error in enemy kill: " + ex);
            }
            // Kill Effect
            try {
                // Pausable, so the death sequence stops while the game is paused.
                StartPausableCoroutine(KillEffect());
            } catch (Exception ex) {
                LogHelper.LogDebug("Error in enemy kill: " + ex);
            }
        }

        /// <summary>
        /// One frame after Kill it repeats the shutdown, so anything re-enabled in between is
        /// turned off again, then starts the death animation.
        /// </summary>
        protected virtual IEnumerator KillEffect() {
            yield return new WaitForEndOfFrame();
            try {
                aiStatus = AIStatuses.None;
                // Disable nav agent
                SetAgentEnabled(false);
                // Remove collider
                charCollider.enabled = false;
                // Trigger Collider
                if (triggerCollider != null)
                    triggerCollider.enabled = false;
                if (obstacle != null)
                    obstacle.enabled = false;
                // Death Animation
                animatorSetBool("IsDead", true);
                animatorSetTrigger("DeathTrigger");
            } catch (Exception ex) {
                LogHelper.LogDebug("Error in enemy kill effect: " + ex);
            }
            // Auto-revive allies stop here and lie dead until Update revives them; others dissolve
            // after 2 s for towers or 3 s otherwise, and are destroyed 1.1 s later.
            if (!IsAutoRevive) {
                float delayTime = IsStaticTower ? 2f : 3f;
                yield return new WaitForSeconds(delayTime);
                // Dissolve
                try {
                    GameUtils.ApplyMobileDissolveShader(Visual);
                    dissolver.Dissolve();
                } catch (Exception ex) {
                    LogHelper.LogDebug("Error in enemy kill effect: " + ex);
                }
                // Destroy
                yield return new WaitForSeconds(1.1f);
                try {
                    // Destroying the root also removes the visual and any other children.
                    Destroy(gameObject);
                } catch (Exception ex) {
                    LogHelper.LogDebug("Error in enemy kill effect: " + ex);
                }
            }
        }

        /// <summary>
        /// Called by Update when an auto-revive ally's death timer runs out; it plays the recover
        /// animation and turns the agent back on later.
        /// </summary>
        public virtual void RecoverFromDeath() {
            try {
                // Respawn..
                animatorSetBool("IsDead", false);
                animatorSetTrigger("RecoverTrigger");
                StartPausableCoroutine(EnableAgentFromDeath());
            } catch (Exception ex) {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Waits 1.15 s for the recover animation, then puts the ally back in Follow with its
        /// colliders and agent active.
        /// </summary>
        public virtual IEnumerator EnableAgentFromDeath() {
            // Wait the recover mecanim...
            yield return new WaitForSeconds(1.15f);
            try {
                // Follow with no follow behaviour does nothing in Update until Activate makes one.
                aiStatus = AIStatuses.Follow;
                // Enemy Collider back
                charCollider.enabled = true;
                if (triggerCollider != null)
                    triggerCollider.enabled = true;
                // Activate agent
                SetAgentEnabled(true);
                // Refresh agent to avoid bug of not moving again
                RefreshAgent();
            } catch (Exception ex) {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Auto-revive allies keep the agent component enabled and only stop it moving the
        /// transform; other characters have the agent turned fully on or off.
        /// </summary>
        private void SetAgentEnabled(bool enabled) {
            if (IsAutoRevive) {
                agent.updatePosition = enabled;
                agent.updateRotation = enabled;
            } else {
                agent.enabled = enabled;
            }
        }

        /// <summary>
        /// Turns on or off every renderer object whose name matches an item, ignoring case and
        /// including inactive children.
        /// </summary>
        protected void ActivateRenderer(GameObject parent, bool active, params string[] items) {
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in renderers) {
                if (items.Contains(renderer.gameObject.name, StringComparer.CurrentCultureIgnoreCase))
                    renderer.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Hides every renderer object whose name is not in exceptions; names compare ignoring
        /// case.
        /// </summary>
        protected void DeactivateAllRenderers(GameObject parent, params string[] exceptions) {
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in renderers) {
                if (!exceptions.Contains(renderer.gameObject.name, StringComparer.CurrentCultureIgnoreCase))
                    renderer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys renderer objects that are inactive in themselves; children hidden only through
        /// an inactive parent are kept.
        /// </summary>
        protected void DestroyInactiveRenderers(GameObject parent) {
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in renderers) {
                if (!renderer.gameObject.activeSelf)
                    Destroy(renderer.gameObject);
            }
        }

        /// <summary>
        /// With a pct percent chance, turns on one item chosen at random and returns its index;
        /// otherwise returns -1 and changes nothing.
        /// </summary>
        protected int RandomActivateRenderer(GameObject parent, int pct, params string[] items) {
            bool random = XQGameContext.RndPct(pct);
            if (random) {
                int itemRnd = XQGameContext.Rnd.Next(items.Length);
                string item = items[itemRnd];
                ActivateRenderer(parent, true, item);
                return itemRnd;
            }
            return -1;
        }

        /// <summary>
        /// Only active renderers are searched; each one with the given name keeps a single material
        /// picked at random from its own list.
        /// </summary>
        protected void RandomMaterial(GameObject parent, string rendererName) {
            Renderer[] renderers = parent.GetComponentsInChildren<Renderer>(false);
            foreach (Renderer renderer in renderers) {
                if (renderer.gameObject.name.Equals(rendererName, StringComparison.CurrentCultureIgnoreCase)) {
                    // Replaces the material array with one material, so a renderer with three
                    // materials ends up with one.
                    if (renderer.materials != null && renderer.materials.Length > 0)
                        renderer.materials = new[] { renderer.materials[XQGameContext.Rnd.Next(renderer.materials.Length)] };
                }
            }
        }

        #endregion

        #region Debug

        /// <summary>
        /// Empty, so DebugDraw is not called from here.
        /// </summary>
        private void OnDrawGizmos() {
        }

        /// <summary>
        /// Draws a blue 45-degree melee cone from one unit above the origin and, for ranged
        /// enemies, a red cone for the ranged angle and distance.
        /// </summary>
        private void DebugDraw() {
            if (aiStatus == AIStatuses.None)
                return;
            if (transform != null && Stats != null) {
                // Melee
                AIUtils.DrawLineOfSight(transform, new Vector3(0, 1, 0), 45, GetMeleeAttackDistance(), 
                        Color.blue, false);
                // Ranged
                if (Stats.IsAttackRanged)
                    AIUtils.DrawLineOfSight(transform, Stats.AttackPivotOffset, Stats.RangedAttackAngle,
                        Stats.RangedAttackDistance, Color.red, false);
            }
        }

        #endregion

        #region New Controller

        /// <summary>
        /// NOTE: Do not call base.CheckStunned() always, it has calls to animator...!
        /// </summary>
        public override void CheckStunned() {
            // Towers never react to stun; other characters do so only while alive and active, and
            // the agent is stopped or resumed to match.
            if (IsStaticTower)
                return;
            if (!IsDead && aiStatus != AIStatuses.None) {
                base.CheckStunned();
                // Stop the agent if stunned
                if (IsStunned)
                    StopAgent();
                else
                    ResumeAgent();
            }
        }

        /// <summary>
        /// Reloads stats from the enemy data, then lets follow, wander and pursue apply the new
        /// move speeds.
        /// </summary>
        public override void UpdateSpeedFactor() {
            // Update enemy stats, in case of some stats changed
            if (!IsDead && aiStatus != AIStatuses.None) {
                // Recoup enemy status
                Stats.UpdateStats(Enemy);
                // Update ally move speed
                if (follow != null)
                    follow.UpdateSpeedFactor();
                // Update wander speed
                if (wander != null)
                    wander.UpdateSpeedFactor();
                // Update pursue speed
                if (pursue != null)
                    pursue.UpdateSpeedFactor();
            }
        }

        /// <summary>
        /// Sums the absolute velocity components, so (3, 0, 4) gives 7, not the length 5; 0 without
        /// an agent.
        /// </summary>
        public float GetCurrentVelocity() {
            if (agent != null) {
                Vector3 velocity = agent.velocity;
                return Math.Abs(velocity.x) + Math.Abs(agent.velocity.y) + Math.Abs(agent.velocity.z);
            }
            return 0;
        }

        /// <summary>
        /// Pushes the character along force over time in world space with an easing tween, on x and
        /// z only.
        /// </summary>
        public void AddForcePositional(Vector3 force, float time) {
            try {
                // Detect Wall...
                Vector3 rayPos = transform.position;
                rayPos.y += 0.5f;
                Vector3 rayDirection = force.normalized;
                // The ray starts half a unit up and stops short by 0.8 of the collider radius:
                // force length 5 and radius 1 give a 4.2-unit ray.
                float rayDistance = force.magnitude - ColliderRadius * 0.8f;
                int rayMask = (int) XQContext.Layers.EnemyCollisionMask;
                if (Physics.Raycast(rayPos, rayDirection, out RaycastHit hit, rayDistance, rayMask)) {
                    // On hitting a wall the push is cut to end at the hit point, flattened to the
                    // ground plane.
                    force = hit.point - transform.position;
                    force.y = 0;
                }
                // Apply Force
                Hashtable moveByHash = new Hashtable();
                // Only x and z are tweened; the y of force is not applied.
                moveByHash.Add("x", force.x);
                moveByHash.Add("z", force.z);
                moveByHash.Add("time", time);
                moveByHash.Add("easetype", iTween.EaseType.easeOutQuint);
                moveByHash.Add("space", Space.World);
                iTween.MoveBy(gameObject, moveByHash);
            } catch (Exception ex) {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Sinks the character by its tallest renderer half-height, never less than 0.4, and tweens
        /// it back up with an elastic ease.
        /// </summary>
        public void SpawnFromTheGround(float time) {
            try {
                Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(false);
                // With no active renderer, Max throws and the catch logs it, so the character is
                // not moved.
                float bY = renderers.Max(x => x.bounds.extents.y); 
                // If are so low, add a max size to display
                if (bY < 0.4f)
                    bY = 0.4f;
                Vector3 startPos = transform.position;
                // Example: a half-height of 1.2 drops the character by 1.2 units and then raises
                // it 1.2 over time.
                startPos.y -= bY;
                transform.position = startPos;
                Hashtable moveByHash = new Hashtable();
                moveByHash.Add("y", bY);
                moveByHash.Add("time", time);
                moveByHash.Add("easetype", iTween.EaseType.easeOutElastic);
                moveByHash.Add("space", Space.World);
                iTween.MoveBy(gameObject, moveByHash);
            } catch (Exception ex) {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Only acts while an attack id is set; clearing the id keeps a running lock from unlocking
        /// as if its attack had finished.
        /// </summary>
        public void CancelCurrentAttack() {
            if (!string.IsNullOrEmpty(attackId)) {
                // Ensure time after end attack
                attackId = null;
                CancelledAttacksCount++;
                // The name-based stop targets the lock coroutine before a short replacement lock
                // is started.
                StopCoroutine("LockMovementAndAttack");
                // Just to force cooldown
                attackTime = Enemy.GetAttackCooldown();
                // The replacement lock frees actions after 0.4 s; with attackTime at the cooldown,
                // the next attack can start right away.
                StartPausableCoroutine(LockMovementAndAttack(0.4f, false, null));
            }
        }

        /// <summary>
        /// Looks for attack targets in the stats' view cone, using the melee ignore mask for the
        /// line-of-sight test, and picks one by weighted chance.
        /// </summary>
        protected CharBaseController GetTargetInSight() {
            List<CharBaseController> detectedEnemies = AIUtils.GetCharactersInSight(transform, Stats.ViewPivotOffset,
                Stats.ViewFOV, Stats.ViewDistance, AttackTargetMask, XQConsts.CharParams.TargetOffset,
                AttackMeleeIgnoreMask, false, true);
            // Return any target                    
            if (detectedEnemies != null && detectedEnemies.Count > 0) {
                AITarget bestTarget = CalculateBestTarget(detectedEnemies, true);
                return bestTarget == null ? null : bestTarget.Controller;
            }
            return null;
        }

        /// <summary>
        /// Example with WakeDistance 8: a wake check scans 8 units, a target recalculation 16 and a
        /// charge 20; the charging value replaces the doubled one.
        /// </summary>
        protected CharBaseController GetTargetInRange(bool isCalculatingTarget, bool isCharging) {
            // Wake distance for enemy only (ally are really focused)
            float wakeDistance = Stats.WakeDistance;
            if (isCalculatingTarget)
                wakeDistance *= 2;
            if (isCharging)
                wakeDistance = Stats.WakeDistance * 2.5f;
            // Check surrounding
            List<CharBaseController> detectedEnemies = AIUtils.GetCharactersInRange(transform, Stats.ViewPivotOffset, 
                wakeDistance, AttackTargetMask, false);
            // Return any target
            if (detectedEnemies != null && detectedEnemies.Count > 0) {
                AITarget bestTarget = CalculateBestTarget(detectedEnemies, true);
                return bestTarget == null ? null : bestTarget.Controller;
            }
            return null;
        }

        /// <summary>
        /// Searches for spell targets within the given distance on the spell enemy or spell ally
        /// mask, then picks one by weighted chance.
        /// </summary>
        protected CharBaseController GetTargetForSpellInRange(bool isEnemy, float distance) {
            List<CharBaseController> detectedEnemies = AIUtils.GetCharactersInRange(transform, Stats.ViewPivotOffset, 
                distance, isEnemy ? SpellEnemyTargetMask : SpellAllyTargetMask, false);
            // Return any target
            if (detectedEnemies != null && detectedEnemies.Count > 0) {
                AITarget bestTarget = CalculateBestTarget(detectedEnemies, true);
                return bestTarget == null ? null : bestTarget.Controller;
            }
            return null;
        }

        /// <summary>
        /// With one candidate it is returned with no checks. With more, each playing target scores
        /// 50 plus: 20 for a hero, 150 if it is the current target, 5 per unit of distance, and 25,
        /// 15 or 10 for health below 20, 50 or 70 percent; targets not playing score 0. A random
        /// draw weighted by score chooses.
        /// </summary>
        private AITarget CalculateBestTarget(List<CharBaseController> targetsControllers, bool isBySight) {
            List<AITarget> possibleTargets = new List<AITarget>();
            foreach (CharBaseController targetsController in targetsControllers) {
                possibleTargets.Add(new AITarget(targetsController));
            }
            // Return first
            if (targetsControllers.Count > 1) {
                // Guarantee the target chances and calculate new chances
                foreach (AITarget possibleTarget in possibleTargets) {
                    // Dead?!
                    if (!possibleTarget.IsPlaying) {
                        // A zero score can never win the draw.
                        possibleTarget.ChancesValue = 0;
                        continue;
                    }
                    // Calc....
                    possibleTarget.ChancesValue = 50;
                    // Enemy or Ally?
                    if (possibleTarget.Char.CharType == XQConsts.CharTypes.Hero)
                        possibleTarget.ChancesValue += 20;
                    // Always focus on same target (in destination too)
                    if (attackTarget != null && possibleTarget.Char.CharId == attackTarget.Char.CharId)
                        possibleTarget.ChancesValue += 150;
                    // By distance (is valid for ally and lair ai)
                    float distance = Vector3.Distance(gameObject.transform.position, possibleTarget.Controller.transform.position);
                    // Farther targets add more weight: 4 units adds 20 and 10 units adds 50.
                    possibleTarget.ChancesValue += (int) (distance * 5);
                    // By the health of each target
                    if (possibleTarget.Char.GetCurrentHealthPct() < 20)
                        possibleTarget.ChancesValue += 25;
                    else if (possibleTarget.Char.GetCurrentHealthPct() < 50)
                        possibleTarget.ChancesValue += 15;
                    else if (possibleTarget.Char.GetCurrentHealthPct() < 70)
                        possibleTarget.ChancesValue += 10;
                }
                // Winner
                int chancesSum = possibleTargets.Sum(x => x.ChancesValue);
                // The draw is 0 to the sum inclusive. Scores of 250 and 100 give draws 0 to 249
                // for the first, 250 to 349 for the second, and a draw of 350 matches neither and
                // falls through.
                int chancesRnd = XQGameContext.Rnd.Next(chancesSum + 1);
                int chancesCount = 0;
                foreach (AITarget possibleTarget in possibleTargets) {
                    chancesCount += possibleTarget.ChancesValue;
                    if (chancesRnd < chancesCount) {
                        return possibleTarget;
                    }
                }
            }
            // Reached with a single candidate, or when the draw equals the full sum; the first
            // candidate is returned.
            return possibleTargets[0];
        }

        /// <summary>
        /// Characters without a taunt sound skip both the taunt animation and the sound.
        /// </summary>
        public void Taunt(float delay) {
            // No SFX? is an egg...
            if (!string.IsNullOrEmpty(Char.SfxTaunt))
                StartCoroutine(TauntDelayed(delay));
        }

        /// <summary>
        /// Plays the taunt trigger and sound together after delay; errors are logged.
        /// </summary>
        public IEnumerator TauntDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            try {
                animatorSetTrigger("TauntTrigger");
                sounds.PlayTauntSfx();
            } catch (Exception ex) {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// The array is copied into a list, so changes to the caller's array later do not affect
        /// the route; null clears the route.
        /// </summary>
        public void SetTargetDestinations(GameObject[] t, bool destroyOnReachDestination) {
            // Copy to avoid source destroy
            if (t != null) {
                targetDestinations = new List<GameObject>();
                targetDestinations.AddRange(t);
            } else {
                targetDestinations = null;
            }
            this.destroyOnReachDestination = destroyOnReachDestination;
        }

        /// <summary>
        /// Decides both which follow behaviour Activate builds and what happens at the end of the
        /// route.
        /// </summary>
        private bool HasTargetDestination {
            get { return targetDestinations != null; }
        }

        /// <summary>
        /// Stop the AI and all activities.
        /// Some enemies with some states will deactivate almost all behaviours
        /// including the orc catapult movements and attacks.
        /// </summary>
        public virtual void StopCompletely() {
            // Gotta Kill’em All!
            try {
                // Shuts down like the first stage of Kill but plays no death effect, keeps the map
                // icon and leaves the object in the scene.
                aiStatus = AIStatuses.None;
                // Disable nav agent
                SetAgentEnabled(false);
                // Remove collider
                charCollider.enabled = false;
                // Trigger Collider
                if (triggerCollider != null)
                    triggerCollider.enabled = false;
                if (obstacle != null)
                    obstacle.enabled = false;
                // Stop active projectiles
                ProjectileController[] projectiles = GetComponentsInChildren<ProjectileController>();
                if (projectiles != null && projectiles.Length > 0) {
                    foreach (ProjectileController projectile in projectiles) {
                        if (projectile != null && projectile.gameObject != null)
                            Destroy(projectile.gameObject);
                    }
                }
            } catch (Exception ex) {
                LogHelper.LogDebug("Error in enemy stop completely: " + ex);
            }
        }

        /// <summary>
        /// None stops all updating; Idle and Wander listen for targets; Pursue, Attack, Fallback,
        /// Spell and Charging are combat states; Flee is entered on damage; Follow is the ally and
        /// waypoint state.
        /// </summary>
        public enum AIStatuses {
            None,
            Idle,
            Wander,
            Pursue,
            Attack,
            Fallback,
            Flee,
            Follow,
            Spell,
            Charging
        }

        #endregion
    }
}
