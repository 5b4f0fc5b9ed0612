/*
 * Defines the Act 2 horse scene as a HorseGameScene that overrides only its location id "A2H1" and
 * its quest id "Q2_09H"; all other behaviour comes from the base class.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Domain.Quests;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Game.Scenes;


namespace Assets.Scripts.Scenes.Act2
{
	public class A2HorseScene : HorseGameScene
	{
        public override string SceneLocationId
        {
            get
            {
                return "A2H1";
            }
        }

        public override string SceneQuestId
        {
            get
            {
                // A2BaseScene.PrimaryQuestCompleted reloads the game scene when this quest id is
                // the active quest.
                return "Q2_09H";
            }
        }
	}
}
