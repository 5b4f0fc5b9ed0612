using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Rain mages need running walk.
    /// </summary>
    public class RainMageController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            // Besides the running-walk flag, the base setup applies unchanged; no visuals are
            // randomised.
            AnimationHelper.SetupAnimationClips(this); // Use the rain animations.
        }
    } // RainMageController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
