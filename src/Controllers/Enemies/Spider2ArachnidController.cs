using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Arachnids don't need running walk.
    /// </summary>
    public class Spider2ArachnidController : EnemyController
    {
        /// <summary>
        /// Explicitly false, whereas the giant, mutant and alien spider controllers return true.
        /// </summary>
        public override bool AnimUseWalkAsRun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the Spider 2 animations.
            RandomMaterial(Visual, "Orahnid");
        }
    } // Spider2ArachnidController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
