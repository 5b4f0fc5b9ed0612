/*
 * Sets up location "A1O1S1" through property overrides alone: hero agent step offset 0.4 and slope
 * limit 45, a hero light of intensity 6, range 6 at height 3, and "game_dungeon_1" as automatic
 * music; it adds no methods.
 */
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Scene class
	/// </summary>
	public class A1O1S1Scene : GameScene
	{
		#region Fields

		#endregion Fields

		public A1O1S1Scene() : base()
		{

		}

		#region Properties

		public override string SceneLocationId
		{
			get
			{
				return "A1O1S1";
			}
		}

		protected override float HeroAgentStepOffset
		{
			get
			{
				return 0.4f;
			}
		}
		protected override float HeroAgentSlopeLimit
		{
			get
			{
				return 45f;
			}
		}
		protected override float HeroLightIntensity
		{
			get
			{
				return 6f;
			}
		}
		protected override float HeroLightRange
		{
			get
			{
				return 6f;
			}
		}
		protected override float HeroLightY
		{
			get
			{
				return 3f;
			}
		}
		protected override string AutoGameMusicName
		{
			get
			{
				return "game_dungeon_1";
			}
		}

		#endregion Properties
	}
}
