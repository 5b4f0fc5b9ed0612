/*
 * Turns an enemy to face a target object about the vertical axis only, once on Init and again on
 * each Update. Traps and towers are never rotated. A null target is skipped.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;

namespace Zenvodor.XQuestARPG1.Controllers.Actions {
	public class AILookAt {
		private EnemyController enemyController;
		private Transform owner;
		private Transform target;

		public void Init(EnemyController enemyController, GameObject target) {
			this.enemyController = enemyController;
			owner = enemyController.gameObject.transform;

			this.target = target.transform;

			DoLookAt();
		}

		public void Update() {
			DoLookAt();
		}

		private void DoLookAt() {
			if (target != null && !enemyController.IsStaticTrap && !enemyController.IsStaticTower) {
				var t = target.position;
				// The owner's own height is kept, so the model turns without tilting up or down.
				var dest = new Vector3(t.x, owner.position.y, target.position.z);
				owner.LookAt(dest);
			}
		}

	}
}
