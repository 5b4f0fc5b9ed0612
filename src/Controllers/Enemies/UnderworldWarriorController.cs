/*
 * Only sets up the underworld warrior's animation clips. Everything else comes from
 * EnemyController.
 */
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class UnderworldWarriorController : EnemyController
    {
        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
        }
    }
}
