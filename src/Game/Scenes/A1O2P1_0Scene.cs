/*
 * Controls the dungeon location "A1O2P1_0": the boss enemy region stays only while Q1_03P is at
 * task 4 or earlier, or has no active task, and the music follows the KIllGhost and ExitDungeon
 * tasks, set in Start and again after each task completion.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Base scene class
	/// </summary>
	public class A1O2P1_0Scene : GameScene
	{
		#region Fields
		public GameObject BossEnemyRegion;
		#endregion Fields

		public A1O2P1_0Scene() : base()
		{

		}

		#region Properties

		public override string SceneLocationId
		{
			get
			{
				return "A1O2P1_0";
			}
		}

		protected override float HeroAgentStepOffset
		{
			get
			{
				return 0.5f;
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
				return 7f;
			}
		}
		protected override float HeroLightY
		{
			get
			{
				return 5f;
			}
		}

		#endregion Properties

		#region Methods

		public override void Start()
		{
			base.Start();

			InitQuestItems();

			CheckGameMusic();
		}

		private void InitQuestItems()
		{
			// Q1_03P at task 2 leaves the region as placed, while task 5, another quest or no
			// quest hides it.
			if (XQContext.ActiveQuest == null || XQContext.ActiveQuest.QuestId != "Q1_03P")
			{
				SetActive(BossEnemyRegion, false);
			}
			else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 4)
			{
				SetActive(BossEnemyRegion, false);
			}
		}

		protected override void TaskCompleted(bool isQuestActivator = false)
		{
			base.TaskCompleted(isQuestActivator);

			CheckGameMusic(true);
		}

		/// <summary>
		/// On Start any task other than KIllGhost gets the dark music. After a completion only
		/// KIllGhost or ExitDungeon switch the track, and other tasks keep the one playing. Task
		/// codes are compared exactly, so the spelling KIllGhost must match the task data.
		/// </summary>
		private void CheckGameMusic(bool isTaskCompleted = false)
		{
			if (isTaskCompleted)
			{
				if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KIllGhost")
				{
					SetCurrentMusic("game_battle2", false);
				}
				else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "ExitDungeon")
				{
					SetCurrentMusic("game_dark_2", false);
				}
			}
			else
			{
				if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KIllGhost")
				{
					SetCurrentMusic("game_battle2", false);
				}
				else
				{
					SetCurrentMusic("game_dark_2", false);
				}
			}
		}

		#endregion Methods
	}
}
