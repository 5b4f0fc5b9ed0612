using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Zenvodor.XQuestARPG1.Game.Scenes
{
    /// <summary>
    /// Игровая сцена, тестовый запуск.
    /// </summary>
    public class TestGameScene : GameScene
    {
        /// <summary>
        /// ID местоположения сцены.
        /// </summary>
        public override string SceneLocationId { get { return "A1O4"; } }

        /// <summary>
        /// Высота шага агента героя.
        /// </summary>
        protected override float HeroAgentStepOffset { get { return 0.5f; } }

        /// <summary>
        /// Предельный угол склона для агента героя, в градусах.
        /// </summary>
        protected override float HeroAgentSlopeLimit { get { return 45f; } }
        /// <summary>
        /// Actions stay available in this test scene.
        /// </summary>
        public override bool IsActionsDisabledInScene { get { return false; } }

        /// <summary>
        /// Обьект для фокуса камеры.
        /// </summary>
        public GameObject FocusObject;

        public override void Start()
        {
            // Only forwards to the base scene. The test scene adds no start-up of its own.
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        private void PrintQuestRewards()
        {
        }

        private IEnumerator Test1()
        {
            yield return new WaitForSeconds(0.1f);
            // The second track replaces the first four seconds of scaled time later. Both waits
            // stall while the game is paused.
            SetCurrentMusic("game_battle1");

            yield return new WaitForSeconds(4f);
            SetCurrentMusic("game_dark_1");
        }
    }
}
