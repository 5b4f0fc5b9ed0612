/*
 * Controls which exits of location A1O2 are open, based on quest Q1_03P and mercenary play. Awake
 * first completes the ExitDungeon task if it is active. Start and every task completion then
 * recompute whether the A1O2P1_0 and A1O2P1 locations and their bloom objects are enabled. Because
 * Unity runs Awake before Start, InitQuestItems sees the task state after that completion.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O2Scene : GameScene
    {
        /// <summary>
        /// Bloom objects that follow their location: the dungeon bloom matches A1O2P1_0, and the
        /// graveyard bloom matches A1O2P1 through the inverted graveyard flag.
        /// </summary>
        public GameObject dungeonEntranceBloom;
        public GameObject graveyardEntranceBloom;

        public override string SceneLocationId { get { return "A1O2"; } }

        protected override float HeroAgentStepOffset { get { return 0.13f; } }
        protected override float HeroAgentSlopeLimit { get { return 25; } }

        protected override string AutoGameMusicName { get { return "game_outdoor_forest_2"; } }

        public override void Awake()
        {
            base.Awake();

            CheckCompleteQuests();
        }

        private void CheckCompleteQuests()
        {
            // Completes ExitDungeon on arrival; both context values are null-checked before their
            // IDs are read.
            if (XQuestARPG1.Common.XQContext.ActiveQuest != null && XQuestARPG1.Common.XQContext.ActiveTask != null &&
                XQuestARPG1.Common.XQContext.ActiveQuest.QuestId == "Q1_03P" && XQuestARPG1.Common.XQContext.ActiveTask.TaskCode == "ExitDungeon")
            {
                XQuestARPG1.Common.XQContext.ActiveTaskCompleted();
            }
        }

        public override void Start()
        {
            base.Start();

            InitQuestItems();
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            // Recomputes the entrances after each task completion, so a task ID moving past 6
            // updates them without a reload.
            InitQuestItems();
        }

        private void InitQuestItems()
        {
            // Margul's cave
            bool enableMarguls = XQuestARPG1.Common.XQContext.ActiveQuest != null && XQuestARPG1.Common.XQContext.ActiveTask != null &&
                XQuestARPG1.Common.XQContext.ActiveQuest.QuestId == "Q1_03P" && XQuestARPG1.Common.XQContext.ActiveTask.TaskId < 7;

            // Both flags share the same quest test (Q1_03P with task ID below 7), but mercenary
            // play forces them apart: the dungeon flag off and the graveyard flag on.
            if (XQuestARPG1.Common.XQContext.IsPlayingMercenaryQuest())
            {
                enableMarguls = false;
            }

            SetLocationEnabled("A1O2P1_0", enableMarguls);
            SetActive(dungeonEntranceBloom, enableMarguls);

            // Graveyard - and exit from Royal Fortress
            bool enableGraveyard = XQuestARPG1.Common.XQContext.ActiveQuest != null && XQuestARPG1.Common.XQContext.ActiveTask != null &&
                XQuestARPG1.Common.XQContext.ActiveQuest.QuestId == "Q1_03P" && XQuestARPG1.Common.XQContext.ActiveTask.TaskId < 7;

            if (XQuestARPG1.Common.XQContext.IsPlayingMercenaryQuest())
            {
                enableGraveyard = true;
            }

            // The graveyard flag is applied inverted. Example: Q1_03P task 5 makes both flags
            // true, enabling A1O2P1_0 and disabling A1O2P1; task 7 or another quest makes both
            // false, so A1O2P1 opens and A1O2P1_0 closes; mercenary play disables both.
            SetLocationEnabled("A1O2P1", !enableGraveyard);
            SetActive(graveyardEntranceBloom, !enableGraveyard);
        }
    }
}
