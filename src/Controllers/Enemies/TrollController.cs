/*
 * Builds the troll enemy's visual by choosing one of two prefabs and attaching it at the enemy
 * object's origin, then sets up its animation clips.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class TrollController : EnemyController
    {
        public override void InitVisual(GameObject enemyGo)
        {
            // Any variant other than wizard gets the warrior prefab.
            var model = Resources.Load("Enemies/" + (Enemy.EnemyVariant == Common.XQConsts.EnemiesVariants.wizard ? "troll_wizard" : "troll_warrior")) as GameObject;
            this.Visual = GameObject.Instantiate(model, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
