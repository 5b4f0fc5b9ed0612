using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Pangolins override the blob scale.
    /// </summary>
    public class PangolinController : EnemyController
    {
        /// <summary>
        /// Fixed at 1 for pangolins, whatever the base class returns.
        /// </summary>
        protected override float BlobScale { get { return 1f; } }
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the pangolin animations.
        }
    } // PangolinController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
