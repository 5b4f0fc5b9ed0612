using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Elven enemies: the common enemy visual (LevelPrefabs.GetEnemyPrefab) with their own animations.
    /// </summary>
    public class ElvenController : EnemyController
    {
        /// <summary>
        /// Runs last in Init, after InitVisual and InitEnemy, so the visual and the components
        /// added in InitEnemy already exist here.
        /// </summary>
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this);
        }
    }
}
