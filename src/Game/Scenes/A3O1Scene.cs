/*
 * Sets up the A3O1 outdoor location, overriding navigation, enemy light and automatic music
 * values. On Start it shows LeaderRegion only while quest Q3_01P is at task 3.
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

    public class A3O1Scene : GameScene {

        public GameObject LeaderRegion;

        public override string SceneLocationId { get {
                return "A3O1";
            }
        }

        protected override float HeroAgentStepOffset { get {
                return 0.3f;
            }
        }

        protected override float HeroAgentSlopeLimit { get {
                return 25f;
            }
        }

        protected override string AutoGameMusicName { get {
                return "game_outdoor_forest_1";
            }
        }

        protected override float EnemiesLightIntensity { get {
                return 1.2f;
            }
        }

        public override void Start() {
            base.Start();

            InitQuestItems();
        }

        private void InitQuestItems() {
            bool activeLeader = false;

            // Both quest and task must match. With no active task controller, or for example at
            // task 4 of the same quest, the region stays hidden.
            if (activeTaskController != null && activeTaskController.QuestId == "Q3_01P" && activeTaskController.TaskId == 3) {
                activeLeader = true;
            }
            
            // This runs only on Start, so a change of task shows or hides the region on the next
            // load.
            SetActive(LeaderRegion, activeLeader);
        }

    } // A3O1Scene

}
