/*
 * Configures location A1O3P1_0 with the hero navigation step offset and slope limit, the automatic
 * music track, and the hero light intensity, range and height, and calls InitQuestItems after the
 * base Start has run.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O3P1_0Scene : GameScene
    {
        public override string SceneLocationId { get { return "A1O3P1_0"; } }

        protected override float HeroAgentStepOffset { get { return 0.5f; } }
        protected override float HeroAgentSlopeLimit { get { return 45; } }

        protected override string AutoGameMusicName { get { return "game_dark_3"; } }

        protected override float HeroLightIntensity { get { return 6; } }
        protected override float HeroLightRange { get { return 7; } }
        protected override float HeroLightY { get { return 5; } }

        public override void Start()
        {
            base.Start();

            InitQuestItems();
        }

        private void InitQuestItems()
        {
        }
    }
}
