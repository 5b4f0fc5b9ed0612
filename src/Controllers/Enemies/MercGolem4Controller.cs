using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Merc Golems actually don't have anything to override.
    /// </summary>
    public class MercGolem4Controller : EnemyController
    {
        protected override void SetupVisual()
        {
            // All four golem controllers pass the same "merc_golem" key, so they share one
            // animation set.
            AnimationHelper.SetupAnimationClips(this, string.Empty, "merc_golem"); // Use the merc animations.
        }
    } // MercGolem4Controller
} // Zenvodor.XQuestARPG1.Controllers.Enemies
