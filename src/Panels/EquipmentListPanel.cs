/*
 * Builds a grid of EquipmentListItemPanel entries from a list of equipment and keeps at most one
 * of them marked as selected. Call SetMode before SetItems, because the list type picks the title
 * and is handed to each entry. Clicking an entry and each Select method all go through
 * ItemIcon_OnItemButtonClicked, which clears every mark, marks one entry and raises
 * OnItemSelected. The items and itemsIcons lists share indices, so position i in one matches
 * position i in the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Engine.Language;

namespace Zenvodor.XQuestARPG1.Panels
{
	// script attached to EquipmentListPanel
	public class EquipmentListPanel : BaseUI
	{
		public enum ItemsListTypes
		{
			Inventory,
			MarketPurchase,
			MarketSell,
			MarketRepair,
			MarketBuyBack,
			SocketsInfuse,
			SocketsExtract,
			Identify
		}
		public delegate void OnItemSelectedDelegate(GameCardEquipment item, int itemIdx);
		public event OnItemSelectedDelegate OnItemSelected;
		/// <summary>
		/// Both lists are null until SetItems runs, and UnselectAll and the click handler need
		/// itemsIcons to be filled.
		/// </summary>
		private ItemsListTypes listType;
		private List<GameCardEquipment> items = null;
		private List<EquipmentListItemPanel> itemsIcons = null;
		public GridLayoutGroup GridItems;
		public GameObject ItemIconPrefab;
		public Text txtTitle;

		public void SetMode(ItemsListTypes lt)
		{
			listType = lt;
		}

		/// <summary>
		/// Only the upper bound is checked, so the index must not be negative.
		/// </summary>
		public bool SelectItemAtIndex(int selectedItemIdx)
		{
			if ((items != null) && (items.Count > selectedItemIdx))
			{
				ItemIcon_OnItemButtonClicked(items[selectedItemIdx], selectedItemIdx);
				return true;
			}
			return false;
		}

		/// <summary>
		/// When there is nothing to select, listeners get (null, -1) so they can clear whatever
		/// they show.
		/// </summary>
		public bool SelectFirstItem()
		{
			if ((items != null) && (items.Count > 0))
			{
				ItemIcon_OnItemButtonClicked(items[0], 0);
				return true;
			}
			else if (OnItemSelected != null)
				OnItemSelected(null, -1);
			return false;
		}

		/// <summary>
		/// Selects the first item with the same equipment type, not the same card; it returns false
		/// with no fallback selection.
		/// </summary>
		public bool TrySelectItem(GameCardEquipment item)
		{
			if ((item != null) && (items != null) && (items.Count > 0))
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].EquipmentType == item.EquipmentType)
					{
						ItemIcon_OnItemButtonClicked(items[i], i);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// When no card id matches, it falls back to the first item, or to (null, -1) for an empty
		/// list, and still returns false.
		/// </summary>
		public bool TrySelectItem(string cardId)
		{
			if ((cardId != null) && (items != null) && (items.Count > 0))
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].AssignedCardId == cardId)
					{
						ItemIcon_OnItemButtonClicked(items[i], i);
						return true;
					}
				}
			}
			SelectFirstItem();
			return false;
		}

		public void SetItems(List<GameCardEquipment> origItems)
		{
			try
			{
				if (listType == ItemsListTypes.MarketPurchase)
					SetTextAndActive(txtTitle, (XRes.GetString("equipsForSale")));
				else if (listType == ItemsListTypes.MarketSell)
					SetTextAndActive(txtTitle, (XRes.GetString("equipsInventory")));
				else if (listType == ItemsListTypes.MarketBuyBack)
					SetTextAndActive(txtTitle, (XRes.GetString("equipsBuyBack")));
				else
					SetTextAndActive(txtTitle, (XRes.GetString("equipsAvailable")));

				// The caller's list is kept by reference, so later changes to it change what the
				// Select methods see without rebuilding the entries.
				items = origItems;

				// The old entries are destroyed before new ones are built, so calling this again
				// replaces the grid.
				UIHelper.DestroyChildren(GridItems.transform);

				itemsIcons = new List<EquipmentListItemPanel>();
				for (int i = 0; i < items.Count; i++)
				{
					var item = items[i];
					var itemIcon = Instantiate(ItemIconPrefab).GetComponent<EquipmentListItemPanel>();
					itemIcon.SetCurrentItem(item, i, listType);

					itemIcon.transform.SetParent(GridItems.transform);
					itemIcon.transform.localScale = new Vector3(1, 1, 1);

					// The handler takes GameCard, which the delegate accepts because
					// GameCardEquipment is passed in and contravariance allows it; the handler
					// casts back.
					itemIcon.OnItemButtonClicked += new EquipmentListItemPanel.OnItemButtonClickedDelegate(ItemIcon_OnItemButtonClicked);
					itemsIcons.Add(itemIcon);
				}
			}
			catch (Exception e)
			{
				LogHelper.LogException(e);
			}
		}

		public void UnselectAll()
		{
			for (int i = 0; i < itemsIcons.Count; i++)
			{
				itemsIcons[i].IsSelected = false;
			}
		}

		/// <summary>
		/// Returns the first selected entry's position, or -1 when nothing is selected or the grid
		/// is not built.
		/// </summary>
		public int GetSelectedIndex()
		{
			if (itemsIcons != null)
			{
				for (int i = 0; i < itemsIcons.Count; i++)
				{
					if (itemsIcons[i].IsSelected)
						return i;
				}
			}
			return -1;
		}

		void ItemIcon_OnItemButtonClicked(GameCard item, int itemIdx)
		{
			try
			{
				UnselectAll();
				itemsIcons[itemIdx].IsSelected = true;
				if (OnItemSelected != null)
					OnItemSelected((GameCardEquipment)item, itemIdx);
			}
			catch (Exception e)
			{
				// Errors, such as an index past the end of the entry list, are only logged, so
				// OnItemSelected is not raised.
				Debug.Log("Error: " + e);
			}
		}
	}
}
