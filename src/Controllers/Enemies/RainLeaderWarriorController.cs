using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Warriors need running walk.
    /// </summary>
    public class RainLeader_warriorController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            // Besides the running-walk flag, the base setup applies unchanged; no renderers or
            // textures are randomised.
            AnimationHelper.SetupAnimationClips(this); // Use the rain animations.
        }
    } // RainLeader_warriorController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
