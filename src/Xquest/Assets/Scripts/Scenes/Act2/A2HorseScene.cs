using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Loaders.Level;
using UnityEngine;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Loaders.Scene;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Items.Game.Chars;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Loaders.Res;
using Zenvodor.XQuestARPG1.Actions.Dialogue;
using Zenvodor.XQuestARPG1.Engine.Actions;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Actions.Game;
using Zenvodor.XQuestARPG1.Actions;
using Zenvodor.XQuestARPG1.Common.Exceptions;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Game.Scenes;

using EquipmentContainer = Zenvodor.XQuestARPG1.Domain.Items.EquipmentContainer;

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
                return "Q2_09H";
            }
        }
	}
}
