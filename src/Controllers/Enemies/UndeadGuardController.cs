/*
 * Makes the undead guard reuse its walk animation for running and its idle animation for stun,
 * then sets up its animation clips.
 */
namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class UndeadGuardController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return true; } }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
