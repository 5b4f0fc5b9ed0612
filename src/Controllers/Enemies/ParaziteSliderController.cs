using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Worms need a small speed increment.
    /// </summary>
    public class ParaziteSliderController : EnemyController
    {
        /// <summary>
        /// 1.2 means 20% more than a factor of 1; the other parasites keep the base value.
        /// </summary>
        public override float MoveSpeedFactor { get { return 1.2f; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the parasite animations.
        }
    } // ParaziteSliderController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
