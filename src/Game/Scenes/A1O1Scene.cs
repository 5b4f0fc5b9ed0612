/*
 * Configures the forest location "A1O1" with low agent limits and automatic music; on Start it
 * settles side quests that end by reaching this area, then offers help for the FindCave task.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;
using UnityEngine.AI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Scene class
	/// </summary>
	public class A1O1Scene : GameScene
	{
		#region Fields

		#endregion Fields

		public A1O1Scene() : base()
		{

		}

		#region Properties

		public override string SceneLocationId
		{
			get
			{
				return "A1O1";
			}
		}

		protected override float HeroAgentStepOffset
		{
			get
			{
				return 0.13f;
			}
		}
		protected override float HeroAgentSlopeLimit
		{
			get
			{
				return 25f;
			}
		}
		protected override string AutoGameMusicName
		{
			get
			{
				return "game_outdoor_forest_2";
			}
		}

		#endregion Properties

		#region Methods

		public override void Start()
		{
			base.Start();

			CheckQuest();

			if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "FindCave")
			{
				CheckGameHelp(0.4f, "HelpGame08Manage");
			}
		}

		// Kuest principal actives
		private void CheckQuest()
		{
			// Entering this scene while the active task controller is at task 3 of Q1_02S or
			// Q1_03S completes that task as AreaCleared; any other quest or task is left alone.
			// This runs before the FindCave help check.
			if (activeTaskController != null)
			{
				if (activeTaskController.QuestId == "Q1_02S" && activeTaskController.TaskId == 3)
				{
					QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared);
				}
				else if (activeTaskController.QuestId == "Q1_03S" && activeTaskController.TaskId == 3)
				{
					QuestTask_TaskCompleted(activeTaskController, XQConsts.QuestTaskCompletionTypes.AreaCleared);
				}
			}
		}

		#endregion Methods
	}
}
