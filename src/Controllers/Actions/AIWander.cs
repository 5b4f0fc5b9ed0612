/*
 * Makes an idle enemy roam near its spawn point. Each leg goes to a random nearby point at wander
 * speed, then the enemy pauses for a random 1 to 8 seconds before the next leg. GetNextPosition
 * picks the point and also sets that pause, so every new destination gets a fresh wait time.
 */
using Zenvodor.XQuestARPG1.Common;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AIWander : AIBaseMovement {

		public float ArrivedThreshold;
		public float WaitTime;
		public float CurrentWaitTime;

		public override void Init(Enemies.EnemyController enemyController, Domain.Chars.AIStats stats) {

			base.Init(enemyController, stats);

			ArrivedThreshold = stats.ColliderRadius * 0.8f;

			// Turning the agent off and on, then clearing isStopped, lets an agent halted by an
			// earlier action's Stop move again.
			agent.enabled = false;
			agent.enabled = true;
			agent.isStopped = false;
			agent.updatePosition = true;
			agent.updateRotation = true;

			SetDestination(GetNextPosition());
		}

		protected override void UpdateSpeed() {
			agent.speed = stats.WanderSpeed * stats.SpeedFactor;
			agent.angularSpeed = stats.AngularSpeed;
			agent.acceleration = stats.WanderSpeed * 2;
		}

		public override void UpdateSpeedFactor() {
			agent.speed = stats.WanderSpeed * stats.SpeedFactor;
		}

		public override void Update() {
			if (HasArrived()) {
				CurrentWaitTime += Time.deltaTime;

				// The pause counter is reset before choosing the next leg, so every stop gets a
				// fresh wait.
				if (CurrentWaitTime > WaitTime) {
					CurrentWaitTime = 0;
					SetDestination(GetNextPosition());
				}
			}
		}

		public bool HasArrived() {
			// This uses the distance left along the path, not a straight line, and the threshold
			// is 80% of the collider radius.
			return agent.remainingDistance < ArrivedThreshold;
		}

		private Vector3 GetNextPosition() {
			// Next(100, 800) gives 100..799, so the pause is 1.00 to 7.99 seconds.
			WaitTime = XQGameContext.Rnd.Next(100, 800) / 100f;
			var root = startPosition + (UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(1.0f, agent.radius));
			var wim = root - agent.transform.position;
			var wim2 = wim.magnitude;
			// A point closer than WanderDistance is pushed out along the same direction to exactly
			// that distance. For example, with WanderDistance 5, a point 2 units away moves to 5
			// units.
			if (wim2 < stats.WanderDistance) {
				root = agent.transform.position + ((wim / wim2) * stats.WanderDistance);
			}

			return root;
		}

	}
}
