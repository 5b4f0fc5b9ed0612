/*
 * Makes the white ghost reuse its walk animation for running and sets up its animation clips
 * through AnimationHelper.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class WhiteGhostController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
