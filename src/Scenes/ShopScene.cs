/*
 * Runs a merchant screen where the hero buys and sells equipment and consumable items, and buys
 * back equipment sold during the visit. Start loads the merchant for the current location, quest
 * and hero level, then InitUIWindow wires the panel events and opens the Buy tab. Every tab change
 * goes through UpdateCurrentTab, which reloads the source lists (LoadLists) and rebuilds the
 * category buttons (LoadCategories). Picking a category runs ApplyCategoryFilter, which shows
 * either the item panels or the equipment panels and fills them. Each completed transaction
 * updates gold and then reruns LoadLists and ApplyCategoryFilter, so the lists, the grayed buttons
 * and the selection match the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine.SceneManagement;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Scenes
{
	public class ShopScene : ShopBaseScene
    {
		/// <summary>
		/// Buy and Sell apply to both equipment and consumables. Repair has no consumable or
		/// buy-back view, because the two properties below return false on that tab.
		/// </summary>
		private enum ShopEquipmentTabs
		{
			Buy,
			Sell,
			Repair
		}
		#region Private Variables

		private ShopScene.ShopEquipmentTabs currentTab;
		private XQConsts.ManagementModes mode;

		#endregion

		#region Public Fields

		public EquipmentListPanel equipmentListPanel;
		public EquipmentDetailsPanel equipmentDetailsPanel;

		public ItemListPanel itemsListPanel;
		public ItemDetailsPanel itemsDetailsPanel;

		public EquipmentDetailsPanel equippedDetailsPanel;
		/// <summary>
		/// Kept apart from the categoriesButtons list. LoadLists shows it only outside Repair, and
		/// only once at least one item has been sold in this scene.
		/// </summary>
		public CategorySelectableIconPanel BtnBuyBack;
		/// <summary>
		/// Never both true. A buy-back click sets the first flag and clears the second, and a
		/// category click clears the first.
		/// </summary>
		private bool selectedIsBuyBackCategory = false;
		private bool selectedIsConsumableCategory = false;
		#endregion

		#region Public Properties
		/// <summary>
		/// Each tab has a normal and a selected Transform. UpdateCurrentTab shows exactly one of
		/// each pair, except that both Repair transforms stay hidden unless isRepairAvailable is
		/// true.
		/// </summary>
		public Transform btnTabBuy;
		public Transform btnTabSell;
		public Transform btnTabRepair;

		public Transform btnTabBuySelected;
		public Transform btnTabSellSelected;
		public Transform btnTabRepairSelected;

		#endregion

		#region Private Variables
		private MerchantStatus merchant;
		/// <summary>
		/// fullEquipments is the unfiltered source for the current tab. equipments is the subset
		/// shown for the selected category or the buy-back list.
		/// </summary>
		private List<GameCardEquipment> fullEquipments;
		private List<GameCardEquipment> equipments;
		private List<GameCardEquipment> soldEquipments;
		private List<GameCardItem> consumables;

		/// <summary>
		/// Holds the item from the moment PurchaseEquipment opens the dialog until
		/// DlgPurchase_ConfirmDialogClosed runs, and is cleared in that handler's finally block.
		/// </summary>
		private GameCardEquipment confirmingEquipment;
		private ConfirmDialog confirmDlg;
		/// <summary>
		/// Controls whether UpdateCurrentTab shows the Repair tab buttons at all.
		/// </summary>
		private bool isRepairAvailable = false;
		#endregion

		#region Properties
		
		/// <summary>
		/// Buy-back only counts outside the Repair tab, whatever selectedIsBuyBackCategory still
		/// holds.
		/// </summary>
		private bool IsShowingBuyBack
		{
			get
			{
				return currentTab != ShopEquipmentTabs.Repair && selectedIsBuyBackCategory;
			}
		}
		
		/// <summary>
		/// On Repair, LoadCategories builds only nine buttons, and none of them is the consumable
		/// button.
		/// </summary>
		private bool IsShowingConsumables
		{
			get
			{
				return currentTab != ShopEquipmentTabs.Repair && selectedIsConsumableCategory;
			}
		}
		#endregion


		#region MonoBehavior

		/// <summary>
		/// Order matters here. On the Buy tab, InitUIWindow ends in LoadLists, which reads
		/// merchant.Items and merchant.Equipments, so the merchant must already be loaded.
		/// </summary>
		public override void Start()
		{
			base.Start();

			LoadMerchant();
			InitUIWindow();
		}

		private void LoadMerchant()
		{
			if (GameScene.Instance != null)
			{
				// The merchant's stock depends on the scene location, the current primary quest
				// and the hero's level.
				merchant = CardsHelper.GetMerchant(GameScene.Instance.SceneLocationId, XQContext.GetCurrentPrimaryQuest().QuestId, XQContext.Hero.CharLevel);
			}
			else // for debugging in the Shop scene itself
			{
				merchant = CardsHelper.GetMerchant("A0BASE", XQContext.GetCurrentPrimaryQuest().QuestId, XQContext.Hero.CharLevel);
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Back does nothing while either confirmation dialog is open, so the scene cannot be torn
		/// down under a pending choice. Otherwise it destroys this object, starts unloading the
		/// scene and tells GameScene the shop has closed.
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
				SceneManager.UnloadSceneAsync("ShopScene");
				GameScene.Instance.HandleShopClosed();
			}
			catch (System.Exception x)
			{
				HandleException(x);
			}
        }

		#endregion

		#region Private Functions

		private void InitUIWindow()
		{
			mode = XQContext.ShopMode;

			// Created here rather than in LoadLists, so the buy-back list survives tab switches
			// and every reload after a transaction.
			soldEquipments = new List<GameCardEquipment>();
			equipmentListPanel.OnItemSelected += EquipmentList_OnItemSelected;
			equipmentDetailsPanel.ButtonSingleClicked += EquipmentDetailsPanel_ButtonSingleClicked;

			equippedDetailsPanel.SetCurrentMode(EquipmentDetailsPanel.EquipmentDetailsModes.EquippedNoActions);

			// 4:3 screens get narrower cells and padding, and high-ratio screens get wider ones.
			// Any other screen keeps the layout the panel already has.
			if (XQContext.IsScreen43)
			{
				equipmentListPanel.GridItems.padding.left = 2;
				equipmentListPanel.GridItems.padding.right = 2;
				equipmentListPanel.GridItems.cellSize = new Vector2(270f, 100);
			}
			else if (XQContext.IsScreenHighRatio)
			{
				equipmentListPanel.GridItems.padding.left = 4;
				equipmentListPanel.GridItems.padding.right = 4;
				equipmentListPanel.GridItems.cellSize = new Vector2(330f, 100);
			}

			isRepairAvailable = false;

			itemsListPanel.OnItemSelected += ItemsListPanel_OnItemSelected;
			itemsDetailsPanel.ButtonSingleClicked += ItemDetailsPanel_ButtonSingleClicked;

			BtnBuyBack.OnCategoryButtonClicked += BtnBuyBack_OnCategoryButtonClicked;

			UpdateCurrentGold(false, false);

			// Setting the Buy tab and calling UpdateCurrentTab performs the first load of the
			// lists and categories.
			currentTab = ShopEquipmentTabs.Buy;
			UpdateCurrentTab();
		}

		/// <summary>
		/// On the Buy tab this reads the merchant's own lists, so an item removed from them after a
		/// purchase is missing from the next load. On the other tabs the lists come from the hero's
		/// sellable or repairable cards through CardsHelper.
		/// </summary>
		private void LoadLists()
		{
			fullEquipments = new List<GameCardEquipment>();
			equipments = new List<GameCardEquipment>();
			consumables = new List<GameCardItem>();

			if (currentTab == ShopEquipmentTabs.Buy)
			{
				consumables = merchant.Items;
			}
			else
			{
				consumables = CardsHelper.GetSellableItems();
			}

			if (currentTab == ShopEquipmentTabs.Buy)
			{
				fullEquipments = merchant.Equipments;
			}
			else if (currentTab == ShopEquipmentTabs.Repair)
			{
				fullEquipments = CardsHelper.GetRepairableEquipments();
			}
			else
			{
				fullEquipments = CardsHelper.GetSellableEquipments();
			}
			// The button is visible only when the tab is not Repair and soldEquipments holds at
			// least one item.
			SetActive(BtnBuyBack.gameObject, currentTab != ShopEquipmentTabs.Repair && soldEquipments != null && soldEquipments.Count > 0);
		}

		/// <summary>
		/// Rebuilds the category buttons from scratch on each tab change and grays the empty ones.
		/// It then selects the first non-empty category through the same handler a user click uses.
		/// </summary>
		private void LoadCategories()
		{
			UIHelper.DestroyChildren(CategoriesGrid.transform);
			
			if (XQContext.IsScreen43)
			{
				CategoriesGrid.cellSize = new Vector2(70, 70);
			}

			int firstCategoryWithItems = -1;

			// Indexes 0 to 8 map to equipment categories, and index 9 is the consumable button.
			// Repair stops at 9 buttons, so it gets no consumable button.
			int categories = 10;
			if (currentTab == ShopEquipmentTabs.Repair)
				categories = 9;

			categoriesButtons = new List<CategorySelectableIconPanel>();
			for (int i = 0; i < categories; i++)
			{
				// Index 0 keeps Weapon. The consumable button also carries Weapon as its category,
				// so isConsumableCat is what tells it apart.
				XQConsts.EquipCategories currentCategory = XQConsts.EquipCategories.Weapon;
				bool isConsumableCat = false;

				if (i == 1)
					currentCategory = XQConsts.EquipCategories.Body;
				else if (i == 2)
					currentCategory = XQConsts.EquipCategories.Shield;
				else if (i == 3)
					currentCategory = XQConsts.EquipCategories.Gloves;
				else if (i == 4)
					currentCategory = XQConsts.EquipCategories.Head;
				else if (i == 5)
					currentCategory = XQConsts.EquipCategories.Boots;
				else if (i == 6)
					currentCategory = XQConsts.EquipCategories.Lower;
				else if (i == 7)
					currentCategory = XQConsts.EquipCategories.Accessories;
				else if (i == 8)
					currentCategory = XQConsts.EquipCategories.Belt;
				else if (i == 9) {
					isConsumableCat = true;
				}

				GameObject go = GameObject.Instantiate(CategoryButtonPrefab);
				CategorySelectableIconPanel icon = go.GetComponent<CategorySelectableIconPanel>();
				icon.SetCurrentCategory(currentCategory, isConsumableCat);
				icon.transform.SetParent(CategoriesGrid.transform);
				icon.transform.localScale = new Vector3(1, 1, 1);

				icon.OnCategoryButtonClicked += ItemIcon_OnCategoryButtonClicked;

				categoriesButtons.Add(icon);

				// For example, if the Sell tab has no weapons but has body armour, button 0 is
				// grayed and firstCategoryWithItems becomes 1.
				if (!CategoryHasItems(currentCategory, isConsumableCat))
				{
					icon.IsGrayed = true;
				}
				else if (firstCategoryWithItems < 0)
				{
					firstCategoryWithItems = i;
				}
			}

			// When every category is empty, button 0 is still selected, so the panels get set up
			// anyway.
			if (firstCategoryWithItems < 0)
				firstCategoryWithItems = 0;

			ItemIcon_OnCategoryButtonClicked(categoriesButtons[firstCategoryWithItems].EquipmentCategory, categoriesButtons[firstCategoryWithItems].IsConsumableCategory);
		}


		/// <summary>
		/// Runs at the end of each ApplyCategoryFilter, so the grayed states follow the lists after
		/// every sale or purchase. Errors here are only logged.
		/// </summary>
		private void UpdateCategoriesGrayed()
		{
			try
			{
				if (categoriesButtons != null)
				{
					foreach (CategorySelectableIconPanel icon in categoriesButtons)
					{
						icon.IsGrayed = !CategoryHasItems(icon.EquipmentCategory, icon.IsConsumableCategory);
					}
				}
			}
			catch (System.Exception exc)
			{
				LogHelper.LogDebug("Error: " + exc);
			}
		}

		/// <summary>
		/// The consumable category depends only on consumables being non-empty. Equipment
		/// categories are checked against fullEquipments, not the filtered equipments, so a button
		/// stays lit even while another category is selected.
		/// </summary>
		private bool CategoryHasItems(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory)
		{
			if (isConsumableCategory)
			{
				return consumables.Count > 0;
			}
			else
			{
				return fullEquipments.Where(x => x.EquipmentCategory == equipmentCategory).Count() > 0;
			}
		}

		/// <summary>
		/// The category parameters are ignored. Buy-back is its own view, so every category button
		/// is deselected.
		/// </summary>
		private void BtnBuyBack_OnCategoryButtonClicked(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory)
		{
			selectedIsBuyBackCategory = true;
			selectedIsConsumableCategory = false;

			foreach (CategorySelectableIconPanel icon in categoriesButtons)
			{
				icon.IsSelected = false;
			}
			BtnBuyBack.IsSelected = true;
			ApplyCategoryFilter();
		}

		/// <summary>
		/// Buttons are matched on both the category and the consumable flag. The consumable button
		/// shares the Weapon category, so matching on the category alone would highlight Weapon and
		/// Consumables together.
		/// </summary>
		private void ItemIcon_OnCategoryButtonClicked(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory)
		{
			selectedCategory = equipmentCategory;
			selectedIsConsumableCategory = isConsumableCategory;

			selectedIsBuyBackCategory = false;

			foreach (CategorySelectableIconPanel icon in categoriesButtons)
			{
				if (icon.EquipmentCategory == equipmentCategory && icon.IsConsumableCategory == isConsumableCategory)
				{
					icon.IsSelected = true;
				}
				else
				{
					icon.IsSelected = false;
				}
			}
			BtnBuyBack.IsSelected = false;
			ApplyCategoryFilter();
		}

		/// <summary>
		/// Shows exactly one of two panel sets, consumables or equipment, and fills it from the
		/// lists that LoadLists prepared.
		/// </summary>
		private void ApplyCategoryFilter()
		{
			try
			{
				if (IsShowingConsumables)
				{
					SetActive(itemsListPanel, true);
					SetActive(itemsDetailsPanel, true);
					SetActive(equipmentListPanel, false);
					SetActive(equipmentDetailsPanel, false);
					SetActive(equippedDetailsPanel, false);

					equipments = new List<GameCardEquipment>();

					// The details panel is cleared first, so nothing from the previous category
					// stays shown if the new list selects nothing.
					itemsDetailsPanel.SetCurrentItem(null, 0);
					// The MarketSell default covers the Sell tab. Repair never reaches this
					// branch.
					ItemDetailsPanel.ItemDetailsModes currentMode = ItemDetailsPanel.ItemDetailsModes.MarketSell;
					if (currentTab == ShopEquipmentTabs.Buy)
					{
						currentMode = ItemDetailsPanel.ItemDetailsModes.MarketPurchase;
					}

					itemsListPanel.SetCurrentMode(currentMode);
					itemsListPanel.SetItems(consumables);
					itemsListPanel.SelectFirstItem();
				}
				else
				{
					SetActive(itemsListPanel, false);
					SetActive(itemsDetailsPanel, false);
					SetActive(equipmentListPanel, true);
					SetActive(equipmentDetailsPanel, true);
					SetActive(equippedDetailsPanel, true);

					if (IsShowingBuyBack)
					{
						// This assigns the soldEquipments list itself, not a copy.
						equipments = soldEquipments;
					}
					else
					{
						// For example, with selectedCategory set to Shield, only the shields from
						// fullEquipments are listed.
						equipments = fullEquipments.Where(x => x.EquipmentCategory == selectedCategory).ToList();
					}

					equipmentDetailsPanel.SetCurrentItem(null, 0);
					// The mode is chosen in priority order: buy-back first, then Buy, then Repair,
					// and otherwise Sell.
					EquipmentListPanel.ItemsListTypes currentMode = EquipmentListPanel.ItemsListTypes.MarketSell;
					if (IsShowingBuyBack)
					{
						currentMode = EquipmentListPanel.ItemsListTypes.MarketBuyBack;
					}
					else if (currentTab == ShopEquipmentTabs.Buy)
					{
						currentMode = EquipmentListPanel.ItemsListTypes.MarketPurchase;
					}
					else if (currentTab == ShopEquipmentTabs.Repair)
					{
						currentMode = EquipmentListPanel.ItemsListTypes.MarketRepair;
					}

					equipmentListPanel.SetMode(currentMode);
					equipmentListPanel.SetItems(equipments);
					equipmentListPanel.SelectFirstItem();
					// In buy-back, selectedCategory does not describe the list, so
					// EquipmentList_OnItemSelected fills the comparison panel per item instead.
					if (!IsShowingBuyBack)
					{
						GameCardEquipment equipped = XQContext.Hero.EquipmentSlots.Get(LevelHelper.GetEquipmentSlot(selectedCategory));
						equippedDetailsPanel.SetCurrentItem(equipped, 0);
					}
				}
				UpdateCategoriesGrayed();

			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Clicking the tab that is already active still reloads everything, which also resets the
		/// category to the first non-empty one.
		/// </summary>
		private void UpdateCurrentTab()
		{
			try
			{
				btnTabBuy.gameObject.SetActive(currentTab != ShopEquipmentTabs.Buy);
				btnTabBuySelected.gameObject.SetActive(currentTab == ShopEquipmentTabs.Buy);
				btnTabSell.gameObject.SetActive(currentTab != ShopEquipmentTabs.Sell);
				btnTabSellSelected.gameObject.SetActive(currentTab == ShopEquipmentTabs.Sell);
				btnTabRepair.gameObject.SetActive(isRepairAvailable && currentTab != ShopEquipmentTabs.Repair);
				btnTabRepairSelected.gameObject.SetActive(isRepairAvailable && currentTab == ShopEquipmentTabs.Repair);

				LoadLists();
				LoadCategories();
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Consumables have only two modes, and any tab other than Sell uses the purchase mode.
		/// </summary>
		private void ItemsListPanel_OnItemSelected(GameCardItem item, int itemIdx)
		{

			ItemDetailsPanel.ItemDetailsModes currentMode = ItemDetailsPanel.ItemDetailsModes.MarketPurchase;
			if (currentTab == ShopEquipmentTabs.Sell)
			{
				currentMode = ItemDetailsPanel.ItemDetailsModes.MarketSell;
			}

			itemsDetailsPanel.SetCurrentMode(currentMode);
			itemsDetailsPanel.SetCurrentItem(item, itemIdx);
		}

		/// <summary>
		/// In buy-back, the comparison panel follows the slot of the selected item's category. A
		/// null item clears the panel.
		/// </summary>
		private void EquipmentList_OnItemSelected(GameCardEquipment item, int itemIdx)
		{
			EquipmentDetailsPanel.EquipmentDetailsModes currentMode = EquipmentDetailsPanel.EquipmentDetailsModes.MarketSell;
			if (IsShowingBuyBack)
			{
				currentMode = EquipmentDetailsPanel.EquipmentDetailsModes.MarketBuyBack;
				if (item != null)
				{
					GameCardEquipment equipped = XQContext.Hero.EquipmentSlots.Get(LevelHelper.GetEquipmentSlot(item.EquipmentCategory));
					equippedDetailsPanel.SetCurrentItem(equipped, 0);
				}
				else
				{
					equippedDetailsPanel.SetCurrentItem(null, 0);
				}
			}
			else if (currentTab == ShopEquipmentTabs.Buy)
			{
				currentMode = EquipmentDetailsPanel.EquipmentDetailsModes.MarketBuy;
			}
			else if (currentTab == ShopEquipmentTabs.Repair)
			{
				currentMode = EquipmentDetailsPanel.EquipmentDetailsModes.MarketRepair;
			}

			equipmentDetailsPanel.SetCurrentMode(currentMode);
			equipmentDetailsPanel.SetCurrentItem(item, itemIdx);
		}

		#endregion

		#region UI event functions

		public void ButtonTabBuyClicked()
		{
			currentTab = ShopEquipmentTabs.Buy;
			UpdateCurrentTab();
		}

		public void ButtonTabSellClicked()
		{
			currentTab = ShopEquipmentTabs.Sell;
			UpdateCurrentTab();
		}

		public void ButtonTabRepairClicked()
		{
			currentTab = ShopEquipmentTabs.Repair;
			UpdateCurrentTab();
		}

		/// <summary>
		/// Buy-back is checked first because it can be active on either the Buy or the Sell tab.
		/// </summary>
		private void EquipmentDetailsPanel_ButtonSingleClicked(GameCardEquipment item, int itemIdx)
		{
			if (IsShowingBuyBack)
			{
				BuyBackEquipment(item, itemIdx);
			}
			else if (currentTab == ShopEquipmentTabs.Buy)
			{
				PurchaseEquipment(item, itemIdx);
			}
			else if (currentTab == ShopEquipmentTabs.Sell)
			{
				SellEquipment(item, itemIdx);
			}
			else if (currentTab == ShopEquipmentTabs.Repair)
			{
				RepairEquipment(item, itemIdx);
			}
		}

		/// <summary>
		/// Repair never shows consumables, so only Buy and Sell are handled.
		/// </summary>
		private void ItemDetailsPanel_ButtonSingleClicked(GameCardItem item, int itemIdx)
		{
			if (currentTab == ShopEquipmentTabs.Buy)
			{
				PurchaseConsumableItem(item, itemIdx);
			}
			else if (currentTab == ShopEquipmentTabs.Sell)
			{
				SellConsumableItem(item, itemIdx);
			}
		}

		#endregion

		#region Money Related Functions

		/// <summary>
		/// Nothing happens when the hero has no free inventory space.
		/// </summary>
		private void PurchaseConsumableItem(GameCardItem item, int itemIdx)
		{
			try
			{
				if (XQContext.Hero.HasInventorySpace())
				{
					if (XQContext.Slot.PlayerGold >= item.GoldCost)
					{
						XQContext.BuyItem(item);
						// The Buy tab lists merchant.Items directly, so this removal keeps the
						// bought item out of the next LoadLists.
						merchant.Items.Remove(item);

						UpdateCurrentGold(true, false);
						LoadLists();
						ApplyCategoryFilter();
						// The list has just been rebuilt, so this selects the same item type again
						// where possible.
						itemsListPanel.TrySelectItemType(item.ItemType);
						sfxCoins.Play();
					}
					else if (XQContext.IsIAPEnabled())
					{
						// When gold is short, this dialog opens only if in-app purchases are
						// enabled. Otherwise the click has no effect.
						confirmIapDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), XRes.GetString("shopNotEnoughGold"), BaseUIScene.ConfirmDialogSizes.Medium);
						confirmIapDlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
						confirmIapDlg.Show();
					}
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		private void SellConsumableItem(GameCardItem item, int itemIdx)
		{
			try
			{
				if (item.IsSellable)
				{
					XQContext.SellItem(item);

					UpdateCurrentGold(true, false);

					LoadLists();
					ApplyCategoryFilter();
					itemsListPanel.TrySelectItemType(item.ItemType);
					sfxCoins.Play();
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// The buy-back price is SellCost, the same amount the sale paid out.
		/// </summary>
		private void BuyBackEquipment(GameCardEquipment equipment, int itemIdx)
		{
			try
			{
				if (XQContext.Slot.PlayerGold >= equipment.SellCost)
				{
					XQContext.BuyBackEquipment(equipment);
					// If this was the last sold item, the next LoadLists hides BtnBuyBack.
					soldEquipments.Remove(equipment);

					UpdateCurrentGold(true, false);

					LoadLists();
					ApplyCategoryFilter();
					sfxCoins.Play();
				} // Don't offer IAP as you can just go sell something again
				else
				{
					ShowAlertDialog(string.Empty, XRes.GetString("shopnogold"), 600f, 400f);
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Equipment with a GoldCost of zero or less cannot be bought from here. A paid purchase
		/// takes two steps: this method opens the confirmation, and the close handler completes it.
		/// </summary>
		private void PurchaseEquipment(GameCardEquipment equipment, int itemIdx)
		{
			try
			{
				if (equipment.GoldCost > 0)
				{
					if (XQContext.Slot.PlayerGold >= equipment.GoldCost)
					{
						confirmingEquipment = equipment;
						confirmDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), GetConfirmPurchaseMessage(equipment), BaseUIScene.ConfirmDialogSizes.Medium);
						confirmDlg.ConfirmDialogClosed += DlgPurchase_ConfirmDialogClosed;
						confirmDlg.Show();
					}
					else if (XQContext.IsIAPEnabled())
					{
						confirmIapDlg = CreateConfirmDialog(XRes.GetString("stdDialogTitle"), XRes.GetString("shopNotEnoughGold"), BaseUIScene.ConfirmDialogSizes.Medium);
						confirmIapDlg.ConfirmDialogClosed += ConfirmIapDlg_ConfirmDialogClosed;
						confirmIapDlg.Show();
					}
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// The finally block runs on confirm, cancel or error. It clears the references and
		/// destroys the dialog, so ButtonBackClicked sees confirmDlg as null afterwards.
		/// </summary>
		private void DlgPurchase_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
		{
			try
			{
				if (result)
				{
					if (confirmingEquipment != null)
					{
						XQContext.BuyEquipment(confirmingEquipment);
						merchant.Equipments.Remove(confirmingEquipment);

						UpdateCurrentGold(true, false);

						LoadLists();
						ApplyCategoryFilter();
						sfxCoins.Play();
					}
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
			finally
			{
				confirmDlg = null;
				confirmingEquipment = null;
				DestroyDialog(dlg);
            }
        }

        private void SellEquipment(GameCardEquipment item, int itemIdx)
		{
			try
			{
				if (item.IsSellable)
				{
					XQContext.SellEquipment(item);
					// Recording the item here is what makes it available through the buy-back
					// view.
					soldEquipments.Add(item);
					
					UpdateCurrentGold(true, false);

                    LoadLists();
					ApplyCategoryFilter();
					sfxCoins.Play();
				}
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		private void RepairEquipment(GameCardEquipment item, int itemIdx)
		{
			try
			{
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
		}

		/// <summary>
		/// Uses the same cleanup as the purchase dialog handler, clearing both references and
		/// destroying the dialog in finally.
		/// </summary>
		private void DlgRepair_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
		{
			try
			{
			}
			catch (System.Exception exc)
			{
				HandleException(exc);
			}
			finally
			{
				confirmingEquipment = null;
				confirmDlg = null;
				DestroyDialog(dlg);
			}
		}

		#endregion

		#region Messages

		/// <summary>
		/// The message starts with a space and gets a warning prefix when the hero cannot equip the
		/// item. The cost is formatted with group separators in the current culture, for example
		/// 12500 becomes 12,500 under a comma separator. If building fails, the error is logged and
		/// the text built so far is returned.
		/// </summary>
		private string GetConfirmPurchaseMessage(GameCardEquipment item)
		{
			string msg = " ";
			try
			{
				if (!CardsHelper.IsEquipmentEquippable(item, XQContext.Hero))
				{
					msg += XRes.GetString("shopWarnHero") + Environment.NewLine +	Environment.NewLine;
				}

				msg += XRes.GetString("shopConfirmBuy") + " " + item.GoldCost.ToString("#,##0") + " " + XRes.GetString("shopGold") + "?";
			}
			catch (Exception exc)
			{
				Debug.LogError("Error building message: " + exc);
			}
			return msg;
		}

		private string GetConfirmRepairMessage(GameCardEquipment item)
		{
			string msg = " ";
			return msg;
		}

		#endregion
	}
}
