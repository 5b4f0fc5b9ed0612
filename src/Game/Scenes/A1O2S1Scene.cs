/*
 * Configures scene A1O2S1 with hero navigation, camera angle, hero light and automatic music
 * values, and revives the ally whenever quest task 1 completes here.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O2S1Scene : GameScene
    {
        public override string SceneLocationId { get { return "A1O2S1"; } }

        protected override float HeroAgentStepOffset { get { return 0.3f; } }
        protected override float HeroAgentSlopeLimit { get { return 35; } }

        protected override string AutoGameMusicName { get { return "game_dark_4"; } }

        protected override float CameraYAngle { get { return 50; } }
        protected override float HeroLightIntensity { get { return 8; } }
        protected override float HeroLightRange { get { return 7; } }
        protected override float HeroLightY { get { return 5; } }

        /// <summary>
        /// The ally is revived before base.QuestTask_TaskCompleted runs, so the base handling
        /// already sees it alive; other task IDs go straight to the base.
        /// </summary>
        protected override void QuestTask_TaskCompleted(Zenvodor.XQuestARPG1.Controllers.Props.QuestTaskController taskController, XQuestARPG1.Common.XQConsts.QuestTaskCompletionTypes completeType, bool isQuestActivator)
        {
            if (taskController.TaskId == 1)
            {
                ReviveAllyIfDead();
            }

            base.QuestTask_TaskCompleted(taskController, completeType, isQuestActivator);
        }
    }
}
