/*
 * Boss enemy controller whose only customization is setting up its animation clips with an empty
 * string.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossGoddessController : EnemyController
    {
        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty);
        }
    }
}
