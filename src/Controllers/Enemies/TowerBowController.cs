/*
 * Controls a static tower enemy that has a turning part. It loads a prefab named from the enemy's
 * type and variant and keeps handles to the prefab's "Pivot" and "DeathEffects" children. It
 * swivels the pivot toward a target and shows the death effects once it is killed.
 */
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class TowerBowController : EnemyController
    {
        private GameObject pivot;
        private GameObject deathEffect;

        public override bool IsStaticTower { get { return true; } }

        public override void InitVisual(GameObject enemyGo)
        {
            // The path is "Enemies/" plus the type, an underscore and the variant, so each
            // type-variant pair needs its own prefab.
            var model = Resources.Load("Enemies/" + this.Enemy.EnemyType + "_" + this.Enemy.EnemyVariant) as GameObject;
            this.Visual = GameObject.Instantiate(model, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;
            pivot = this.Visual.FindByName("Pivot");
            deathEffect = this.Visual.FindByName("DeathEffects");
        }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }

        protected override void LookAt(Transform target)
        {
            if (pivot != null && target != null)
            {
                // Zeroing y keeps the turn flat, so the pivot only rotates about the vertical
                // axis. Negating dir makes the rotation face the target, and the extra 90 degrees
                // offsets the yaw by a quarter turn.
                var dir = pivot.transform.position - target.position;
                dir.y = 0;
                var rot = Quaternion.LookRotation(-dir);
                var eu = rot.eulerAngles;
                eu.y = eu.y + 90;
                pivot.transform.rotation = Quaternion.Euler(eu);
            }
        }

        public override void Kill()
        {
            base.Kill();

            if (deathEffect != null)
            {
                deathEffect.SetActive(true);
            }
        }



    }
}
