/*
 * A fighting scene that only names its location id and the shared fighting music for
 * FightingGameScene.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Assets.Scripts.Scenes.Fighting
{
    public class A4F1Scene : FightingGameScene
    {

        public override string SceneLocationId => "A4F1";

        protected override string AutoGameMusicName
        {
            get { return "game_fighting_1"; }
        }
    }
}
