/*
 * A scene with fixed hero navigation, camera and light overrides that, at Start, shows one boss
 * object only early in quest "Q2_02P" and picks music by the active task code. CheckGameMusic runs
 * on Start and after each task completion, and focusing on any object always switches to
 * game_battle1.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Common.XQConsts;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A2O2P1_1Scene : GameScene
    {
        public GameObject Boss1;

        public override string SceneLocationId
        {
            get
            {
                return "A2O2P1_1";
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
            bool spawnBoss1 = false;

            // Boss1 is active only while quest "Q2_02P" is on a task with TaskId 6 or lower.
            // TaskId 7, a different quest, or no active task all hide it.
            if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == "Q2_02P"
                && XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId <= 6)
            {
                spawnBoss1 = true;
            }

            SetActive(Boss1, spawnBoss1);
        }
        protected override void TaskCompleted(bool isQuestActivator)
        {
            // The base completion runs first, so the music check sees the task that is active
            // after it.
            base.TaskCompleted(isQuestActivator);

            CheckGameMusic(true);
        }

        //called when the player is walking to a monster, etc.
        public override void FocusOnObject(GameObject obj)
        {
            base.FocusOnObject(obj);

            SetCurrentMusic("game_battle1", false);
        }

        private void CheckGameMusic(bool isTaskCompleted)
        {
            // On Start, the "KillMiniboss1" task gets battle music, and any other task, or no
            // task, gets game_dark_1. After a completion, game_dark_1 is set only for a non-null
            // task other than "KillMiniboss1"; otherwise the current track stays.
            if (!isTaskCompleted)
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillMiniboss1")
                {
                    SetCurrentMusic("game_battle1", false);
                }
                else
                {
                    SetCurrentMusic("game_dark_1", false);
                }
            }
            else
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode != "KillMiniboss1")
                {
                    SetCurrentMusic("game_dark_1", false);
                }
            }
        }




    }
}
