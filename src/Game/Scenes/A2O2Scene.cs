/*
 * A scene that sets hero navigation limits and automatic music, and completes one pending task by
 * itself on Start. When the active task controller belongs to quest "Q2_07S" with TaskId 4, Start
 * reports that task as completed by a boss kill, so entering the scene on that task advances the
 * quest.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Engine.UI;
using Zenvodor.XQuestARPG1.Items.Game;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A2O2Scene : GameScene
    {
        public override string SceneLocationId
        {
            get
            {
                return "A2O2";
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
                return 40.0f;
            }
        }

        protected override string AutoGameMusicName
        {
            get
            {
                return "game_dark_4";
            }
        }

        public override void Start()
        {
            base.Start();
            CheckCompleteQuests();
        }

        private void CheckCompleteQuests()
        {
            // Both XQContext.ActiveTask and the inherited activeTaskController must be non-null.
            // The quest and task ids are read from the controller, and the completion is raised
            // with isQuestActivator set to false.
            if (XQContext.ActiveTask != null && activeTaskController != null
                && activeTaskController.QuestId == "Q2_07S"
                && activeTaskController.TaskId == 4)
            {
                QuestTask_TaskCompleted(activeTaskController, QuestTaskCompletionTypes.BossKilled, false);
            }
        }


    }
}
