using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Poison claws don't have different visual variants besides colour.
    /// </summary>
    public class PoisonClawController : EnemyController
    {
        /// <summary>
        /// Colour variants are not chosen here; this only sets up animation clips.
        /// </summary>
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the poison claw animations.
        }
    } // PoisonClawController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
