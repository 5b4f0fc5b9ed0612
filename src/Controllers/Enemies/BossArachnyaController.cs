/*
 * Boss controller whose only customisation is binding its animation clips with an empty name
 * prefix.
 */
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossArachnyaController : EnemyController
    {
        public BossArachnyaController() { }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
