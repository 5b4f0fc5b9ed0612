/*
 * A scene that sets hero navigation limits, automatic music and hero light, and on Start removes
 * pickables that were already picked when the active task is "UnlockGate". Apart from that step,
 * all behavior comes from GameScene and the values these overrides return.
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
    public class A2O3P1_0Scene : GameScene
    {
        public override string SceneLocationId
        {
            get
            {
                return "A2O3P1_0";
            }
        }

        protected override float HeroAgentStepOffset
        {
            get
            {
                return 0.45f;
            }
        }

        protected override float HeroAgentSlopeLimit
        {
            get
            {
                return 45.0f;
            }
        }

        protected override string AutoGameMusicName
        {
            get
            {
                return "game_dark_3";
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
            InitQuestItems();
        }

        private void InitQuestItems()
        {
            // Only the "UnlockGate" task triggers the removal; with any other task, or no active
            // task, the pickables stay as placed.
            if (XQContext.ActiveTask != null && XQContext.ActiveTask.TaskCode == "UnlockGate")
            {
                RemovePickablesAlreadyPicked();
            }
        }


    }
}
