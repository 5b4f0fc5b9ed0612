/*
 * Shows the horse game's end result: success or failure backgrounds, the score and the gold bonus,
 * then opens Win. Accept and Retry clicks are passed on as events, and the retry button appears
 * only after a failure.
 */
using Language = Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using System;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HorseGameOverPanel : BaseUI
    {
        public event Action AcceptClicked;
        public event Action RetryClicked;

        public BaseUIWindow Win;
        public Image bgSuccess;
        public Image bgImageSuccess;
        public Image bgFail;
        public Image bgImageFail;
        public Text txtScore;
        public Text txtBonusGold;
        public Button btnAccept;
        public Button btnRetry;

        public bool IsOpen { get { return Win != null && Win.IsOpen; } }

        public void ShowGameOver(bool isSuccess, int score, long rewardGold)
        {
            SetActive(bgSuccess, isSuccess);
            SetActive(bgFail, !isSuccess);
            SetActive(bgImageSuccess, isSuccess);
            SetActive(bgImageFail, !isSuccess);
            SetActive(btnRetry, !isSuccess);

            SetTextAndActive(txtScore, Language.XRes.GetString("gameHorseScore") + ": " + score.ToString("#,##0"));
            // Positive rewards get a plus sign, e.g. 1500 becomes +1,500, while zero shows as 0
            // with no sign.
            SetTextAndActive(txtBonusGold, (rewardGold <= 0 ? string.Empty : "+") + rewardGold.ToString("#,##0"));

            this.gameObject.SetActive(true);// For consistency
            Win.Show();
        }

        /// <summary>
        /// Neither button hides the panel; listeners decide whether to call Hide.
        /// </summary>
        public void ButtonAcceptClicked()
        {
            if (AcceptClicked != null) AcceptClicked();
        }

        public void ButtonRetryClicked()
        {
            if (RetryClicked != null) RetryClicked();
        }

        public void Hide()
        {
            Win.Hide();
        }
    }
}
