/*
 * Boss enemy controller that only sets up its animation clips, passing "boss_gloryarmor" as a
 * second argument after an empty string.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossGloryarmor2Controller : EnemyController
    {

        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty, "boss_gloryarmor");
        }
    }
}
