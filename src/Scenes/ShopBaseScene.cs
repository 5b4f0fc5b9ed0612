/*
 * Shared base for the shop scenes. At Awake it finds the gold and arcanes panel among its children
 * and hooks that panel's purchase request to open the in-app purchase dialog. Purchases started
 * from that panel, or from a confirm dialog that a subclass opens, finish in the same handler,
 * which shows a completion message and refreshes both currency values with animation. Subclasses
 * share the category fields and the confirmIapDlg reference; the dialog's close handler destroys
 * that dialog and clears the field.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Scenes
{
    // Shop base, to abstract common code.
    public class ShopBaseScene : BaseUIScene
    {
        public UnityEngine.UI.GridLayoutGroup CategoriesGrid;
        public GameObject CategoryButtonPrefab;
        protected List<CategorySelectableIconPanel> categoriesButtons;
        protected PlayerGoldArcanesPanel playerGoldArcanesPanel;
        protected XQConsts.EquipCategories selectedCategory;
        public Transform btnBack;
        public AudioSource sfxCoins;
        protected ConfirmDialog confirmIapDlg;

        // This overrides the base's scaler, to allow making the shop UI smaller only on a high ratio device.
        protected override float GetHighRatioScaler(string canvasName)
        {
            // canvasName is ignored, so every shop canvas gets the same 0.65 scale.
            return 0.65f;
        }

        // Called when object is created
        public override void Awake()
        {
            base.Awake();

            // This is null when no such child exists, so every later use of the panel checks it
            // first.
            playerGoldArcanesPanel = GetComponentInChildren<PlayerGoldArcanesPanel>();
            if (playerGoldArcanesPanel != null)
            {
                playerGoldArcanesPanel.OpenIAPDialog += PlayerGoldArcanesPanel_OpenIAPDialog;
            }
        }

        // Update gold and arcane control values
        protected void UpdateCurrentGold(bool animateGold, bool animateArcanes = false)
        {
            if (playerGoldArcanesPanel != null)
            {
                playerGoldArcanesPanel.UpdateCurrentGold(animateGold, animateArcanes);
            }
        }

        #region Confirm IAP dailog

        protected void ConfirmIapDlg_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result)
                {
                    OpenIAPDialog(new System.Action(MarketplaceDlg_OnMarketplaceItemPurchased));
                }
            }
            catch (System.Exception ex)
            {
                HandleException(ex, null, true);
            }
            finally
            {
                // This runs on cancel, confirm or exception, so each prompt is destroyed and the
                // next one is created fresh.
                DestroyDialog(confirmIapDlg);
                confirmIapDlg = null;
            }
        }

        #endregion

        #region Common code for Dig UI

        /// <summary>
        /// isGold is ignored: both currencies open the same purchase dialog.
        /// </summary>
        private void PlayerGoldArcanesPanel_OpenIAPDialog(bool isGold)
        {
            OpenIAPDialog(new System.Action(MarketplaceDlg_OnMarketplaceItemPurchased));
        }

        // Called when a purchase to the marketplace has completed.
        protected void MarketplaceDlg_OnMarketplaceItemPurchased()
        {
            try
            {
                ShowIAPTransactionCompletedMessage();
                // Both values animate because a purchase may add either currency.
                UpdateCurrentGold(true, true);
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        #endregion
    }
}
