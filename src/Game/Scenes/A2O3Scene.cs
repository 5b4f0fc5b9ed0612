/*
 * A scene that only overrides settings: its location id, hero navigation step offset and slope
 * limit, and the automatic music track "game_outdoor_forest_2". All of its behavior is inherited
 * from GameScene.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Engine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A2O3Scene : GameScene
    {
        public override string SceneLocationId
        {
            get
            {
                return "A2O3";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.45f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 40.0f;
            }
        }

        protected override string AutoGameMusicName
        {
            get
            {
                return "game_outdoor_forest_2";
            }
        }


    }
}
