/*
 * Pighead enemies only set up their animation clips, with no props, texture swaps or scale changes
 * applied.
 */
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class PigheadController : EnemyController
    {
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the pighead animations.
        }
    } // PigheadController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
