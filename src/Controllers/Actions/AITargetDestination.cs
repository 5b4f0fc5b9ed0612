/*
 * Walks an enemy through an ordered list of waypoint objects, reusing AIFollow's thresholds and
 * Update structure. The list is consumed from the front. Each arrival removes the current waypoint
 * and targets the next, and HasReachedTarget turns true after the last one.
 */
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AITargetDestination : AIFollow {

		public Transform currentDestination;
		public List<GameObject> targetDestinations;
		private float LastDistanceFromTarget;

		public virtual void Init(EnemyController enemyController, AIStats stats, List<GameObject> targets) {

			// This call is AIBaseMovement's two-argument Init, so AIFollow's target and thresholds
			// are not set. The threshold is set just below.
			base.Init(enemyController, stats);

			// The caller's list is kept by reference and shrinks as waypoints are reached. It must
			// hold at least one item.
			targetDestinations = targets;
			currentDestination = targetDestinations[0].transform;

			var collidRad = 1f;

			// For example, a collider radius of 0.5 gives arrival within 1.5 units of each
			// waypoint.
			ArrivedThreshold = stats.ColliderRadius + collidRad;
		}

		public override void Update() {

			var hasArrived = HasArrived();

			if (!hasArrived) {
				SetDestination(TargetDestination());
			}
			else {
				if (NextDestination()) {
					SetDestination(TargetDestination());
				}
				else {
					// Later frames keep arriving at the last waypoint and find the list empty, so
					// this flag stays true.
					HasReachedTarget = true;
				}
			}
		}

		public bool NextDestination() {
			if (targetDestinations.Count > 0) {
				targetDestinations.RemoveAt(0);
				if (targetDestinations.Count > 0) {
					currentDestination = targetDestinations[0].transform;
					return true;
				}
			}

			return false;
		}

		public override bool HasArrived() {
			LastDistanceFromTarget = Vector3.Distance(owner.transform.position, TargetDestination());
			return LastDistanceFromTarget < ArrivedThreshold;
		}

		protected Vector3 TargetDestination() {
			return currentDestination.position;
		}

	}
}
