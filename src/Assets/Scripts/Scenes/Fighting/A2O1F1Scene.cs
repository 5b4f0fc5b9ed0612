/*
 * Sets up a fighting scene with three enemy objects. Before the base scene's Awake runs, each
 * enemy is shown or hidden according to the active quest.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Assets.Scripts.Scenes.Fighting
{
    public class A2O1F1Scene : FightingGameScene
    {
        #region Fields

        public GameObject Enemy1;
        public GameObject Enemy2;
        public GameObject Enemy3;

        #endregion

        #region Properties

        public override string SceneLocationId => "A2O1F1";

        protected override string AutoGameMusicName
        {
            get { return "game_fighting_1"; }
        }

        #endregion

        public override void Awake()
        {
            // Runs before XQContext.ActiveQuest is read below.
            XQContext.Initialize();

            // Each enemy is enabled only for its own quest id. Because the three ids differ, at
            // most one enemy is active at a time.
            SetActive(Enemy1, XQContext.ActiveQuest.QuestId == "Q2_04F");
            SetActive(Enemy2, XQContext.ActiveQuest.QuestId == "Q2_05F");
            SetActive(Enemy3, XQContext.ActiveQuest.QuestId == "Q2_06F");

            base.Awake();
        }
    }
}
