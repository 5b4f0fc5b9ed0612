using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Giants need running walk.
    /// </summary>
    public class Spider1GiantController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the Spider 1 animations.
            // Unlike the mutant and alien controllers, this one also varies its material through
            // RandomMaterial.
            RandomMaterial(Visual, "KickassSpider");
        }
    } // Spider1GiantController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
