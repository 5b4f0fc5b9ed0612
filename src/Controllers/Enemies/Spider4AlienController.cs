using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Aliens need running walk.
    /// </summary>
    public class Spider4AlienController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            // No material randomisation here, unlike the giant and arachnid controllers.
            AnimationHelper.SetupAnimationClips(this); // Use the Spider 4 alien animations.
        }
    } // Spider4AlienController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
