/*
 * A scene that sets hero navigation, camera angle and hero light through fixed overrides, then at
 * Start shows or hides three boss objects and picks music from the active quest task. Which bosses
 * show depends on the numeric TaskId of quest "Q2_02P", while music depends on the TaskCode
 * string. CheckGameMusic runs on Start and after each task completion, and SetBattleMusic runs
 * whenever the scene focuses on an object. Completing task 13 clears enemies before the base
 * handles that completion.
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
    public class A2O2P1Scene : GameScene
    {
        public GameObject Boss1;
        public GameObject Boss2;
        public GameObject Boss3;

        public override string SceneLocationId
        {
            get
            {
                return "A2O2P1";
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
                return 45.0f;
            }
        }

        protected override float CameraYAngle
        {
            get
            {
                return 50.0f;
            }
        }

        protected override float HeroLightIntensity
        {
            get
            {
                return 8.0f;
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

        public override void Start()
        {
            base.Start();
            InitQuestItems();

            CheckGameMusic(false);
        }

        private void InitQuestItems()
        {
            // All three flags start false, so every boss is hidden when there is no active quest
            // or task, or when the quest is not "Q2_02P".
            bool spawnBoss1 = false, spawnBoss2 = false, spawnBoss3 = false;

            if (XQContext.ActiveQuest != null && XQContext.ActiveTask != null && XQContext.ActiveQuest.QuestId == "Q2_02P")
            {
                // The thresholds 9, 11 and 13 nest, so bosses drop out one at a time as the task
                // advances. TaskId 10 hides Boss1 but keeps Boss2 and Boss3, TaskId 12 keeps only
                // Boss3, and TaskId 14 hides all three and clears the remaining enemies.
                if (XQContext.ActiveTask.TaskId <= 9)
                    spawnBoss1 = true;

                if (XQContext.ActiveTask.TaskId <= 11)
                    spawnBoss2 = true;

                if (XQContext.ActiveTask.TaskId <= 13)
                    spawnBoss3 = true;

                if (XQContext.ActiveTask.TaskId > 13)
                    RemoveAllEnemies(true, true, false);
            }

            SetActive(Boss1, spawnBoss1);
            SetActive(Boss2, spawnBoss2);
            SetActive(Boss3, spawnBoss3);
        }

        protected override void QuestTask_TaskCompleted(QuestTaskController taskController,
            QuestTaskCompletionTypes completeType, bool isQuestActivator)
        {
            // Enemies are removed before the base call, so the base handles task 13's completion
            // with the area already cleared.
            if (taskController.TaskId == 13)
            {
                RemoveAllEnemies(true, true, false);
            }

            base.QuestTask_TaskCompleted(taskController, completeType, isQuestActivator);
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            // The base runs first, so CheckGameMusic reads XQContext.ActiveTask as it stands after
            // that call.
            base.TaskCompleted(isQuestActivator);

            CheckGameMusic(true);
        }

        //called when the player is walking to a monster, etc.
        public override void FocusOnObject(GameObject obj)
        {
            // Every focus switches to a battle track, whatever was playing before.
            base.FocusOnObject(obj);

            SetBattleMusic();
        }

        private void CheckGameMusic(bool isTaskCompleted)
        {
            // After a completion the track changes back to game_dark_2 only when a task is active
            // and it is not one of the three boss tasks; otherwise the current music is kept. On
            // Start with no active task, the music falls back to game_dark_2.
            if (!isTaskCompleted)
            {
                if (XQContext.ActiveTask != null && (XQContext.ActiveTask.TaskCode == "KillMiniboss2"
                    || XQContext.ActiveTask.TaskCode == "KillMiniboss3"
                    || XQContext.ActiveTask.TaskCode == "KillChurchBoss"))
                {
                    SetBattleMusic();
                }
                else
                {
                    SetCurrentMusic("game_dark_2", false);
                }
            }
            else
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode != "KillMiniboss2"
                    && XQContext.ActiveTask.TaskCode != "KillMiniboss3"
                    && XQContext.ActiveTask.TaskCode != "KillChurchBoss")
                {
                    SetCurrentMusic("game_dark_2", false);
                }
            }
        }

        private void SetBattleMusic()
        {
            // A null task fails both checks and falls through to game_boss_battle4. Each church
            // dungeon code shares a track with its matching boss code.
            if (XQContext.ActiveTask != null && (XQContext.ActiveTask.TaskCode == "KillChurchBoss"
                || XQContext.ActiveTask.TaskCode == "ClearChurchDung4"))
            {
                SetCurrentMusic("game_boss_battle1", false);
            }
            else if (XQContext.ActiveTask != null && (XQContext.ActiveTask.TaskCode == "KillMiniboss3"
                || XQContext.ActiveTask.TaskCode == "ClearChurchDung3"))
            {
                SetCurrentMusic("game_battle2", false);
            }
            else
            {
                SetCurrentMusic("game_boss_battle4", false);
            }
        }


    }
}
