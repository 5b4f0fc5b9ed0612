/*
 * Forwards the reward button click as the ButtonVideoRewardClicked event whenever a listener is
 * subscribed.
 */
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class VideoRewardPanel : BaseUI
    {
        public delegate void ButtonVideoRewardClickedDelegate();
        public event ButtonVideoRewardClickedDelegate ButtonVideoRewardClicked;

        public void ButtonRewardClicked()
        {
            if (ButtonVideoRewardClicked != null) ButtonVideoRewardClicked();
        }
    }
}
