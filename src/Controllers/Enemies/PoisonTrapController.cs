using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Poison traps don't have different visual variants...
    /// </summary>
    public class PoisonTrapController : EnemyController
    {
        // Poison traps do not move or rotate so they can be static.
        public override bool IsStaticTrap { get { return true; } }

        /// <summary>
        /// Only animation clips are set up; the static-trap flag above is the only other override.
        /// </summary>
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the poison trap animations.
        }
    } // PoisonTrapController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
