/*
 * Drives a charging enemy in a straight rush toward a fixed point, at a speed that ignores its
 * stats. The charge ends when the owner is within collider radius + 1 of the point, or when
 * pathing fails.
 */
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AICharge : AIBaseMovement {
		public float ArrivedThreshold;
		public Vector3 targetPosition;
		public bool HasReachedTarget;

		public virtual void Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats, Vector3 targetPosition) {

			base.Init(enemyController, stats);

			this.targetPosition = targetPosition;

			// For example, a collider radius of 0.5 gives an arrival threshold of 1.5 units.
			ArrivedThreshold = enemyController.ColliderRadius + 1f;
		}

		public override void Update() {
			HasReachedTarget = HasArrived(false);
			if (!HasReachedTarget) {
				if (!SetDestination(targetPosition)) {
					LogHelper.LogDebug("FAILED TO SET DESTINATIN: " + owner.name);
					// Marking the charge as reached on a path failure ends it, so the enemy does
					// not retry every frame.
					HasReachedTarget = true;
				}
			}
		}

		protected override void UpdateSpeed() {
			// These fixed values replace the stat-based speed on every SetDestination call.
			agent.speed = 15f;
			agent.acceleration = 30;
		}

		public virtual bool HasArrived(bool isCheckForAttack) {
			var distToTarget = Vector3.Distance(owner.transform.position, targetPosition);
			return distToTarget < ArrivedThreshold;
		}
	}
}
