/*
 * Controls a static tower enemy with no moving parts. It loads a prefab named from the enemy's
 * type and variant, keeps the prefab's "DeathEffects" child, and switches that child on after the
 * base kill logic runs.
 */
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class TowerCrystalController : EnemyController
    {
        private GameObject deathEffect;

        public override bool IsStaticTower { get { return true; } }

        public override void InitVisual(GameObject enemyGo)
        {
            var model = Resources.Load("Enemies/" + this.Enemy.EnemyType + "_" + this.Enemy.EnemyVariant) as GameObject;
            this.Visual = GameObject.Instantiate(model, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;
            deathEffect = this.Visual.FindByName("DeathEffects");
        }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }

        /// <summary>
        /// Left empty, so this tower never turns toward a target, unlike the bow tower, which
        /// rotates its pivot.
        /// </summary>
        protected override void LookAt(Transform target)
        {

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
