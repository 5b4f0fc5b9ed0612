/*
 * Lets a hurt enemy run away from its target. Init rolls a chance that depends on a chance level
 * and on current health, picks a point about 4 to 12 units directly away, and snaps it to the
 * NavMesh. Init returns false when the enemy is static, the roll fails or no NavMesh point is
 * found. Update then paths there until the enemy is within 0.2 units.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AIFlee : AIBaseMovement {

		private float ArrivedThreshold = 0.2f;

		public float CollisionThreshold;
		public CharBaseController target;
		public Vector3 targetPosition;
		public bool HasReachedTarget;

		public virtual bool Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats, CharBaseController target) {

			base.Init(enemyController, stats);

			this.target = target;

			if (enemyController.IsStaticEnemy) {
				return false;
			}

			int aiChances = enemyController.Enemy.AiFallbackChances;
			int fallbackChances = -1;
			// The levels 0..3 map to -1, 20, 50 and 75. An unknown level keeps -1, so fleeing
			// never happens.
			if (aiChances == 0) {
				fallbackChances = -1;
			}
			else if (aiChances == 1) {
				fallbackChances = 20;
			}
			else if (aiChances == 2) {
				fallbackChances = 50;
			}
			else if (aiChances == 3) {
				fallbackChances = 75;
			}
			else {
				LogHelper.LogDebug("INVALID AI FALLBACK CHANCES VALUE: " + aiChances);
			}

			float enemyHealth = enemyController.Enemy.GetCurrentHealthPct();
			// Health above 60 rules out fleeing. Lower health removes less of the chance. For
			// example, level 3 at health 35 gives 75 - 25 = 50, and at 20 or below the full chance
			// stays.
			if (enemyHealth > 60) {
				fallbackChances = -1;
			} else if (enemyHealth > 40) {
				fallbackChances -= 40;
			} else if (enemyHealth > 30) {
				fallbackChances -= 25;
			} else if (enemyHealth > 20) {
				fallbackChances -= 10;
			}

			if (!XQGameContext.RndPct(fallbackChances)) {
				return false;
			}

			// Next(4) gives 0..3, so the base flee length is 4.0..4.3 before x and z are each
			// scaled by 1.0..2.9.
			float fleeMult = 4.0f + (XQGameContext.Rnd.Next(4) / 10.0f);

			var vector = (owner.transform.position - target.transform.position).normalized * (fleeMult);

			vector.x = (vector.x * (1 + XQGameContext.Rnd.Next(20) / 10.0f));
			vector.z = (vector.z * (1 + XQGameContext.Rnd.Next(20) / 10.0f));

			var fleeTarget = owner.transform.position + vector;

			// The chosen point must lie on the NavMesh within about 1 unit of the flee target, or
			// the flee is refused.
			if (XQHelper.RandomPointInCircle(fleeTarget, 1f, out targetPosition)) {
				return true;
			}

			return false;
		}

		public override void Update() {
			HasReachedTarget = HasArrived(false);
			if (!HasReachedTarget) {
				// Unlike AICharge, a path failure does not end the flee. It is only logged and
				// retried next frame.
				if (!SetDestination(targetPosition)) {
					LogHelper.LogDebug("FAILED TO SET DESTINATIN: " + owner.name);
				}
			}
		}

		protected override void UpdateSpeed() {
			agent.speed = stats.FleeSpeed * stats.SpeedFactor;
			agent.angularSpeed = stats.AngularSpeed;
			agent.acceleration = stats.FleeSpeed * 2;
		}

		public virtual bool HasArrived(bool isCheckForAttack) {
			var distToTarget = Vector3.Distance(owner.transform.position, targetPosition);
			return distToTarget < ArrivedThreshold;
		}
	}
}
