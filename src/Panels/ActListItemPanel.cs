/*
 * Renders one card in the act list: title, description, an icon loaded from Resources by the
 * two-digit act number, a selected marker for the current act, a purchase button for locked acts,
 * and a completion summary. The summary shows play time and done-over-total counts for each quest
 * category. Awake hides every optional element, and SetCurrentItem then turns on the ones that
 * apply. The card keeps its list index and act so that a purchase click can report both to the
 * owning list.
 */
using System;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class ActListItemPanel : BaseUI
    {
        public delegate void OnPurchaseButtonClickedDelegate(int itemIdx, GameActInfo act);
        public event OnPurchaseButtonClickedDelegate OnPurchaseButtonClicked;

        public Text txtActTitle;
        public Text txtActSubtitle;
        public Transform pnlNotAvailable;
        public Transform pnlComplete;
        public Text txtActComplete;
        public Text txtActCompletePlayTime;
        public Text txtActCompletePrimaryQuests;
        public Text txtActCompleteSideQuests;
        public Text txtActCompleteMercQuests;
        public Text txtActCompleteFightQuests;
        public Text txtPrice;
        public Image imgAct;
        public Button btnPurchase;
        public Image imgSelected;
        [HideInInspector]
        public GameActInfo Act;
        [HideInInspector]
        public int ItemIdx;

        private void Awake()
        {
            InitGUI();
        }

        /// <summary>
        /// Starts the card with the complete, not-available, selected, purchase and price elements
        /// hidden, then sets up component sound effects on this object.
        /// </summary>
        private void InitGUI()
        {
            try
            {
                SetActive(pnlComplete, false);
                SetActive(pnlNotAvailable, false);
                SetActive(imgSelected, false);
                SetActive(btnPurchase, false);
                SetActive(txtPrice, false);

                UIHelper.InitComponentSfx(gameObject);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }
        
        public void SetCurrentItem(int itemIdx, GameActInfo act)
        {
            try
            {
                ItemIdx = itemIdx;
                Act = act;
                SetText(txtActTitle, XRes.GetString("actselectAct") + " " + Act.Number);
                SetText(txtActSubtitle, act.Description);

                // The act number is padded to two digits, so act 3 loads the sprite at
                // Icons/Acts/act03.
                imgAct.sprite = Resources.Load<Sprite>("Icons/Acts/act" + Act.Number.ToString("00"));

                // Unavailable acts only turn on the not-available panel; the other elements keep
                // whatever state Awake or an earlier call left them in.
                if (!act.IsNotAvailableInGame)
                {
                    SetActive(imgSelected, act.IsCurrent);
                    SetActive(btnPurchase, !act.IsEnabled);
                    SetActive(txtPrice, false);
                    SetActive(pnlComplete, act.IsCompleted);
                    // Completed acts show completed over total counts: 4 of 6 primary quests
                    // displays ": 4/6" after the localized label.
                    if (act.IsCompleted)
                    {
                        SetText(txtActCompletePlayTime, XRes.GetString("actcompletePlayTime") + ": " + UIHelper.GetPlayTimeString(act.CompletedPlayTimeTicks));
                        SetText(txtActCompletePrimaryQuests, XRes.GetString("actcompletePrimaryQuests") + ": " + act.CompletedPrimaryQuests + "/" + act.PrimaryQuestIds.Count);
                        SetText(txtActCompleteSideQuests, XRes.GetString("actcompleteSideQuests") + ": " + act.CompletedSideQuests + "/" + act.SideQuestIds.Count);
                        SetText(txtActCompleteMercQuests, XRes.GetString("actcompleteMercTasks") + ": " + act.CompletedMercenaryQuests + "/" + act.MercenaryQuestIds.Count);
                        SetText(txtActCompleteFightQuests, XRes.GetString("actcompleteFightsWon") + ": " + act.CompletedFightQuests + "/" + act.FightQuestIds.Count);
                    }

                    UIHelper.InitComponentSfx(gameObject);
                }
                else
                {
                    SetActive(pnlNotAvailable, true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Bound to the purchase button; passes the stored index and act, and does nothing without
        /// a listener.
        /// </summary>
        public void OnPurchaseButtonClick()
        {
            if (OnPurchaseButtonClicked != null)
            {
                OnPurchaseButtonClicked.Invoke(ItemIdx, Act);
            }
        }
    }
}
