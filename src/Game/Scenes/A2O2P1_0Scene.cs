/*
 * Runs the church area location. On arrival, Awake completes the LeaveChurchDung task of Q2_02P
 * through the quest context. Start, and every later task completion, shows NpcFatherThomas only
 * during Q2_02P and NpcChurchAid only during Q2_08P, and shows the exit teleport to A2BASE except
 * while Q2_02P is below task 16.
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
using UI = Zenvodor.XQuestARPG1.Engine.UI;


namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Область с церковью
	/// </summary>
	public class A2O2P1_0Scene : GameScene
    {
        public GameObject NpcFatherThomas;
        public GameObject NpcChurchAid;

        public override string SceneLocationId
        {
            get
            {
                return "A2O2P1_0";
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
                return "game_cathedral1";
            }
        }

        protected override float CameraYAngle
        {
            get
            {
                return 50f;
            }
        }

        protected override float HeroLightIntensity
        {
            get
            {
                return 6;
            }
        }

        protected override float HeroLightRange
        {
            get
            {
                return 0;
            }
        }

        protected override float HeroLightY
        {
            get
            {
                return 0;
            }
        }

        public override void Awake()
        {
            base.Awake();

            CheckCompleteQuests();
        }

        public override void Start()
        {
            base.Start();

            InitQuestItems();
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // Rerun so the NPCs and the teleport follow the new task; for example, the teleport
            // appears as soon as Q2_02P reaches task 16.
            InitQuestItems();
        }

        private void InitQuestItems()
        {
            // The exit is on by default, and only Q2_02P before task 16 turns it off. Example: at
            // task 15 the teleport is hidden, and at task 16 it is shown and pointed at A2BASE.
            bool isExit = true;
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId < 16)
            {
                isExit = false;
            }

            SetActive(NpcFatherThomas, XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_02P");
            SetActive(NpcChurchAid, XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_08P");
            SetActive(gameTeleport.gameObject, isExit);

            if (isExit)
            {
                gameTeleport.SetLocationId("A2BASE", false);
            }
        }

        private void CheckCompleteQuests()
        {
            // Completed in Awake, before Start lays out the scene for the following task.
            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q2_02P" && XQContext.ActiveTask.TaskCode == "LeaveChurchDung")
            {
                XQContext.ActiveTaskCompleted();
            }
        }
	}
}
