using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Scenes
{
    // Shop Equipment Identify
    public class ShopIdentifyScene : ShopBaseScene
    {
        XQConsts.ManagementModes mode;
        public EquipmentListPanel equipmentListPanel;
        public EquipmentDetailsPanel equipmentDetailsPanel;
        public IdentifyDetailsPanel identifyDetailsPanel;
        List<GameCardEquipment> fullEquipments;
        List<GameCardEquipment> equipments;
        List<GameCardEquipment> identifiedEquipments;
        GameCardEquipment confirmingEquipment;
        ConfirmDialog confirmDlg;

        // Start is called before the first frame update in Unity.
        public override void Start()
        {
            // Call base class start.
            base.Start();

            // Initialize window components.
            InitUIWindow();

            // Check whether the game help for this scene must be shown.
            CheckGameHelp(0.6f, new string[] { "Help05Identify" });
        }

        // When user taps the "?" button.
        public void GameHelpClicked()
        {
            ShowGameHelp(new string[] { "Help05Identify" });
        }

        // Our Back button: We close our scene.
        public override void ButtonBackClicked()
        {
            try
            {
                // While either confirm dialog is open, Back is ignored, so the scene is not
                // destroyed under a dialog whose close handler still uses this scene's fields.
                if (confirmDlg != null && confirmDlg.IsOpen) { return; }
                if (confirmIapDlg != null && confirmIapDlg.gameObject.activeInHierarchy && confirmIapDlg.IsOpen) { return; }

                // Delete ourselves.
                Destroy(gameObject);
                // Destroy is deferred to the end of the frame, so the calls after it still run on
                // a live object.
                SceneManager.UnloadSceneAsync("ShopIdentifyScene");

                // Call Game Scene show main menu scene.
                GameScene.Instance.HandleShopClosed();
            }
            catch (System.Exception ex)
            {
                // An exception here leaves the scene loaded if it is thrown before Destroy.
                HandleException(ex);
            }
        }

        #region private methods

        // Initialize components on our window, this is called after our screen is fully built.
        private void InitUIWindow()
        {
            // Set mode, to use for buy and sell.
            mode = XQContext.ShopMode;

            // Subscribe event when a item on the bottom list is selected.
            equipmentListPanel.OnItemSelected += EquipmentList_OnItemSelected;

            // For the identify mode, the details screen is a "Identify Panel" not the typical "Equipment Details Panel".
            // We must subscribe it's ButtonSingleClicked to handle the identify.
            identifyDetailsPanel.ButtonSingleClicked += IdentifyDetailsPanel_ButtonSingleClicked;

            // Fit grid items, depending on screen size.
            if (XQContext.IsScreen43)
            {
                // Only 4:3 and high-ratio screens change the grid; other ratios keep the prefab's
                // padding and cell size.
                equipmentListPanel.GridItems.padding.left = 2;
                equipmentListPanel.GridItems.padding.right = 2;
                equipmentListPanel.GridItems.cellSize = new UnityEngine.Vector2(270, 100);
            }
            else if (XQContext.IsScreenHighRatio)
            {
                equipmentListPanel.GridItems.padding.left = 4;
                equipmentListPanel.GridItems.padding.right = 4;
                equipmentListPanel.GridItems.cellSize = new UnityEngine.Vector2(330, 100);
            }

            // Update gold and arcane control values
            UpdateCurrentGold(false, false);

            /* Load full lists, so that all tabs can be filled almost immediately without delay */
            LoadLists();

            // Create and initialize our category buttons.
            LoadCategories();
        }

        // Load actual lists: full equipments - equipments of current category - 
        //   identified equipments.
        private void LoadLists()
        {
            // Get list of equipments.
            fullEquipments = new List<GameCardEquipment>();
            equipments = new List<GameCardEquipment>();
            // Created only once and never cleared, so items identified in this visit stay listed
            // each time LoadLists rebuilds the full list.
            if (identifiedEquipments == null)
            {
                identifiedEquipments = new List<GameCardEquipment>();
            }

            // Add unidentified equipment to full list.
            fullEquipments = CardsHelper.GetUnidentifiedEquipments();

            // Add identified equipment to full list.
            fullEquipments.AddRange(identifiedEquipments);
        }

        // Load category buttons and select first.
        private void LoadCategories()
        {
            // Reset buttons.
            UIHelper.DestroyChildren(CategoriesGrid.transform);

            // Size buttons accordingly to screen size.
            if (XQContext.IsScreen43)
            {
                // Only 4:3 screens shrink the buttons; others keep the prefab cell size.
                CategoriesGrid.cellSize = new Vector2(70, 70);
            }

            // -1 means no category with items has been found yet.
            int firstActive = -1;

            // Create button list.
            categoriesButtons = new List<CategorySelectableIconPanel>();

            // Create buttons:
            //  - Standard buttons. Create all standard buttons, given the count.
            for (int i = 0; i < 9; i++)
            {
                // Weapon is the default and covers i == 0; the loop count of 9 must match the
                // branch chain below.
                XQConsts.EquipCategories category = XQConsts.EquipCategories.Weapon;

                // Set category
                if (i == 1) { category = XQConsts.EquipCategories.Body; }
                else if (i == 2) { category = XQConsts.EquipCategories.Shield; }
                else if (i == 3) { category = XQConsts.EquipCategories.Gloves; }
                else if (i == 4) { category = XQConsts.EquipCategories.Head; }
                else if (i == 5) { category = XQConsts.EquipCategories.Boots; }
                else if (i == 6) { category = XQConsts.EquipCategories.Lower; }
                else if (i == 7) { category = XQConsts.EquipCategories.Accessories; }
                else if (i == 8) { category = XQConsts.EquipCategories.Belt; }
                
                CategorySelectableIconPanel category_button = Instantiate(CategoryButtonPrefab).GetComponent<CategorySelectableIconPanel>();
                category_button.SetCurrentCategory(category, false);
                category_button.transform.SetParent(CategoriesGrid.transform);
                // Reset the scale after SetParent, because reparenting keeps the world scale and
                // can leave the button scaled by the grid's scale.
                category_button.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                category_button.OnCategoryButtonClicked += ItemIcon_OnCategoryButtonClicked;
                categoriesButtons.Add(category_button);

                // If category doesn't have items, gray button. If it has images or it is the first active button that
                //   will be selected when we're done creating our buttons.
                if (!CategoryHasItems(category))
                {
                    category_button.IsGrayed = true;
                }
                else if (firstActive < 0)
                {
                    firstActive = i;
                }
            }

            // Set first active category.
            // On active buttons list, find first, that has data and select it.
            if (firstActive < 0) { firstActive = 0; }
            // Selects the first category that has items, or Weapon (index 0) when every button is
            // grayed.
            ItemIcon_OnCategoryButtonClicked(categoriesButtons[firstActive].EquipmentCategory,
                categoriesButtons[firstActive].IsConsumableCategory);
        }

        // Update already created category buttons, according if their items are available or not.
        private void UpdateCategoriesGrayed()
        {
            try
            {
                if (categoriesButtons != null)
                {
                    foreach (CategorySelectableIconPanel usi in categoriesButtons)
                    {
                        // Grayed state is recomputed from fullEquipments, which after
                        // identification also holds the identified items.
                        usi.IsGrayed = !CategoryHasItems(usi.EquipmentCategory);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures here are only logged, so the buttons may keep their previous grayed
                // state.
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        // Check if current category has items.
        private bool CategoryHasItems(XQConsts.EquipCategories equipmentCategory)
        {
            // An empty fullEquipments gives false for every category.
            return (fullEquipments.Where(x => x.EquipmentCategory == equipmentCategory).Count() > 0);
        }

        // Called when a category in the top row is selected/clicked.
        private void ItemIcon_OnCategoryButtonClicked(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory)
        {
            selectedCategory = equipmentCategory;

            // Select category in UI.
            foreach (CategorySelectableIconPanel usi in categoriesButtons)
            {
                if (usi.EquipmentCategory == equipmentCategory && usi.IsConsumableCategory == isConsumableCategory)
                {
                    usi.IsSelected = true;
                }
                else
                {
                    usi.IsSelected = false;
                }
            }

            // Apply current filter on items.
            ApplyCategoryFilter(null);
        }

        // Apply filter (category) on list of items (full equipents), and then update controls.
        private void ApplyCategoryFilter(string selectEquipmentId)
        {
            try
            {
                // Set all controls active.
                SetActive(equipmentListPanel, true);
                SetActive(equipmentDetailsPanel, true);

                // Update dependant labels and controls.
                equipments = fullEquipments
                    .Where(x => x.EquipmentCategory == selectedCategory)
                    .ToList();

                // The panels are cleared first so that, if no item gets selected, they do not keep
                // showing the previous category's item.
                equipmentDetailsPanel.SetCurrentItem(null, 0);
                identifyDetailsPanel.SetCurrentItem(null, 0);
                // This local shadows the mode field set in InitUIWindow.
                EquipmentListPanel.ItemsListTypes mode = EquipmentListPanel.ItemsListTypes.Identify;

                // Update items on list.
                equipmentListPanel.SetMode(mode);
                equipmentListPanel.SetItems(equipments);

                // Select an Item in the list, and Fire OnItemSelected.
                equipmentListPanel.TrySelectItem(selectEquipmentId);

                // Update grayed categories.
                UpdateCategoriesGrayed();
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        // Called when an item in the below list is selected.
        private void EquipmentList_OnItemSelected(GameCardEquipment equip, int itemIdx)
        {
            // Set mode to show sockets, since we're identifying.
            EquipmentDetailsPanel.EquipmentDetailsModes mode = EquipmentDetailsPanel.EquipmentDetailsModes.SocketsNoActions;

            // The mode is set before the item so the panel renders it with sockets and no actions.
            equipmentDetailsPanel.SetCurrentMode(mode);

            // Update dependant controls.
            equipmentDetailsPanel.SetCurrentItem(equip, itemIdx);
            identifyDetailsPanel.SetCurrentItem(equip, itemIdx);
        }

        // Called when our button is clicked on the item's details panel.
        private void IdentifyDetailsPanel_ButtonSingleClicked(GameCardEquipment item, int itemIdx)
        {
            IdentifyEquipment(item, itemIdx);
        }

        // Identify item will add it to pocket, so that it is found with filters.
        private void IdentifyEquipment(GameCardEquipment equipment, int itemIdx)
        {
            try
            {
                int costGold;
                int costArcanes = 0;
                // Both costs are output parameters, so the initial zero is always overwritten.
                LevelHelper.GetIdentifyItemCosts(equipment, out costGold, out costArcanes);

                // Both gold and arcanes must cover the cost; when they don't and IAP is disabled,
                // nothing is shown.
                if (XQContext.Slot.PlayerGold >= costGold && XQContext.Slot.PlayerArcanes >= costArcanes)
                {
                    string text = XRes.GetString("identifyConfirm") + " ";
                    // "#,##0" adds group separators, e.g. 12500 becomes "12,500" in a culture
                    // using commas; arcanes are printed without grouping.
                    text += costGold.ToString("#,##0") + " " + XRes.GetString("allyHireGold");
                    text += " " + XRes.GetString("allyHireAnd") + " ";
                    text += costArcanes + " " + XRes.GetString("allyHireArcanes") + "?";

                    // Show confirm dialog.
                    confirmingEquipment = equipment;
                    // The close handler gets only the dialog and the result, so the equipment is
                    // kept in confirmingEquipment until then.
                    confirmDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), text,
                        BaseUIScene.ConfirmDialogSizes.Medium);
                    confirmDlg.ConfirmDialogClosed += DlgIdentify_ConfirmDialogClosed;
                    confirmDlg.Show();
                }
                else if (XQContext.IsIAPEnabled())
                {
                    string text = XRes.GetString("shopnotenoughgoldorarcanes");

                    // Show confirm dialog.
                    confirmIapDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), text,
                        BaseUIScene.ConfirmDialogSizes.Medium);
                    confirmIapDlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
                    confirmIapDlg.Show();
                }
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
        }

        // Called when confirm dialog is closing.
        // When confirmed, will add equipment to identified equipments.
        private void DlgIdentify_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                // The order below matters: the item is identified in the repository, added to
                // identifiedEquipments, and only then does LoadLists rebuild fullEquipments from
                // the unidentified items plus identifiedEquipments, so the new item is still
                // present when the filter selects it by AssignedCardId.
                if (result && confirmingEquipment != null)
                {
                    // Identify equipment in repository
                    XQContext.IdentifyEquipment(confirmingEquipment);

                    // Add newly identified item to temporary list, so that it is displayed
                    // immediately, but so that it doesn't appear in other tabs.
                    identifiedEquipments.Add(confirmingEquipment);

                    // Update current arcanes and gold texts.
                    UpdateCurrentGold(true, true);

                    // Update loaded lists, to maintain consistency when filters change.
                    LoadLists();

                    // Filter equipments and select newly identified one.
                    ApplyCategoryFilter(confirmingEquipment.AssignedCardId);

                    // Played only after every update succeeds; an exception skips it.
                    sfxCoins.Play();
                }
            }
            catch (System.Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // Runs on confirm, cancel and failure; clearing confirmDlg lets Back close the
                // scene again.
                confirmDlg = null;
                // Cleared after ApplyCategoryFilter has read its id, so a later dialog cannot act
                // on a stale item.
                confirmingEquipment = null;
                DestroyDialog(dlg);
            }
        }

        #endregion
    }
}
