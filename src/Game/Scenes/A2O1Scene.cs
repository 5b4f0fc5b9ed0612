/*
 * Runs the upper dungeon location. Awake completes the ExitLowerLevel task of Q2_01P on arrival
 * through the quest context, and Start then sets magic wall 1 and the allies. Wall 1 is open only
 * during Q2_01P tasks 3 to 6. Allies from allies1 are created only during tasks 0 to 2, with the
 * daughter NPC hidden while they exist. Reaching task 3 clears the allies flag and redoes the
 * layout.
 */
using CinemaDirector;
using UnityEngine;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Quests;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain;


namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Верхняя часть подземелья
	/// </summary>
	public class A2O1Scene : GameScene
    {
        private GameObject magicWall1;

        public GameObject npcDaughter;
        public GameObject allies1;

        private bool alliesGenerated = false;

        public override string SceneLocationId
        {
            get
            {
                return "A2O1";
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

        public override bool IsActionsDisabledInScene
        {
            get
            {
                return true;
            }
        }

        protected override string AutoGameMusicName
        {
            get
            {
                return "game_castle1";
            }
        }

        public override void Awake()
        {
            base.Awake();

            // Completion happens in Awake, before Start lays out walls and allies, so the layout
            // reads the task that follows ExitLowerLevel.
            CheckCompleteQuests();
        }

        private void CheckCompleteQuests()
        {
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskCode == "ExitLowerLevel")
            {
                // Goes straight to the context rather than through this scene's TaskCompleted
                // override.
                XQContext.ActiveTaskCompleted();
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // Example: at task 3 the flag is cleared and InitQuestItems runs; because 3 is above 2
            // the ally branch is skipped, so the daughter is shown, allies1 is hidden and wall 1
            // opens.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId == 3)
            {
                alliesGenerated = false;

                InitQuestItems();
            }
        }

        public override void Start()
        {
            base.Start();

            InitQuestItems();
        }

        private void InitQuestItems()
        {
            magicWall1 = gameObject.FindByName("MagicWall1");

            CheckActiveWalls();

            InitSceneObjects();
        }

        private void CheckActiveWalls()
        {
            SetActive(magicWall1, true);

            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.Info != null && XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId >= 3 && XQContext.ActiveTask.TaskId <= 6)
            {
                SetActive(magicWall1, false);
            }
        }

        private void InitSceneObjects()
        {
            // When allies were already built this does nothing, leaving the daughter and the
            // allies as they were.
            if (!alliesGenerated)
            {
                SetActive(npcDaughter, true);

                SetActive(allies1, false);

                if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_01P" && XQContext.ActiveTask.TaskId <= 2)
                {
                    RemoveAlly(false);
                    SetActive(npcDaughter, false);

                    InitQuestAllies(allies1, null);

                    alliesGenerated = true;
                }
            }
        }
	}
}
