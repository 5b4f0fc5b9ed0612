/*
 * Makes an enemy back off from its target for a timed window after attacking, then lets it strike
 * again. Init rolls whether a fallback happens and derives a minimum and maximum duration. For
 * melee enemies it also picks a retreat point. Update then runs three phases on the accumulated
 * time: move away until the minimum, report ShouldAttack until the maximum, and then mark
 * IsCompleted.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AIFallback : AIBaseMovement {

		private float ArrivedThreshold = 0.2f;

		public float CollisionThreshold;
		public CharBaseController target;
		public Vector3 targetPosition;
		public bool IsCompleted;
		public bool ShouldAttack;

		private float FallbackMinTime;
		private float FallbackMaxTime;
		private float fallbackTime;


		public virtual bool Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats, CharBaseController target) {

			base.Init(enemyController, stats);

			this.target = target;

			if (enemyController.IsStaticEnemy) {
				return false;
			}

			int aiChances = enemyController.Enemy.AiFallbackChances;
			int fallbackChances = -1;
			// The chance levels 0..3 map to never, 30%, 60% and 85%. Any other level keeps -1,
			// which RndPct never passes.
			if (aiChances == 0) {
				fallbackChances = -1;
			} else if (aiChances == 1) {
				fallbackChances = 30;
			} else if (aiChances == 2) {
				fallbackChances = 60;
			} else if (aiChances == 3) {
				fallbackChances = 85;
			} else {
				LogHelper.LogDebug("INVALID AI FALLBACK CHANCES VALUE: " + aiChances);
			}

			if (!XQGameContext.RndPct(fallbackChances)) {
				return false;
			}

			// The back-off lasts at least one attack cooldown.
			FallbackMinTime = stats.CooldownTime;
			FallbackMaxTime = FallbackMinTime;

			int aiAggressive = enemyController.Enemy.AiFallbackAggressive;
			if (aiAggressive == 1) {
				// A higher aggressiveness level gives a smaller multiplier and cap. For example,
				// cooldown 2 at level 1 gives min(3.2, 2.5) = 2.5, while at level 3 it gives
				// min(2.2, 1.8) = 1.8, which the floor below raises to 2. An invalid level leaves
				// the maximum equal to the minimum.
				FallbackMaxTime = Mathf.Min(FallbackMinTime * 1.6f, 2.5f);
			}
			else if (aiAggressive == 2) {
				FallbackMaxTime = Mathf.Min(FallbackMinTime * 1.4f, 2.2f);
			}
			else if (aiAggressive == 3) {
				FallbackMaxTime = Mathf.Min(FallbackMinTime * 1.1f, 1.8f);
			}
			else {
				LogHelper.LogDebug("INVALID AI FALLBACK AGGRESSIVE VALUE: " + aiAggressive);
			}

			if (FallbackMaxTime < FallbackMinTime) {
				FallbackMaxTime = FallbackMinTime;
			}

			if (!stats.IsAttackRanged) {
				// Next(22) gives 0..21, so the retreat length is 0.7..2.8 units. Level 2 gives
				// 0.5..2.2 and level 3 gives 0.4..1.8.
				float fallbackMult = 0.7f + (XQGameContext.Rnd.Next(22) / 10.0f);
				if (aiAggressive == 2) {
					fallbackMult = 0.5f + (XQGameContext.Rnd.Next(18) / 10.0f);
				}
				else if (aiAggressive == 3) {
					fallbackMult = 0.4f + (XQGameContext.Rnd.Next(15) / 10.0f);
				}

				var vector = (owner.transform.position - target.transform.position).normalized * (fallbackMult);

				// x and z are each scaled on their own by 1.0..2.9, which lengthens the retreat
				// and also skews its direction.
				vector.x = (vector.x * (1 + XQGameContext.Rnd.Next(20) / 10.0f));
				vector.z = (vector.z * (1 + XQGameContext.Rnd.Next(20) / 10.0f));

				targetPosition = owner.transform.position + vector;
			}

			return true;
		}

		public override void Update() {

			// Time stops growing at the maximum, so once reached the completed branch keeps
			// firing.
			if (fallbackTime < FallbackMaxTime) {
				fallbackTime += Time.deltaTime;
			}

			if (fallbackTime < FallbackMinTime) {
				if (!stats.IsAttackRanged) {
					var hasArrived = HasArrived(false);
					if (!hasArrived) {
						if (!SetDestination(targetPosition)) {
							LogHelper.LogDebug("FAILED TO SET DESTINATION: " + owner.name);
						}
					}
				} else {
					// A ranged enemy only backs off while the target is inside 90% of its ranged
					// distance.
					bool attack = IsTargetAtAttackRange(true, target, CollisionThreshold, 0.9f);
					if (attack) {

						// This is the gap still missing to full range. For example, range 10 at
						// distance 6 moves the enemy 4 more units directly away from the target.
						var distFromTarget = stats.RangedAttackDistance - (owner.transform.position - target.transform.position).magnitude;
						{
							var vector = (owner.transform.position - target.transform.position).normalized * (distFromTarget);
							targetPosition = owner.transform.position + vector;
							if (!SetDestination(targetPosition)) {
								LogHelper.LogDebug("FAILED TO SET DESTINATION (RANGED): " + owner.name);
							}
						}
					}
				}
			}
			else if (fallbackTime < FallbackMaxTime) {
				ShouldAttack = IsTargetAtAttackRange(true, target, CollisionThreshold);
			}
			else {
				IsCompleted = true;
			}
		}

		protected override void UpdateSpeed() {
			// The fallback speed replaces the normal movement speed while backing off.
			agent.speed = stats.FallbackSpeed * stats.SpeedFactor;
			agent.angularSpeed = stats.AngularSpeed;
			agent.acceleration = stats.FallbackSpeed * 2;
		}

		public virtual bool HasArrived(bool isCheckForAttack) {
			var distToTarget = Vector3.Distance(owner.transform.position, targetPosition);
			return distToTarget < ArrivedThreshold;
		}
	}
}
