/*
 * Supplies the horse-game base scene with its fixed location id "A3H1" and quest id "Q3_09H";
 * everything else comes from HorseGameScene.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Assets.Scripts.Scenes.Act3
{
    public class A3HorseScene : HorseGameScene
    {
        public override string SceneLocationId
        {
            get
            {
                return "A3H1";
            }
        }

        public override string SceneQuestId
        {
            get
            {
                return "Q3_09H";
            }
        }
    }
}
