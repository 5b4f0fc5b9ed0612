/*
 * Boss enemy controller that only sets up its animation clips with an empty string.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossThomasController : EnemyController
    {
        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty);
        }
    }
}
