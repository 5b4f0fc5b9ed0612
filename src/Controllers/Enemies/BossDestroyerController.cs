/*
 * Boss controller that adds nothing to the base enemy behavior except binding its animation clips
 * with an empty prefix.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossDestroyerController : EnemyController
    {
        public BossDestroyerController() { }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
