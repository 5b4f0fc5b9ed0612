using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Lizard Leaders don't have armor nor textures!
    /// </summary>
    public class LizardLeaderController : EnemyController
    {
        /// <summary>
        /// Only animation clips are set up; there is no RandomActivateRenderer, texture swap or
        /// DestroyInactiveRenderers pass.
        /// </summary>
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the lizard animations.
        }
    } // LizardLeaderController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
