/*
 * A fighting scene that supplies only its location id and music track name, and inherits all other
 * behavior from FightingGameScene.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Assets.Scripts.Scenes.Fighting
{
    public class A3F1Scene : FightingGameScene
    {
        #region Properties

        public override string SceneLocationId => "A3F1";

        protected override string AutoGameMusicName
        {
            get { return "game_fighting_1"; }
        }

        #endregion
    }
}
