/*
 * Runs the sockets shop screen, where the player picks an equipment item and then one of its gem
 * affixes to infuse or extract for gold and arcanes. Choosing a tab reloads the equipment that tab
 * allows, rebuilds the category buttons and selects the first non-empty category, which fills the
 * equipment list. Selecting an equipment fills the gem list, selecting a gem fills the gem details
 * panel, and that panel's button checks costs and opens a confirmation. The pending item and affix
 * wait in fields until the dialog closes; then the operation runs, lists reload and the same item
 * is reselected when possible.
 */
using Language = Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class ShopSocketsScene : ShopBaseScene
    {
        #region Enums

        /// <summary>
        /// The tab decides which CardsHelper queries fill the lists, which list and gem detail
        /// modes are used, and whether the gem button extracts or enchants.
        /// </summary>
        enum ShopSocketsTabs { Infuse, Extract };

        #endregion

        #region Fields

        /// <summary>
        /// Read by nearly every handler, so it must be set before UpdateCurrentTab reloads the
        /// lists.
        /// </summary>
        private ShopSocketsTabs currentTab;
        private XQConsts.ManagementModes mode;

        public EquipmentListPanel equipmentListPanel;
        public EquipmentDetailsPanel equipmentDetailsPanel;
        public GemsListPanel gemsListPanel;
        public GemDetailsPanel gemDetailsPanel;

        /// <summary>
        /// Every equipment the current tab allows, across all categories; category graying is
        /// computed from this list, not from the filtered one.
        /// </summary>
        private List<GameCardEquipment> fullEquipments;
        /// <summary>
        /// The part of fullEquipments that is in selectedCategory, which is what the equipment list
        /// panel shows.
        /// </summary>
        private List<GameCardEquipment> equipments;
        /// <summary>
        /// Affixes of the selected equipment for the current tab, or an empty list when no
        /// equipment is selected.
        /// </summary>
        private List<EquipmentAffix> gems;

        public GameObject pnlGemDetails;

        public Text txtGemEffect;


        public Transform btnTabInfuse;
        public Transform btnTabExtract;

        public Transform btnTabInfuseSelected;
        public Transform btnTabExtractSelected;

        /// <summary>
        /// Holds the target of an open confirmation between showing the dialog and its close
        /// handler, which clears both fields whatever the outcome.
        /// </summary>
        private GameCardEquipment confirmingEquipment;
        private EquipmentAffix confirmingAffix;

        /// <summary>
        /// Non-null only while a socket confirmation is pending, which lets the back button refuse
        /// to close the scene.
        /// </summary>
        ConfirmDialog confirmDlg;

        #endregion

        /// <summary>
        /// Base setup runs first, then the panels are wired and the Infuse tab is loaded, and only
        /// then is the sockets help key passed to CheckGameHelp.
        /// </summary>
        public override void Start()
        {
            base.Start();
            InitUIWindow();

            CheckGameHelp(0.6f, new string[] { "Help04Sockets" });
        }

        #region Events

        public void GameHelpClicked()
        {
            ShowGameHelp(new string[] { "Help04Sockets" });
        }

        /// <summary>
        /// Back is ignored while a socket confirmation or the IAP dialog is open; otherwise the
        /// scene object is destroyed, the ShopSocketsScene scene is unloaded asynchronously and the
        /// game scene is told the shop closed.
        /// </summary>
        public override void ButtonBackClicked()
        {
            try
            {
                if (confirmDlg != null && confirmDlg.IsOpen)
                    return;

                if (confirmIapDlg != null && confirmIapDlg.gameObject.activeInHierarchy && confirmIapDlg.IsOpen)
                    return;

                Destroy(gameObject);
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("ShopSocketsScene");
                Zenvodor.XQuestARPG1.Game.Scenes.GameScene.Instance.HandleShopClosed();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handlers are subscribed before UpdateCurrentTab, so any selection made during the first
        /// load already reaches them.
        /// </summary>
        private void InitUIWindow()
        {
            this.mode = XQContext.ShopMode;

            this.equipmentListPanel.OnItemSelected += EquipmentList_OnItemSelected;
            this.gemsListPanel.OnItemSelected += GemsListPanel_OnItemSelected;

            this.gemDetailsPanel.ButtonSingleClicked += GemDetailsPanel_ButtonSingleClicked;

            // Only 4:3 and high-ratio screens override the list layout, with 270 and 330 wide
            // cells and side padding of 2 and 4; any other ratio keeps the layout the grid already
            // has.
            if (XQContext.IsScreen43)
            {
                equipmentListPanel.GridItems.padding.left = 2;
                equipmentListPanel.GridItems.padding.right = 2;
                equipmentListPanel.GridItems.cellSize = new Vector2(270f, 100f);
            }
            else if (XQContext.IsScreenHighRatio)
            {
                equipmentListPanel.GridItems.padding.left = 4;
                equipmentListPanel.GridItems.padding.right = 4;
                equipmentListPanel.GridItems.cellSize = new Vector2(330f, 100f);
            }

            UpdateCurrentGold(false, false);

            // Infuse is the starting tab; UpdateCurrentTab then loads its lists and categories.
            this.currentTab = ShopSocketsTabs.Infuse;
            UpdateCurrentTab();
        }

        /// <summary>
        /// Only fullEquipments is refreshed here; equipments is reset to empty and refilled by
        /// ApplyCategoryFilter, so a reload must be followed by a filter call, as in
        /// UpdateCurrentTab and the confirm handlers.
        /// </summary>
        private void LoadLists()
        {
            fullEquipments = new List<GameCardEquipment>();
            equipments = new List<GameCardEquipment>();

            if (currentTab == ShopSocketsTabs.Infuse)
            {
                fullEquipments = CardsHelper.GetInfusableEquipments();
            }
            else
            {
                fullEquipments = CardsHelper.GetExtractableEquipments();
            }
        }

        /// <summary>
        /// Rebuilds the category buttons from scratch, so each rebuild subscribes its click handler
        /// only on the new instances, and then selects a category as if it had been clicked.
        /// </summary>
        private void LoadCategories()
        {
            UIHelper.DestroyChildren(this.CategoriesGrid.transform);

            if (XQContext.IsScreen43)
            {
                this.CategoriesGrid.cellSize = new Vector2(70f, 70f);
            }

            int firstCategoryIndex = -1;
            categoriesButtons = new List<CategorySelectableIconPanel>();
            // Nine fixed slots: index 0 keeps the Weapon default, then Body, Shield, Gloves, Head,
            // Boots, Lower, Accessories and Belt for indexes 1 to 8.
            for (int i = 0; i < 9; i++)
            {
                XQConsts.EquipCategories cat = XQConsts.EquipCategories.Weapon;
                if (i == 1)
                    cat = XQConsts.EquipCategories.Body;
                else if (i == 2)
                    cat = XQConsts.EquipCategories.Shield;
                else if (i == 3)
                    cat = XQConsts.EquipCategories.Gloves;
                else if (i == 4)
                    cat = XQConsts.EquipCategories.Head;
                else if (i == 5)
                    cat = XQConsts.EquipCategories.Boots;
                else if (i == 6)
                    cat = XQConsts.EquipCategories.Lower;
                else if (i == 7)
                    cat = XQConsts.EquipCategories.Accessories;
                else if (i == 8)
                    cat = XQConsts.EquipCategories.Belt;

                GameObject itemLbl = Instantiate(this.CategoryButtonPrefab);
                CategorySelectableIconPanel catPanel = itemLbl.GetComponent<CategorySelectableIconPanel>();
                catPanel.SetCurrentCategory(cat, false);
                itemLbl.transform.SetParent(this.CategoriesGrid.transform);
                itemLbl.transform.localScale = new Vector3(1, 1, 1);

                catPanel.OnCategoryButtonClicked += ItemIcon_OnCategoryButtonClicked;

                categoriesButtons.Add(catPanel);

                // Empty categories are grayed, and firstCategoryIndex keeps the lowest index with
                // items; if only Shield and Boots items exist it becomes 2 and Shield is selected.
                if (!this.CategoryHasItems(cat))
                {
                    catPanel.IsGrayed = true;
                }
                else
                {
                    if (firstCategoryIndex < 0)
                        firstCategoryIndex = i;
                }
            }

            // With no items in any category, Weapon is selected, which shows an empty list.
            if (firstCategoryIndex < 0)
                firstCategoryIndex = 0;

            // The handler is called directly so that selection marking and filtering follow the
            // same path as a user click.
            ItemIcon_OnCategoryButtonClicked(categoriesButtons[firstCategoryIndex].EquipmentCategory,
                                             categoriesButtons[firstCategoryIndex].IsConsumableCategory);
        }

        /// <summary>
        /// Graying is recomputed after each filter because an infuse or extract can move equipment
        /// into or out of a category; failures here are only logged, so they never reach
        /// HandleException.
        /// </summary>
        private void UpdateCategoriesGrayed()
        {
            try
            {
                if (categoriesButtons != null)
                {
                    foreach (var categoryButton in categoriesButtons)
                    {
                        categoryButton.IsGrayed = !CategoryHasItems(categoryButton.EquipmentCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// True when at least one entry of fullEquipments has the category, so LoadLists must have
        /// run first.
        /// </summary>
        private bool CategoryHasItems(XQConsts.EquipCategories equipmentCategory)
        {
            return this.fullEquipments
                .Where(x => x.EquipmentCategory == equipmentCategory)
                .Count() > 0;
        }

        /// <summary>
        /// Stores the category that ApplyCategoryFilter reads, marks as selected only the button
        /// matching both category and consumable flag, then filters without asking for a particular
        /// item.
        /// </summary>
        private void ItemIcon_OnCategoryButtonClicked(
            XQConsts.EquipCategories equipmentCategory,
            bool isConsumableCategory)
        {
            selectedCategory = equipmentCategory;

            foreach (var item in categoriesButtons)
            {
                if (item.EquipmentCategory == equipmentCategory
                    && item.IsConsumableCategory == isConsumableCategory)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }

            ApplyCategoryFilter(null);
        }

        /// <summary>
        /// cardId names the item to select after filtering: it is null after a category click and
        /// is the operated item's card id after a confirmed operation.
        /// </summary>
        private void ApplyCategoryFilter(string cardId)
        {
            try
            {
                SetActive(this.equipmentListPanel, true);
                SetActive(this.equipmentDetailsPanel, true);

                this.equipments = fullEquipments.Where(x => x.EquipmentCategory == selectedCategory).ToList();

                // Details are cleared before the list is refilled, so an item from the previous
                // filter is not left showing.
                equipmentDetailsPanel.SetCurrentItem(null, 0);

                // Extract is the default mode and is replaced only on the Infuse tab.
                EquipmentListPanel.ItemsListTypes itemsListType = EquipmentListPanel.ItemsListTypes.SocketsExtract;
                if (currentTab == ShopSocketsTabs.Infuse)
                {
                    itemsListType = EquipmentListPanel.ItemsListTypes.SocketsInfuse;
                }

                equipmentListPanel.SetMode(itemsListType);

                equipmentListPanel.SetItems(equipments);
                equipmentListPanel.TrySelectItem(cardId);

                UpdateCategoriesGrayed();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Each tab has a normal and a selected button, and exactly one of each pair is shown: on
        /// Infuse, btnTabInfuseSelected and btnTabExtract are visible while the other two are
        /// hidden.
        /// </summary>
        private void UpdateCurrentTab()
        {
            try
            {
                btnTabInfuse.gameObject.SetActive(currentTab != ShopSocketsTabs.Infuse);
                btnTabInfuseSelected.gameObject.SetActive(currentTab == ShopSocketsTabs.Infuse);

                btnTabExtract.gameObject.SetActive(currentTab != ShopSocketsTabs.Extract);
                btnTabExtractSelected.gameObject.SetActive(currentTab == ShopSocketsTabs.Extract);

                // Lists load before categories because the graying and the first-category choice
                // read fullEquipments.
                LoadLists();
                LoadCategories();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Shows the equipment without actions and rebuilds the gem list for the current tab; a
        /// null equipment yields an empty gem list.
        /// </summary>
        private void EquipmentList_OnItemSelected(GameCardEquipment equip, int itemIdx)
        {
            EquipmentDetailsPanel.EquipmentDetailsModes detailsMode = EquipmentDetailsPanel.EquipmentDetailsModes.SocketsNoActions;
            equipmentDetailsPanel.SetCurrentMode(
                detailsMode);
            equipmentDetailsPanel.SetCurrentItem(equip, itemIdx);

            // The shown affix id is captured before the gem list is replaced, so on the Infuse tab
            // the same affix can be selected again on the newly picked equipment; Extract always
            // selects the first gem instead.
            string currAffix = gemDetailsPanel.Affix == null ? null : gemDetailsPanel.Affix.AffixId;

            if (equip != null)
            {
                if (currentTab == ShopSocketsTabs.Infuse)
                {
                    // Infusable gems
                    gems = CardsHelper.GetInfusableAffixes(equip);
                }
                else
                {
                    // Extractable gems
                    gems = CardsHelper.GetExtractableAffixes(equip);
                }
            }
            else
                gems = new List<EquipmentAffix>();

            this.gemsListPanel.SetItems(gems);

            if (currentTab == ShopSocketsTabs.Infuse)
            {
                this.gemsListPanel.TrySelectByAffixId(currAffix);
            }
            else
            {
                this.gemsListPanel.SelectFirstItem();
            }
        }

        /// <summary>
        /// Switching tab rebuilds lists and categories, so the previous category and item selection
        /// are not kept.
        /// </summary>
        public void ButtonTabInfuseClicked()
        {
            currentTab = ShopSocketsTabs.Infuse;
            UpdateCurrentTab();
        }

        public void ButtonTabExtractClicked()
        {
            currentTab = ShopSocketsTabs.Extract;
            UpdateCurrentTab();
        }

        /// <summary>
        /// The gem is shown together with the equipment currently in the details panel, in Enchant
        /// mode on Infuse and in Extract mode otherwise.
        /// </summary>
        private void GemsListPanel_OnItemSelected(EquipmentAffix item, int itemIdx)
        {
            GemDetailsPanel.GemDetailsModes detailsMode =
                currentTab == ShopSocketsTabs.Infuse
                ? GemDetailsPanel.GemDetailsModes.Enchant
                : GemDetailsPanel.GemDetailsModes.Extract;

            gemDetailsPanel.SetCurrentMode(detailsMode);
            gemDetailsPanel.SetCurrentItem(equipmentDetailsPanel.Item, item, itemIdx);
        }

        /// <summary>
        /// The details panel's button is routed by the current tab.
        /// </summary>
        private void GemDetailsPanel_ButtonSingleClicked(GameCardEquipment equipment, EquipmentAffix affix, int affixIdx)
        {
            if (currentTab == ShopSocketsTabs.Extract)
            {
                ExtractAffix(equipment, affix);
            }
            else
            {
                EnchantAffix(equipment, affix);
            }
        }

        /// <summary>
        /// Both costs must be covered: with a cost of 500 gold and 2 arcanes, a player holding 600
        /// gold and 1 arcane fails the check.
        /// </summary>
        private void ExtractAffix(GameCardEquipment equipment, EquipmentAffix affix)
        {
            try
            {
                int goldCost = 0;
                int arcanesCost = 0;

                LevelHelper.GetExtractSocketsCosts(affix, out goldCost, out arcanesCost);

                if (XQContext.Slot.PlayerGold >= goldCost
                    && XQContext.Slot.PlayerArcanes >= arcanesCost)
                {
                    // The targets are stored because the dialog answers later, through
                    // DlgConfirmExtract_ConfirmDialogClosed.
                    confirmingEquipment = equipment;
                    confirmingAffix = affix;

                    confirmDlg = CreateConfirmDialog(Language.XRes.GetString("stdDialogTitle"),
                        GetConfirmationMessage(Language.XRes.GetString("extractButton"), goldCost, arcanesCost),
                        ConfirmDialogSizes.Medium);

                    confirmDlg.ConfirmDialogClosed += DlgConfirmExtract_ConfirmDialogClosed;

                    confirmDlg.Show();
                }
                else
                {
                    // When funds are short, a not-enough dialog appears only if IAP is enabled;
                    // otherwise the click has no visible effect.
                    if (XQContext.IsIAPEnabled())
                    {
                        string msg = Language.XRes.GetString("shopnotenoughgoldorarcanes");

                        confirmIapDlg = CreateConfirmDialog(Language.XRes.GetString("stdDialogTitle"),
                                                            msg, ConfirmDialogSizes.Medium);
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

        /// <summary>
        /// The operation runs only on a confirming result with a pending affix; on success gold is
        /// refreshed, lists reload and the category is filtered again with the same card id, so the
        /// item stays selected if it is still listed.
        /// </summary>
        private void DlgConfirmExtract_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result && confirmingAffix != null)
                {
                    bool suc = XQContext.ExtractAffix(confirmingEquipment, confirmingAffix);
                    if (suc)
                    {
                        UpdateCurrentGold(true, true);
                        LoadLists();
                        // This must run before the finally block clears confirmingEquipment.
                        this.ApplyCategoryFilter(confirmingEquipment.AssignedCardId);
                        sfxCoins.Play();
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // The pending state and the dialog are cleared even on cancel or error, so the
                // back button is not blocked afterwards.
                confirmDlg = null;
                confirmingEquipment = null;
                confirmingAffix = null;

                DestroyDialog(dlg);
            }
        }

        /// <summary>
        /// Same flow as ExtractAffix, but with enchant costs and
        /// DlgConfirmEnchant_ConfirmDialogClosed, which calls XQContext.EnchantAffix.
        /// </summary>
        private void EnchantAffix(GameCardEquipment equipment, EquipmentAffix affix)
        {
            try
            {
                int goldCost = 0;
                int arcanesCost = 0;

                LevelHelper.GetEnchantSocketsCosts(affix, out goldCost, out arcanesCost);

                if (XQContext.Slot.PlayerGold >= goldCost
                    && XQContext.Slot.PlayerArcanes >= arcanesCost)
                {
                    confirmingEquipment = equipment;
                    confirmingAffix = affix;

                    confirmDlg = CreateConfirmDialog(Language.XRes.GetString("stdDialogTitle"),
                        GetConfirmationMessage(Language.XRes.GetString("enchantButton"), goldCost, arcanesCost),
                        ConfirmDialogSizes.Medium);

                    confirmDlg.ConfirmDialogClosed += DlgConfirmEnchant_ConfirmDialogClosed;

                    confirmDlg.Show();
                }
                else
                {
                    if (XQContext.IsIAPEnabled())
                    {
                        string msg = Language.XRes.GetString("shopnotenoughgoldorarcanes");

                        confirmIapDlg = CreateConfirmDialog(Language.XRes.GetString("stdDialogTitle"),
                                                            msg, ConfirmDialogSizes.Medium);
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

        /// <summary>
        /// Mirrors the extract handler: only a confirmed result with a pending affix enchants, and
        /// the finally block always clears the pending state and destroys the dialog.
        /// </summary>
        private void DlgConfirmEnchant_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                if (result && confirmingAffix != null)
                {
                    bool suc = XQContext.EnchantAffix(confirmingEquipment, confirmingAffix);
                    if (suc)
                    {
                        UpdateCurrentGold(true, true);
                        LoadLists();
                        this.ApplyCategoryFilter(confirmingEquipment.AssignedCardId);
                        sfxCoins.Play();
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                confirmDlg = null;
                confirmingEquipment = null;
                confirmingAffix = null;

                DestroyDialog(dlg);
            }
        }

        /// <summary>
        /// Builds the prompt from the prefix and localized words, leaving out any zero cost; with
        /// gold 1500 and arcanes 3 it reads prefix, gemConfirm text, "1,500" and the gold word, the
        /// "and" word, "3" and the arcanes word, then "?".
        /// </summary>
        private string GetConfirmationMessage(string prefix, int goldCost, int arcanesCost)
        {
            string msg = prefix + " " + Language.XRes.GetString("gemConfirm") + " ";

            if (goldCost > 0)
            {
                // Gold uses the "#,##0" pattern with the current culture's group separator, while
                // arcanes are printed unformatted.
                msg += goldCost.ToString("#,##0") + " " + Language.XRes.GetString("allyHireGold");
            }

            if (arcanesCost > 0)
            {
                // The joining word appears only when both costs are positive; with both costs zero
                // the message is just the prefix, the confirm text and "?".
                if (goldCost > 0)
                    msg += " " + Language.XRes.GetString("allyHireAnd") + " ";

                msg += arcanesCost + " " + Language.XRes.GetString("allyHireArcanes");
            }

            msg += "?";
            return msg;
        }
        #endregion
    }
}
