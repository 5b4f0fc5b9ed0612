using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Ratkin Leaders use a single prefab and the normal ratkin animations.
    /// </summary>
    public class RatkinLeaderController : EnemyController
    {
        /// <summary>
        /// Loads "Enemies/&lt;type&gt;" with no variant suffix, so every ratkin leader variant
        /// shares one prefab.
        /// </summary>
        public override void InitVisual(GameObject enemyGo)
        {
            // Get a visual enemy GameObject prefab associated to the XQEnemy.
            GameObject visual = Resources.Load("Enemies/" + Enemy.EnemyType) as GameObject;
            Visual = (GameObject)Instantiate(visual, enemyGo.transform);
            Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            // Use the same animations as normal ratkins.
            AnimationHelper.SetupAnimationClips(this, string.Empty, "Ratkin"); // Use the ratkin animations.
            // Nothing is randomised here, so this pass acts only on the prefab's own renderers.
            DestroyInactiveRenderers(Visual);
        }
    } // RatkinLeaderController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
