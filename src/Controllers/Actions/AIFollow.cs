/*
 * Keeps an enemy trailing a target character at a short distance. It stops once within the arrival
 * threshold and waits until the target drifts past a larger resume threshold before moving again.
 * This gap stops the enemy from stopping and starting at the edge. HasArrived also caches the
 * distance that Update reads, so it must run first.
 */
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AIFollow : AIBaseMovement {
		public float ArrivedThreshold;
		public float SmoothResumeThreshold;
		public bool HasReachedTarget;
		public CharBaseController target;
		private float LastDistanceFromTarget;
		private bool waitForThreshold;

		public virtual void Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats, CharBaseController target) {
			base.Init(enemyController, stats);

			this.target = target;

			var targetChar = target.GetComponent<CharBaseController>();
			var collidRad = targetChar != null ? targetChar.ColliderRadius : 1f;

			// For example, two bodies with radius 0.5 give 0.5 + 0.5 + 0.03 + 1 = 2.03, with a
			// resume threshold of 3.03. A target without the component counts as radius 1.
			ArrivedThreshold = stats.ColliderRadius + collidRad + 0.03f + 1;
			SmoothResumeThreshold = ArrivedThreshold + 1;
			HasReachedTarget = HasArrived();
		}

		public override void Update() {
			HasReachedTarget = HasArrived();
			if (!HasReachedTarget) {
				if (waitForThreshold) {
					// The distance read here was stored by the HasArrived call at the top of
					// Update.
					if (LastDistanceFromTarget > SmoothResumeThreshold) {
						waitForThreshold = false;
					}
					else {
						return;
					}
				}
				SetDestination(Target());
			}
			else {
				waitForThreshold = true;
			}
		}

		public virtual bool HasArrived() {
			LastDistanceFromTarget = Vector3.Distance(owner.transform.position, Target());
			return LastDistanceFromTarget < ArrivedThreshold;
		}

		protected Vector3 Target() {
			if (target != null && target.gameObject != null && target.gameObject != null) {
				return target.transform.position;
			}
			else if (owner != null && owner.gameObject != null && owner.gameObject != null) {
				return owner.transform.position;
			}
			return Vector3.zero;
		}
	}
}
