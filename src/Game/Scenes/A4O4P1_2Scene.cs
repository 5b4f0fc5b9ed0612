/*
 * Sets up location A4O4P1_2 through overrides only: hero agent step offset and slope limit, hero
 * light intensity, range and height, and the automatic game music name, with no cutscenes or quest
 * logic of its own.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Engine.UI;
using CinemaDirector;
using UnityEngine.Events;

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
