/*
 * Only supplies fixed settings for the A3O2S1 location, overriding GameScene defaults. These cover
 * the navigation step and slope limits, the intensity, range and height of the hero light, the
 * enemy light intensity, and the automatic dungeon music.
 */
namespace Zenvodor.XQuestARPG1.Game.Scenes {
    using UnityEngine;
    using Zenvodor.XQuestARPG1.Controllers;
    using Zenvodor.XQuestARPG1.Controllers.Props;
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using Zenvodor.XQuestARPG1.Engine.Language;
    using Zenvodor.XQuestARPG1.Engine.UI;
    using Zenvodor.XQuestARPG1.Items.Base;
    using Zenvodor.XQuestARPG1.Items.Game;

    public class A3O2S1Scene : GameScene {

        public override string SceneLocationId { get {
                return "A3O2S1";
            }
        }

        protected override float HeroAgentStepOffset { get {
                return 0.4f;
            }
        }

        protected override float HeroAgentSlopeLimit { get {
                return 45f;
            }
        }

        protected override float HeroLightIntensity { get {
                return 6f;
            }
        }

        protected override float HeroLightRange { get {
                return 6f;
            }
        }

        protected override float HeroLightY { get {
                return 3f;
            }
        }

        protected override float EnemiesLightIntensity { get {
                return 1.5f;
            }
        }

        protected override string AutoGameMusicName { get {
                return "game_dungeon_2";
            }
        }

    } // A3O2S1Scene

}
