/*
 * Boss enemy controller that sets up its animation clips and overrides two animation flags: walk
 * is used in place of run, and idle is not used as stun.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossLeviathanController : EnemyController
    {
        public override bool AnimUseWalkAsRun
        {
            get { return true; }
        }

        public override bool AnimUseIdleAsStun
        {
            get { return false; }
        }

        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty);
        }
    }
}
