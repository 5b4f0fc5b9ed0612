using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Spiders don't have different visual variants besides colour.
    /// </summary>
    public class SpiderController : EnemyController
    {
        /// <summary>
        /// Explicitly false, like the arachnid controller.
        /// </summary>
        public override bool AnimUseWalkAsRun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the spider animations.
            // The material is varied through RandomMaterial with "Spider01"; colour is the only
            // visual variant.
            RandomMaterial(Visual, "Spider01");
        }
    } // SpiderController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
