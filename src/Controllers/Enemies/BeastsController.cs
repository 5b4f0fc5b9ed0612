/*
 * Loads the leopard prefab for the wizard variant and the werewolf prefab for every other variant,
 * instantiates it under the enemy's GameObject at zero local position, then binds animation clips
 * with an empty prefix.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BeastsController : EnemyController
    {
        public BeastsController() { }

        public override void InitVisual(GameObject enemyGo)
        {
            GameObject visual = Resources.Load("Enemies/" + (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard ? "beasts_leopard" : "beasts_werewolf")) as GameObject;
            this.Visual = Instantiate(visual, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
