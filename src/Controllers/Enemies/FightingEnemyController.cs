using Zenvodor.XQuestARPG1.Common;
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies {
    public abstract class FightingEnemyController : FightingBaseController {
        #region properties and constructors
        // Inspector

        [HideInInspector]
        public CapsuleCollider charCollider;
        #endregion

        /// <summary>
        /// None keeps ShouldUpdate false, so Update does nothing until Activate sets Normal.
        /// </summary>
        public enum AIStatuses { None, Normal };
        public AIStatuses aiStatus = AIStatuses.None;

        // AI Settings
        public bool IsPaused = false;

        /// <summary>
        /// The desired movement to make
        /// </summary>
        protected Vector3 movementVec = Vector3.zero;

        /// <summary>
        /// If true, controller wants to attack
        /// </summary>
        protected bool requestAttack = false;
        /// <summary>
        /// The type of attack requested
        /// </summary>
        protected XQConsts.Fighting.AttackTypes requestAttackType;
        /// <summary>
        /// If true, controller wants to block
        /// </summary>
        protected bool requestBlock = false;
        /// <summary>
        /// The type of block requested
        /// </summary>
        protected XQConsts.Fighting.BlockTypes requestBlockType;
        /// <summary>
        /// The number of seconds to keep blocking
        /// </summary>
        protected float requestBlockTime = 0;

        /// <summary>
        /// The default number of seconds to block for low attack
        /// </summary>
        protected const float BlockTimeLow = 0.15f;
        /// <summary>
        /// The default number of seconds to block for medium attack
        /// </summary>
        protected const float BlockTimeMed = 0.3f;
        /// <summary>
        /// The default number of seconds to block for high attack
        /// </summary>
        protected const float BlockTimeHigh = 0.5f;


        /// <summary>
        /// The number of seconds to wait until next change of direction when moving
        /// </summary>
        protected float movementCheckTime = 0;
        /// <summary>
        /// The default number of seconds to wait until next change of direction when moving
        /// </summary>
        protected const float DefaultMovementCheckTime = 0.5f;

        /// <summary>
        /// The distance to consider very close when moving
        /// </summary>
        protected const float DefaultVeryCloseDistance = 0.3f;
        /// <summary>
        /// The distance to consider close when moving
        /// </summary>
        protected const float DefaultCloseDistance = 0.6f;

        /// <summary>
        /// The last attack target that was defended
        /// </summary>
        protected string targetAttackId;

        /// <summary>
        /// The number of seconds to wait until next attack check
        /// </summary>
        protected float attackCheckTime = 0;
        /// <summary>
        /// The default number of seconds to wait until next attack check
        /// </summary>
        protected const float DefaultAttackCheckTime = 0.3f;

        /// <summary>
        /// If true, the last attack was blocked, bad for morale
        /// </summary>
        protected bool hasBlockedAttack = false;

        /// <summary>
        /// Percent change to block a low attack
        /// </summary>
        public int BlockLowPct;
        /// <summary>
        /// Percent change to block a medium attack
        /// </summary>
        public int BlockMedPct;
        /// <summary>
        /// Percent change to block a high attack
        /// </summary>
        public int BlockHighPct;

        /// <summary>
        /// Enable the AI of the enemy
        /// </summary>
        public void Activate() {
            aiStatus = AIStatuses.Normal;
        }

        #region Unity events
        /// <summary>
        /// Run script initialization logic
        /// </summary>
        public override void Initialize() {
            // Runs once; later calls do nothing. A CapsuleCollider must be on the same object, or
            // the next line throws.
            if ( !isInitialized ) {
                charCollider = gameObject.GetComponent<CapsuleCollider>();
                InitCharacterBlob(charCollider.center.x, 0.02f, charCollider.center.z, 1f);

                base.Initialize();

                // Reset after the base setup so the AI stays off until Activate is called.
                aiStatus = AIStatuses.None;
            }
        }

        /// <summary>
        /// Valid only after Initialize has cached charCollider.
        /// </summary>
        public override float ColliderHeight {
            get { return charCollider.height; }
        }

        public override float ColliderRadius {
            get { return charCollider.radius; }
        }

        public override bool IsHero {
            get { return false; }
        }

        /// <summary>
        /// Unity standard method called every game update
        /// </summary>
        protected override void Update() {
            // Order matters: CalculateAction sets the requests, UpdateBlock turns a block request
            // into IsBlockingH, the attack request is then fired, and movement runs last and is
            // skipped while IsBlocking.
            if ( !ShouldUpdate() ) {
                return;
            }

            // While canAction is false, no timers count down and no requests are consumed.
            if ( canAction ) {
                // AI calculate action
                CalculateAction();

                // Update block
                UpdateBlock();

                // Update attack
                UpdateAttack();

                // Call virtually every time, so TryMovingToPosition timer is handled
                currSpeed = UpdateMovement();
            }
        }
        #endregion

        /// <summary>
        /// Called when the blocked is blocked
        /// </summary>
        protected override void HasBlockedAttack() {
            // Zeroing the timer lets the next close-range check roll an attack at once, and the
            // flag raises that roll from 60% to 75% for one pass.
            attackCheckTime = 0;
            hasBlockedAttack = true;
        }

        /// <summary>
        /// Calculate the blocking pct by attack type
        /// </summary>
        private int GetBlockPctByAttackType( XQConsts.Fighting.AttackTypes attackType ) {
            // PunchH uses the medium chance, PunchX the high one, and every other type the low
            // one.
            if ( attackType == XQConsts.Fighting.AttackTypes.PunchH ) {
                return BlockMedPct;
            } else if ( attackType == XQConsts.Fighting.AttackTypes.PunchX ) {
                return BlockHighPct;
            }
            return BlockLowPct;

        }

        /// <summary>
        /// Same mapping for hold time: PunchH 0.3 s, PunchX 0.5 s, anything else 0.15 s.
        /// </summary>
        protected float GetBlockTimeByAttackType( XQConsts.Fighting.AttackTypes attackType ) {
            if ( attackType == XQConsts.Fighting.AttackTypes.PunchH ) {
                return BlockTimeMed;
            } else if ( attackType == XQConsts.Fighting.AttackTypes.PunchX ) {
                return BlockTimeHigh;
            }
            return BlockTimeLow;

        }

        /// <summary>
        /// Calculate the enemies action and update controls (def BlockLow etc)
        /// </summary>
        private void CalculateAction() {
            if ( IsBlocking ) {
                movementVec = Vector3.zero;
            } else {
                // Percent chance to attack on each attack check. The flag is cleared only on a
                // pass where this enemy is not blocking.
                int moralDefault = 60;
                if ( hasBlockedAttack ) {
                    moralDefault += 15;
                    hasBlockedAttack = false;
                }

                // Distance from the target
                float enemyTargetDistance = gameObject.transform.position.x - TargetController.gameObject.transform.position.x;
                // Signed gap along x between the collider edges; positive means this enemy is to
                // the right of the target. Example: x 5 against 3 with radii 0.4 and 0.5 gives 2 -
                // 0.9 = 1.1.
                enemyTargetDistance -= Math.Sign(enemyTargetDistance) * (ColliderRadius + TargetController.ColliderRadius);

                // Check if we're close to the target
                bool isCloseBy = false;
                // Under 0.3 always counts as close; from 0.3 to 0.6 a fresh 30% roll is made every
                // frame.
                if ( Math.Abs(enemyTargetDistance) < DefaultVeryCloseDistance ) {
                    isCloseBy = true;
                } else if ( Math.Abs(enemyTargetDistance) < DefaultCloseDistance ) {
                    if ( XQGameContext.RndPct(30) ) {
                        isCloseBy = true;
                    }
                }

                if ( isCloseBy ) {
                    // If close, just stop moving
                    movementVec = Vector3.zero;

                    // Check to react to blocks
                    if ( TargetController.IsAttacking ) {
                        // Keyed on AttackId so each target attack gets a single block roll rather
                        // than one per frame.
                        if ( TargetController.AttackId != targetAttackId ) {
                            // If we havec not already handled the target's attack, pick an action

                            // Save this target attack
                            targetAttackId = TargetController.AttackId;

                            int blockPct = GetBlockPctByAttackType(TargetController.AttackType);
                            bool attemptBlock = XQGameContext.RndPct(blockPct);
                            if ( attemptBlock ) {
                                requestBlock = true;
                                requestBlockType = GetBlockTypeByAttackType(TargetController.AttackType);
                                requestBlockTime = GetBlockTimeByAttackType(TargetController.AttackType);
                            }
                        }
                    }

                    // Attacks are considered only when no block is pending. The timer resets after
                    // every roll, so there is at most one roll per 0.3 s.
                    if ( !requestBlock) {
                        // Attack whenever we're close by
                        attackCheckTime -= Time.deltaTime;
                        if ( attackCheckTime <= 0 ) {
                            bool attemptAttack = XQGameContext.RndPct(moralDefault);
                            if ( attemptAttack ) {
                                requestAttack = true;
                                // The upper bound is exclusive, so the cast receives 1, 2 or 3.
                                int rndNum = XQGameContext.Rnd.Next(1, 4);
                                requestAttackType = (XQConsts.Fighting.AttackTypes)rndNum;
                            }
                            attackCheckTime = DefaultAttackCheckTime;
                        }
                    }

                    if ( !requestBlock ) {
                        // If we're close, we may try to not move, and to attack
                        movementCheckTime -= Time.deltaTime;
                        if ( movementCheckTime <= 0 ) {
                            // Every period, decide to go/stay/retreat
                            bool moveTowards = XQGameContext.RndPct(30);
                            // Otherwise movementVec stays zero from above, so a close enemy mostly
                            // stands still.
                            if ( moveTowards ) {
                                // A positive distance means the target is to the left, so
                                // advancing means moving in -x.
                                movementVec = new Vector3(enemyTargetDistance > 0 ? -1 : 1, 0, 0);
                            }

                            // Reset the timer
                            movementCheckTime = DefaultMovementCheckTime;
                        }
                    }
                } else {
                    // Handle movement passed on distance

                    // Move every tick
                    movementCheckTime -= Time.deltaTime;
                    if ( movementCheckTime <= 0 ) {
                        // Every period, decide to go/stay/retreat
                        bool moveTowards = false;
                        bool moveRetreat = false;
                        // On each 0.5 s check: 70% advance, 30% x 75% = 22.5% retreat, and the
                        // remaining 7.5% stand still.
                        if ( XQGameContext.RndPct(70) ) {
                            moveTowards = true;
                        } else if ( !XQGameContext.RndPct(25) ) {
                            moveRetreat = true;
                        }

                        // Between checks, the last chosen direction is kept and applied every
                        // frame.
                        movementVec = Vector3.zero;
                        if ( moveTowards ) {
                            movementVec = new Vector3(enemyTargetDistance > 0 ? -1 : 1, 0, 0);
                        } else if ( moveRetreat ) {
                            movementVec = new Vector3(enemyTargetDistance > 0 ? 1 : -1, 0, 0);
                        }

                        // Reset the timer
                        movementCheckTime = DefaultMovementCheckTime;
                    }
                }
            }
        }

        /// <summary>
        /// Perform movement
        /// </summary>
        private float UpdateMovement() {
            if ( !IsBlocking ) {
                // Perform movement
                Vector3 nVec3 = movementVec;
                // Only the direction is used. A zero vector stays zero, so there is no movement.
                nVec3.Normalize();
                Vector3 delta = nVec3 * MoveSpeed;

                Vector3 movePos = gameObject.transform.position;
                movePos += delta * Time.deltaTime;
                gameObject.transform.position = movePos;

                // Signed x velocity in units per second, not the distance moved this frame.
                return delta.x;
            }
            return 0;
        }

        /// <summary>
        /// Update the attack action
        /// </summary>
        private void UpdateAttack() {
            if ( requestAttack ) {
                requestAttack = false;
                AttackMelee(requestAttackType);
            }
        }

        /// <summary>
        /// Update the block action
        /// Returns true if current action is still a block
        /// </summary>
        protected bool UpdateBlock() {
            // Recomputed every frame, and the animator parameter is written every frame to match.
            IsBlockingH = false;
            if ( requestBlock ) {
                IsBlockingH = true;
                requestBlockTime -= Time.deltaTime;
                // When the hold time runs out, the request is cleared, which lets the attack and
                // movement decisions in CalculateAction run again.
                if ( requestBlockTime <= 0 ) {
                    requestBlockTime = 0;
                    requestBlock = false;
                    IsBlockingH = false;
                }
            }
            animatorSetBool("BlockingH", IsBlockingH);

            // Returns the inherited IsBlocking rather than only the value set here.
            return IsBlocking;
        }

        /// <summary>
        /// Returns true if should be updating the controller, or skip due to conditions
        /// </summary>
        protected bool ShouldUpdate() {
            if ( aiStatus == AIStatuses.None ) {
                return false;
            }
            if ( IsDead ) {
                return false;
            }
            if ( IsPaused ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only sets the flag; ShouldUpdate reads it on the next Update.
        /// </summary>
        public virtual void SetPaused( bool isPaused ) {
            IsPaused = isPaused;
        }
    }
}
