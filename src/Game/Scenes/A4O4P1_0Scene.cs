/*
 * Sets up one game scene with fixed hero navigation and light values, a boss region that is shown
 * only during one quest stage, and music chosen from the active task. Start runs the base setup
 * first, then hides the boss region if needed, then picks music. Music is picked again after each
 * completed task.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A4O4P1_0Scene : GameScene
    {
        /// <summary>
        /// InitQuestItems may switch this off. Nothing in this class switches it back on.
        /// </summary>
        public GameObject BossEnemyRegion;

        public A4O4P1_0Scene()
        {
        }

        public override string SceneLocationId
        {
            get
            {
                return "A4O4P1_0";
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

        public override void Start()
        {
            base.Start();
            this.InitQuestItems();
            this.CheckGameMusic(false);
        }

        private void InitQuestItems()
        {
            // The region stays active only while quest "Q4_04P" is active and there is no active
            // task or its TaskId is 8 or lower. For example, TaskId 9 hides it.
            if (XQContext.ActiveQuest == null || XQContext.ActiveQuest.QuestId != "Q4_04P")
            {
                this.SetActive(this.BossEnemyRegion, false);
            }
            else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskId > 8)
            {
                this.SetActive(this.BossEnemyRegion, false);
            }
        }

        protected override void TaskCompleted(bool isQuestActivator)
        {
            base.TaskCompleted(isQuestActivator);
            // Music is re-evaluated only after the base completion handling has run.
            this.CheckGameMusic(true);
        }

        /// <summary>
        /// When false, no task or any task other than KillBoss42 gets the tension track. When true,
        /// only KillBoss42 and GoNextLevel1B change the music, and any other task leaves the
        /// current track playing.
        /// </summary>
        private void CheckGameMusic(bool isTaskCompleted)
        {
            if (isTaskCompleted)
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss42")
                {
                    this.SetCurrentMusic("game_battle5", false);
                }
                else if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "GoNextLevel1B")
                {
                    this.SetCurrentMusic("game_tension_army_death", false);
                }
            }
            else
            {
                if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "KillBoss42")
                {
                    this.SetCurrentMusic("game_battle5", false);
                }
                else
                {
                    this.SetCurrentMusic("game_tension_army_death", false);
                }
            }
        }
    }
}
