/*
 * Runs the ally hiring screen loaded on top of a running game scene. On start it fetches the
 * allies for hire for the game scene's location and the hero's level, then shows one at a time in
 * the stats panel and display area. Next and previous wrap around the list. Hiring takes one of
 * three paths: a free ally is hired at once, an affordable one asks for confirmation, and an
 * unaffordable one offers in-app purchase when that is enabled. Back saves the slot, unloads this
 * scene and tells the game scene whether an ally was hired.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class AllySelectionScene : ShopBaseScene
    {
        public AllyStatsPanel statsPanel;
        public AllyDisplayEnv displayEnv;
        /// <summary>
        /// Set while a hire confirmation is open and cleared when it closes, so back can tell a
        /// dialog is showing.
        /// </summary>
        Controls.ConfirmDialog confirmDlg;
        /// <summary>
        /// Index into allies; a value outside the list means no ally is shown.
        /// </summary>
        int currentIndex;
        List<Ally> allies;
        Ally ally;
        /// <summary>
        /// Reported to the game scene on close so it knows whether the hired allies changed.
        /// </summary>
        bool isAllyChanged;

        protected override float GetHighRatioScaler(string canvasName)
        {
            return 1f;
        }

        public override void Start()
        {
            base.Start();

            isAllyChanged = false;
            InitUIWindow();
        }

        public override void ButtonBackClicked()
        {
            try
            {
                // Back is ignored while either dialog is open, so closing the screen cannot leave
                // a dialog behind.
                if (confirmDlg != null && confirmDlg.IsOpen)
                {
                    return;
                }

                if (confirmIapDlg != null && confirmIapDlg.gameObject.activeInHierarchy && confirmIapDlg.IsOpen)
                {
                    return;
                }

                // The slot is saved first, then this scene is destroyed and unloaded, and only
                // then is the game scene notified.
                SaveData();

                Destroy(gameObject);

                SceneManager.UnloadSceneAsync("AllySelectionScene");
                GameScene.Instance.HandleAlliesSelectionClosed(isAllyChanged);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void InitUIWindow()
        {
            UpdateCurrentGold(false);
            statsPanel.HireAllyClicked += StatsPanel_HireAllyClicked;
            if (GameScene.Instance != null)
            {
                // The game scene's location and the hero's level decide which allies are offered.
                allies = LevelHelper.GetAlliesForHire(GameScene.Instance.SceneLocationId, XQContext.Hero.CharLevel);               
            }
            else
            {
                //Scene direct debug
				allies = LevelHelper.GetAlliesForHire("A2BASE", XQContext.Hero.CharLevel);
            }

            currentIndex = 0;
            UpdateCurrentAlly();
        }

        private void UpdateCurrentAlly()
        {
            try
            {
                // An out-of-range index, as with an empty list, sets ally to null, which both
                // panels receive.
                if (currentIndex >= 0 && currentIndex < allies.Count)
                {
                    ally = allies[currentIndex];
                }
                else
                {
                    ally = null;
                }

                statsPanel.SetCurrentCharacter(ally);
                displayEnv.SetAlly(ally);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void SaveData()
        {
            XQContext.Slot.LocationId = GameScene.Instance.SceneLocationId;
            XQContext.SaveCurrentSlot(XQConsts.SlotSaveTypes.GameHireAllies);
        }

        public void NextAllyClicked()
        {
            try
            {
                currentIndex++;
                // Wraps at the end; with 3 allies, index 2 moves to 0.
                if (currentIndex >= allies.Count)
                {
                    currentIndex = 0;
                }
                UpdateCurrentAlly();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void PrevAllyClicked()
        {
            try
            {
                currentIndex--;
                // Wraps at the start; with an empty list, the index becomes -1 and no ally is
                // shown.
                if (currentIndex < 0)
                {
                    currentIndex = allies.Count - 1;
                }
                UpdateCurrentAlly();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void StatsPanel_HireAllyClicked()
        {
            try
            {
                if (ally != null)
                {
                    // A free ally skips the dialog. Passing null means the finally block has no
                    // dialog to destroy.
                    if (ally.HireGoldCost == 0 && ally.HireArcanesCost == 0)
                    {
                        DlgPurchase_ConfirmDialogClosed(null, true);
                    }
                    else if (XQContext.Slot.PlayerGold >= ally.HireGoldCost && XQContext.Slot.PlayerArcanes >= ally.HireArcanesCost)
                    {
                        confirmDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), GetConfirmHireMessage(ally), ConfirmDialogSizes.Medium);
                        confirmDlg.ConfirmDialogClosed += DlgPurchase_ConfirmDialogClosed;
                        confirmDlg.Show();
                    }
                    else if (XQContext.IsIAPEnabled())
                    {
                        var _MessageId = XRes.GetString("shopnotenoughgoldorarcanes");

                        confirmIapDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), _MessageId, ConfirmDialogSizes.Medium);
                        confirmIapDlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
                        confirmIapDlg.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private string GetConfirmHireMessage(Ally ally)
        {
            // For example, gold 500 and arcanes 2 gives "Hire Name for 500 gold and 2 arcanes?",
            // with the words taken from localized strings. The joining word is added only when
            // both costs are above zero.
            string message = XRes.GetString("allyHireConfirm") + " " + ally.Name + Environment.NewLine;
            message += " " + XRes.GetString("allyHireFor") + " ";
            if (ally.HireGoldCost > 0)
            {
                message += ally.HireGoldCost.ToString("#,##0") + " " + XRes.GetString("allyHireGold");
            }
            if (ally.HireArcanesCost > 0)
            {
                if (ally.HireGoldCost > 0)
                {
                    message += " " + XRes.GetString("allyHireAnd") + " ";
                }
                message += ally.HireArcanesCost.ToString("#,##0") + " " + XRes.GetString("allyHireArcanes");
            }
            message += "?";
            return message;
        }

        private void DlgPurchase_ConfirmDialogClosed(Controls.ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result)
                {
                    // After hiring, both costs are set to 0, so the panel shows this ally as free
                    // and a second hire would take the free path.
                    XQContext.HireAllyAndActivate(ally);

                    isAllyChanged = true;
                    ally.HireGoldCost = 0;
                    ally.HireArcanesCost = 0;
                    UpdateCurrentGold(true, true);
                    statsPanel.SetCurrentCharacter(ally);
                    sfxCoins.Play();

                    // Analytics errors are swallowed so they cannot affect a hire that has already
                    // been applied.
                    try
                    {
                        string eventName = "Ally_Hired";
                        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                        eventParameters.Add("AllyType", ally.AllyType.ToString());
                        AnalyticsHelper.LogEvent(eventName, eventParameters);
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // Runs whatever the result, clearing the reference and destroying any dialog
                // passed in.
                confirmDlg = null;
                if (dlg != null)
                {
                    DestroyDialog(dlg);
                }
            }
        }
    }
}
