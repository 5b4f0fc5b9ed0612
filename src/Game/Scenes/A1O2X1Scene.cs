/*
 * Configures location A1O2X1 through overrides only: hero navigation step offset and slope limit,
 * hero light intensity, range and height, the automatic music track, and IsNonRepeatableLocation
 * set to true.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    public class A1O2X1Scene : GameScene
    {
        public override string SceneLocationId { get { return "A1O2X1"; } }

        protected override float HeroAgentStepOffset { get { return 0.3f; } }
        protected override float HeroAgentSlopeLimit { get { return 45; } }

        protected override float HeroLightIntensity { get { return 6; } }
        protected override float HeroLightRange { get { return 6; } }
        protected override float HeroLightY { get { return 3; } }

        protected override string AutoGameMusicName { get { return "game_dungeon_1"; } }

        protected override bool IsNonRepeatableLocation { get { return true; } }
    }
}
