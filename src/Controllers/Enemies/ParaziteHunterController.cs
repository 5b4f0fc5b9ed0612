using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Parasites actually don't have anything to override.
    /// </summary>
    public class ParaziteHunterController : EnemyController
    {
        protected override void SetupVisual()
        {
            // Only the animation setup is overridden; no renderers or textures are randomised.
            AnimationHelper.SetupAnimationClips(this); // Use the parasite animations.
        }
    } // ParaziteHunterController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
