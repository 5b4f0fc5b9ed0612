/*
 * Specializes the horse game scene with a fixed location identifier and quest identifier, each
 * returned as a constant on every read.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Assets.Scripts.Scenes.Act1
{
	public class A1HorseScene : HorseGameScene
	{
		public A1HorseScene() : base()
		{

		}

		public override string SceneLocationId
		{
			get
			{
				return "A1H1";
			}
		}

		public override string SceneQuestId
		{
			get
			{
				return "Q1_08H";
			}
		}
	}
}
