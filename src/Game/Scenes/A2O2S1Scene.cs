/*
 * A scene that sets hero navigation limits, clears enemies when entered on an "Exit" task, and
 * needs two boss-kill completions before it passes one on to the base quest handling. Music is
 * game_battle1 during the "KillBoss" task and whenever the scene focuses on an object. It is
 * game_dark_3 on Start for any other task and after every completion.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Engine.UI;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A2O2S1Scene : GameScene
    {
        /// <summary>
        /// Counts BossKilled completions for the life of this scene instance; it starts at zero and
        /// nothing here resets it.
        /// </summary>
        private int countBossKilled;

        public override string SceneLocationId
        {
            get
            {
                return "A2O2S1";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.3f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 35.0f;
            }
        }

        public override void Start()
        {
            base.Start();
            InitQuestItems();

            CheckGameMusic(false);
        }

        private void InitQuestItems()
        {
            // Only an "Exit" task clears enemies; any other task, or no task, leaves them in
            // place.
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "Exit")
            {
                RemoveAllEnemies(true, true, false);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            CheckGameMusic(true);
        }

        //called when the player is walking to a monster, etc.
        public override void FocusOnObject(GameObject obj)
        {
            base.FocusOnObject(obj);

            SetCurrentMusic("game_battle1", false);
        }

        protected override void QuestTask_TaskCompleted(QuestTaskController taskController,
            QuestTaskCompletionTypes completeType, bool isQuestActivator)
        {
            // The first BossKilled completion only raises the count to 1 and returns. The second
            // and every later one reach the base. Completions of any other type always pass
            // straight through.
            if (completeType == QuestTaskCompletionTypes.BossKilled)
            {
                countBossKilled++;

                if (countBossKilled < 2)
                {
                    return;
                }
            }

            base.QuestTask_TaskCompleted(taskController, completeType, isQuestActivator);
        }

        private void CheckGameMusic(bool isTaskCompleted)
        {
            if (!isTaskCompleted)
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss")
                {
                    SetCurrentMusic("game_battle1", false);
                }
                else
                {
                    SetCurrentMusic("game_dark_3", false);
                }
            }
            else
            {
                // After any completion the track returns to game_dark_3, whatever the next task
                // is.
                SetCurrentMusic("game_dark_3", false);
            }
        }


    }
}
