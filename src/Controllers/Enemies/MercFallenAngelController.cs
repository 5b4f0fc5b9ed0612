using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Merc Fallen Angels need running walk and don't use idle as stun.
    /// </summary>
    public class MercFallen_angelController : EnemyController
    {
        /// <summary>
        /// These two flags and the clip setup below are all this controller changes from the base.
        /// </summary>
        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the merc animations.
        }
    } // MercFallen_angelController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
