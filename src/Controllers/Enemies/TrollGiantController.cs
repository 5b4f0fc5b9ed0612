/*
 * Turns off walk-as-run animation for the giant troll and sets up its animation clips through
 * AnimationHelper.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class TrollGiantController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return false; } }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
