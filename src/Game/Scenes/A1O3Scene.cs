/*
 * Configures location A1O3 with navigation values and music. On Start it completes task 2 of quest
 * Q1_06F as AreaCleared when that task is the active task controller, so arriving here finishes
 * it.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O3Scene : GameScene
    {
        public override string SceneLocationId { get { return "A1O3"; } }

        protected override float HeroAgentStepOffset { get { return 0.45f; } }
        protected override float HeroAgentSlopeLimit { get { return 40; } }

        protected override string AutoGameMusicName { get { return "game_outdoor_forest_3"; } }

        public override void Start()
        {
            base.Start();
            CheckQuest();
        }

        private void CheckQuest()
        {
            if (activeTaskController != null && activeTaskController.QuestId == "Q1_06F" && activeTaskController.TaskId == 2)
            {
                QuestTask_TaskCompleted(activeTaskController, XQuestARPG1.Common.XQConsts.QuestTaskCompletionTypes.AreaCleared, false);
            }
        }
    }
}
