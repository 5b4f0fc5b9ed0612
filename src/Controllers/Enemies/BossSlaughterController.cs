/*
 * Boss enemy controller that sets up its animation clips and reports true for AnimUseWalkAsRun, so
 * walk stands in for run.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossSlaughterController : EnemyController
    {
        public override bool AnimUseWalkAsRun
        {
            get { return true; }
        }

        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty);
        }
    }
}
