/*
 * Global cutscene event that shows dialogue line LineIdx for Duration seconds through the
 * DialoguesCutscene taken from the game scene's GameObject. It does nothing when there is no game
 * scene instance.
 */
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace CinemaDirector
{
    [CutsceneItemAttribute("AQUEST", "Display Dialogue Line", CutsceneItemGenre.GlobalItem)]
    public class DisplayDialogueLine : CinemaGlobalEvent
    {
        public int LineIdx = 0;
        public float Duration = 3.0f;

        public override void Trigger()
        {
            if (GameScene.Instance != null)
            {
                DialoguesCutscene cutSceneDialogues = DialoguesCutscene.GetInstance(GameScene.Instance.gameObject);
                cutSceneDialogues.DisplayDialogueLine(LineIdx, Duration);
            }
        }
    }
}
