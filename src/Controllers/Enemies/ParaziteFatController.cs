using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Worms actually don't have anything to override.
    /// </summary>
    public class ParaziteFatController : EnemyController
    {
        protected override void SetupVisual()
        {
            // Only the animation setup is overridden; no renderers or textures are randomised.
            AnimationHelper.SetupAnimationClips(this); // Use the parasite animations.
        }
    } // ParaziteFatController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
