/*
 * Chases a target character until it is within attack range, using the same range test as the
 * attack. Speed is eased down as the remaining path nears the stopping range, so the enemy slows
 * into position instead of overshooting.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AIPursue : AIBaseMovement {

		public float CollisionThreshold;
		public CharBaseController target;
		public bool HasReachedTarget;
		public float targetDistPrediction = 20;
		public float targetDistPredictionMult = 20;

		public virtual void Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats, CharBaseController target) {

			base.Init(enemyController, stats);

			this.target = target;

			// Ranged attackers use a fixed threshold of 2. Melee attackers use 90% of the combined
			// radii, for example (0.5 + 0.5) * 0.9 = 0.9.
			CollisionThreshold = 2f;

			if (!stats.IsAttackRanged) {
				var targetChar = target.GetComponent<CharBaseController>();
				var collidRad = targetChar != null ? targetChar.ColliderRadius : 1f;
				CollisionThreshold = (stats.ColliderRadius + collidRad) * 0.9f;
			}
		}

		public override void Update() {
			HasReachedTarget = HasArrived(false);

			if (!HasReachedTarget) {
				if (!SetDestination(Target())) {
					LogHelper.LogDebug("FAILED TO SET DESTINATIN: " + owner.name);
				}
			}
		}

		public void DrawGizmos() {
			try {
				// Draws each path segment between consecutive corners as a red debug line. Errors
				// are ignored.
				for (int i = 0; i < agent.path.corners.Length - 1; i++) {
					Debug.DrawLine(agent.path.corners[i], agent.path.corners[i + 1], Color.red);
				}
			}
			catch {
			}
		}

		protected override void UpdateSpeed() {
			float minRange = stats.RangedAttackDistance;
			if (!stats.IsAttackRanged) {
				minRange = stats.MeleeAttackDistance * 0.6f;
				if (minRange < CollisionThreshold) {
					minRange = CollisionThreshold;
				}
			}

			

			// UpdateSpeed runs before the new path is set, so this distance comes from the
			// previous path.
			var realDistance = agent.remainingDistance - minRange;
			if (realDistance < 0) {
				realDistance = 0;
			}

			var speedMult = 1f;
			var pursueDistanceFactor = 2.5f;
			var speedStartFactor = 1.5f;
			if (realDistance < pursueDistanceFactor) {
				// Speed only drops in the last 2.5 units and never below 30%. For example, 1.5
				// units gives 1.5 / 2.5 / 1.5 = 0.4, and 0.5 units gives 0.13, which is raised to
				// 0.3.
				speedMult = Math.Max(realDistance / pursueDistanceFactor / speedStartFactor, .3f);
			}

			// Only speed changes here, so the angular speed and acceleration set in Init stay in
			// place.
			agent.speed = speedMult * stats.MovementSpeed * stats.SpeedFactor;

			return;
		}

		public virtual bool HasArrived(bool isCheckForAttack) {
			// Without an attack check this uses the shorter 60% melee reach, so the chase ends a
			// bit inside striking distance.
			return IsTargetAtAttackRange(isCheckForAttack, target, CollisionThreshold);
		}

		protected Vector3 Target() {
			return target.transform.position;
		}
	}
}
