/*
 * Shows the details of one act: a title built from a localized label and the act number, its
 * description, and a count line for each quest category, plus either a confirm or a purchase
 * button. SetCurrentItem stores the act and fills the widgets. The two button handlers later raise
 * their events with that stored act, so SetCurrentItem has to run before any button press for
 * listeners to get a non-null act.
 */
using System;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class ActDetailsPanel : BaseUI
    {
        /// <summary>
        /// Signature shared by both events; listeners receive the act that was last passed to
        /// SetCurrentItem.
        /// </summary>
        public delegate void ButtonClickedDelegate(GameActInfo act);
        public event ButtonClickedDelegate ButtonConfirmClicked;
        public event ButtonClickedDelegate ButtonPurchaseClicked;

        [HideInInspector]
        public GameActInfo Act;

        public Transform pnlNotAvailable;
        public Text txtTitle;
        public Text txtSubtitle;
        public Text txtPlayTime;
        public Text txtPrimaryQuests;
        public Text txtSideQuests;
        public Text txtMercQuests;
        public Text txtFightQuests;
        public Button btnConfirm;
        public Button btnPurchase;

        
        /// <summary>
        /// Fills the panel from act and remembers it in Act. Enabled acts show the confirm button
        /// and locked ones show the purchase button. Acts not available in game show the
        /// not-available panel and hide both buttons and all four counts. Any exception is logged
        /// and swallowed, so the panel can be left partly filled.
        /// </summary>
        public void SetCurrentItem(GameActInfo act)
        {
            try
            {
                Act = act;
                SetText(txtTitle, XRes.GetString("actselectAct") + " " + act.Number);
                SetText(txtSubtitle, act.Description);

                if (!act.IsNotAvailableInGame)
                {
                    SetActive(btnConfirm, act.IsEnabled);
                    SetActive(btnPurchase, !act.IsEnabled);

                    SetActive(pnlNotAvailable, false);
                    int primaryQuests = act.PrimaryQuestIds.Count;
                    int sideQuests = act.SideQuestIds.Count;
                    int mercQuests = act.MercenaryQuestIds.Count;
                    int fightQuests = act.FightQuestIds.Count;

                    // Each count line is set only when its category has at least one quest: three
                    // primary quests gives the localized label followed by ": 3", while zero hides
                    // the line.
                    if (primaryQuests > 0) SetText(txtPrimaryQuests, XRes.GetString("actselectPrimaryQuests") + ": " + primaryQuests);
                    else SetActive(txtPrimaryQuests, false);

                    if (sideQuests > 0) SetText(txtSideQuests, XRes.GetString("actselectSideQuests") + ": " + sideQuests);
                    else SetActive(txtSideQuests, false);

                    if (mercQuests > 0) SetText(txtMercQuests, XRes.GetString("actselectMercTasks") + ": " + mercQuests);
                    else SetActive(txtMercQuests, false);

                    if (fightQuests > 0) SetText(txtFightQuests, XRes.GetString("actselectFights") + ": " + fightQuests);
                    else SetActive(txtFightQuests, false);
                }
                else
                {
                    SetActive(pnlNotAvailable, true);
                    SetActive(btnConfirm, false);
                    SetActive(btnPurchase, false);
                    SetActive(txtPrimaryQuests, false);
                    SetActive(txtSideQuests, false);
                    SetActive(txtMercQuests, false);
                    SetActive(txtFightQuests, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Bound to the confirm button; does nothing when no listener is attached.
        /// </summary>
        public void BtnConfirmClicked()
        {
            if (ButtonConfirmClicked != null)
            {
                ButtonConfirmClicked.Invoke(Act);
            }
        }

        /// <summary>
        /// Bound to the purchase button; like the confirm handler it passes the stored Act and is
        /// skipped without a listener.
        /// </summary>
        public void BtnPurchaseClicked()
        {
            if (ButtonPurchaseClicked != null)
            {
                ButtonPurchaseClicked.Invoke(Act);
            }
        }
    }
}
