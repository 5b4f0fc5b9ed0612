/*
 * Relays a click on the reward button to whoever subscribes to ButtonFacebookRewardClicked; with
 * no subscriber the click is ignored.
 */
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.Analytics;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class FacebookRewardPanel : BaseUI
    {
        /// <summary>
        /// Parameterless signature: the event carries no data about the click.
        /// </summary>
        public delegate void ButtonFacebookRewardClickedDelegate();
        public event ButtonFacebookRewardClickedDelegate ButtonFacebookRewardClicked;
        
        public void ButtonFBRewardClicked()
        {
            if (ButtonFacebookRewardClicked != null)
            {
                ButtonFacebookRewardClicked();
            }
        }
    }
}
