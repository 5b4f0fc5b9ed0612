/*
 * Boss controller that binds its animation clips with an empty prefix and returns true for
 * AnimUseWalkAsRun, leaving the other flags to the base class.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossDemonlordController : EnemyController
    {
        public BossDemonlordController() { }

        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
