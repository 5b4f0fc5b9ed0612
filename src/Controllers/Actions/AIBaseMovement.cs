/*
 * Base class for enemy movement behaviours. Init caches the owner, its NavMeshAgent and its stats.
 * Subclasses implement Update per frame and override UpdateSpeed. SetDestination calls UpdateSpeed
 * before each path request, so the active behaviour's speed profile is applied every time it
 * moves. IsTargetAtAttackRange is the shared range test for ranged cones and melee arcs.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public abstract class AIBaseMovement {
		protected EnemyController enemyController;
		protected GameObject owner;
		protected Vector3 startPosition;
		protected NavMeshAgent agent;
		protected AIStats stats;

		public virtual void Init(EnemyController enemyController, AIStats stats) {
			this.enemyController = enemyController;
			owner = enemyController.gameObject;
			this.stats = stats;
			// Remembered as the spawn point, which AIWander wanders around. Reset replaces it.
			startPosition = owner.transform.position;
			agent = owner.GetComponent<NavMeshAgent>();
			if (agent == null) {
				Debug.LogError("Enemy Controller: NavMeshAgent is missing.");
			}

			agent.speed = stats.MovementSpeed * stats.SpeedFactor;
			agent.angularSpeed = stats.AngularSpeed;
			// Acceleration is twice the base movement speed, for example speed 4 gives
			// acceleration 8. The SpeedFactor multiplier is left out of it.
			agent.acceleration = stats.MovementSpeed * 2;
		}

		public abstract void Update();

		protected virtual void UpdateSpeed() {
			agent.speed = stats.MovementSpeed * stats.SpeedFactor;
			agent.angularSpeed = stats.AngularSpeed;
			agent.acceleration = stats.MovementSpeed * 2;
		}

		public virtual void UpdateSpeedFactor() {
			agent.speed = stats.MovementSpeed * stats.SpeedFactor;
		}

		protected virtual bool SetDestination(Vector3 target) {

			// Static enemies never path. Those that are not traps or towers only turn to face the
			// target on the horizontal plane. True is still returned, so callers treat this as
			// success.
			if (enemyController.IsStaticEnemy) {
				if (!enemyController.IsStaticTrap && !enemyController.IsStaticTower) {
					var dest = new Vector3(target.x, owner.transform.position.y, target.z);
					owner.transform.LookAt(dest);
				}
				return true;
			}

			UpdateSpeed();

			// Skips a new path request when the agent already heads to this exact point.
			if (agent.destination == target) {
				return true;
			}

			if (agent.SetDestination(target)) {
				return true;
			}

			return false;
		}

		protected virtual Vector3 Velocity() {
			return agent.velocity;
		}

		public virtual void Reset(Vector3 startPosition) {
			this.startPosition = startPosition;
		}

		public virtual void Stop() {
			agent.isStopped = true;
		}

		protected bool IsTargetAtAttackRange(bool isCheckForAttack, CharBaseController target, float CollisionThreshold, float rangedDistanceFactor = 1f) {
			if (stats.IsAttackRanged) {
				// A factor of 0 is treated as 1 so the ranged distance never collapses to zero.
				if (rangedDistanceFactor == 0) {
					rangedDistanceFactor = 1f;
				}
				var charactersInSight = AIUtils.GetCharactersInSight(
					owner.transform,
					stats.AttackPivotOffset,
					stats.RangedAttackAngle,
					stats.RangedAttackDistance * rangedDistanceFactor,
					stats.AttackTargetMask, XQConsts.CharParams.TargetOffset,
					stats.AttackIgnoreMask, false, true);

				return charactersInSight.Contains(target);
			} else {
				// Melee reach is shortened more for movement checks than for attack checks. For
				// example, a reach of 3 gives 2.7 when attacking and 1.8 when moving, so pursuers
				// close in a bit further than needed to strike.
				var attackRangeDistFactor = isCheckForAttack ? 0.9f : 0.6f;
				var attackRange = stats.MeleeAttackDistance * attackRangeDistFactor;

				var ignoreHeightDistance = false;

				if (enemyController.IsStaticEnemy) {
					attackRange = stats.MeleeAttackDistance;
				}

				// Traps trigger only within 20% of the melee reach and ignore height differences.
				if (enemyController.IsStaticTrap) {
					attackRange = stats.MeleeAttackDistance * 0.20f;
					ignoreHeightDistance = true;
				}

				// Reach is never shorter than the collision threshold, since the two bodies cannot
				// get closer than that.
				if (attackRange < CollisionThreshold) {
					attackRange = CollisionThreshold;
				}


				var charactersInSight = AIUtils.GetCharactersInSight(
					 owner.transform,
					 stats.AttackPivotOffset,
					 200f,
					 attackRange,
					 stats.AttackTargetMask,
					 XQConsts.CharParams.TargetOffset, stats.AttackIgnoreMask, true, ignoreHeightDistance);

				return charactersInSight.Contains(target);

			}
		}
	}
}
