/*
 * Runs the Act 2 cellar-exit skirmish location. It shows the task NPCs only during the Findparents
 * task, removes the enemies when the Exit task is active on entry, and picks music from the task.
 * Start and TaskCompleted both go through CheckGameMusic, and focusing on any object switches to
 * battle music.
 */
using CinemaDirector;
using UnityEngine;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Controllers.Props;
using Zenvodor.XQuestARPG1.Items.Game;
using Zenvodor.XQuestARPG1.Domain.Quests;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain;
using Assets.Scripts.Domain;


namespace Zenvodor.XQuestARPG1.Game.Scenes
{
	/// <summary>
	/// Часть 2. Cтычка на выходе из подвалов
	/// </summary>
	public class A2O1S1Scene : GameScene
    {
        public GameObject Task_NPCS;

        public override string SceneLocationId
        {
            get
            {
                return "A2O1S1";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.25f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 35f;
            }
        }

        protected override float HeroLightIntensity
        {
            get
            {
                return 12;
            }
        }

        protected override float HeroLightRange
        {
            get
            {
                return 8;
            }
        }

        protected override float HeroLightY
        {
            get
            {
                return 6;
            }
        }

        protected override float EnemiesLightIntensity
        {
            get
            {
                return 1.3f;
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
            SetActive(Task_NPCS, false);
            // Task codes are compared exactly, including case: Findparents, Exit and KillBoss.
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "Findparents")
            {
                SetActive(Task_NPCS, true);
            }
            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "Exit")
            {
                RemoveAllEnemies(true, true, false);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);

            CheckGameMusic(true);
        }

        /// <summary>
        /// Any focus switches to battle music, with no check of which object it is.
        /// </summary>
        public override void FocusOnObject(GameObject obj)
        {
            base.FocusOnObject(obj);

            SetCurrentMusic("game_battle3", false);
        }

        /// <summary>
        /// On entry, KillBoss gives battle music and every other task gives cave music; after any
        /// task completion the music always returns to cave music, for example once the boss task
        /// is done.
        /// </summary>
        private void CheckGameMusic(bool isTaskCompleted)
        {
            if (!isTaskCompleted)
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss")
                {
                    SetCurrentMusic("game_battle3", false);
                }
                else
                {
                    SetCurrentMusic("game_cave_1", false);
                }
            }
            else
            {
                SetCurrentMusic("game_cave_1", false);
            }
        }
    }
}
