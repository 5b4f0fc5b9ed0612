using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Mutants need running walk.
    /// </summary>
    public class Spider3MutantController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }

        protected override void SetupVisual()
        {
            // No material randomisation here, unlike the giant and arachnid controllers.
            AnimationHelper.SetupAnimationClips(this); // Use the Spider 3 mutant animations.
        }
    } // Spider3MutantController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
