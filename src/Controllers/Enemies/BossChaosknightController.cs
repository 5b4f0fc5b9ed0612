/*
 * Boss controller that binds its animation clips with an empty prefix and overrides two animation
 * flags, returning true for AnimUseWalkAsRun and false for AnimUseIdleAsStun.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossChaosknightController : EnemyController
    {
        public BossChaosknightController() { }

        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
