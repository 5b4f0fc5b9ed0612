using ZenvodorCore.Engine;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Data.Conf;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Items.Character;
using Zenvodor.XQuestARPG1.Items.Inventory;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Engine.Game;
using Zenvodor.XQuestARPG1.Items.Inventory.Container;
using CinemaDirector;
using Zenvodor.XQuestARPG1.Items.Character.Config;
using Zenvodor.XQuestARPG1.Data.Conf.Definition;
using Zenvodor.XQuestARPG1.Items.Character.Controller.Enemy.State;
using UnityEngine.Events;
using Zenvodor.XQuestARPG1.Items.Character.Controller.Hero.Action;
using Zenvodor.XQuestARPG1.Data.Player;
using Zenvodor.XQuestARPG1.Resource.Item.UserManual;
using Zenvodor.XQuestARPG1.Items.AI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	public class A4O4P1_2Scene : GameScene
	{
	    
	    #region GAME SCENE

	    public override string SceneLocationId
	    {
	        get { return "A4O4P1_2"; }
	    }

	    protected override float HeroAgentStepOffset
	    {
	        get { return 0.5f; }
	    }

	    protected override float HeroAgentSlopeLimit
	    {
	        get { return 45; }
	    }

	    protected override float HeroLightIntensity
	    {
	        get { return 6f; }
	    }

	    protected override float HeroLightRange
	    {
	        get { return 7f; }
	    }

	    protected override float HeroLightY
	    {
	        get { return 5f; }
	    }

	    protected override string AutoGameMusicName
	    {
	        get { return "game_tension_evil_near"; }
	    }

	    #endregion
	}
}
