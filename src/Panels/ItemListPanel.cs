/*
 * Builds a grid of selectable icons from a list of item cards, collapsing cards of the same
 * ItemType into one icon that carries a stack count. SetItems must run before the selection
 * methods, because it creates both the grouped list and the icon list that they index. Selecting
 * an icon highlights only that icon and raises OnItemSelected with the grouped card and its
 * position in the grouped list, not in the original list.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels	{
	public class ItemListPanel : BaseUI
	{
		public delegate void OnItemSelectedDelegate(Domain.Cards.GameCardItem item, int itemIdx);

		
		public GameObject GridItems; 
		public GameObject ItemIconPrefab;
		public Text txtTitle;
		public Text txtAvailableSpace;

		public ItemDetailsPanel.ItemDetailsModes Mode= ItemDetailsPanel.ItemDetailsModes.GameConsumables;
		
		List<Domain.Cards.GameCardItem> items;
		List<ItemSelectableIconPanel> itemsIcons;



		/// <summary>
		/// Raised with null and -1 when SelectFirstItem finds nothing to select.
		/// </summary>
		public event OnItemSelectedDelegate OnItemSelected;
		
		
		
		public void SetCurrentMode(ItemDetailsPanel.ItemDetailsModes mode)
		{   
			Mode= mode;
		}
		
		public bool SelectFirstItem()
		{
			// An empty or unset list still notifies listeners, with null and -1, so they can clear
			// whatever they display.
			if (items != null && items.Count > 0)
			{
				ItemIcon_OnItemButtonClicked(items[0], 0);
				return true;
			}
			else
			{
				if (OnItemSelected != null)
				{
					OnItemSelected(null, -1);
				}
				return false;
			}
		}

		/// <summary>
		/// Selects the first card of the given type; if none matches, the selection is unchanged
		/// and no event is raised.
		/// </summary>
		public void TrySelectItemType(XQConsts.ItemCardTypes itemType)
		{
			if (items != null && items.Count > 0)
			{
				for (int i=0; i < items.Count; i++)
				{
					if (items[i].ItemType == itemType)
					{
						ItemIcon_OnItemButtonClicked(items[i], i);
						break;
					}
				}
			}
		}
		
		public void SetItems(List<Domain.Cards.GameCardItem> origItems)
		{
			try
			{
				// Mode must be set before this call, because only the title depends on it.
				if (Mode == ItemDetailsPanel.ItemDetailsModes.MarketPurchase)
				{
					SetTextAndActive(txtTitle, XRes.GetString("gameItemSale"));
				}
				else
				{
					SetTextAndActive(txtTitle, XRes.GetString("gameInventoryList"));
				}
				SetTextAndActive(txtAvailableSpace, XRes.GetString("gameItemsAvailable") + ": " + XQContext.Hero.GetInventorySpace() );

				items = GroupByItemTypes(origItems);
				
				
				// Icons from the previous call are destroyed so the grid mirrors only the new
				// list.
				UIHelper.DestroyChildren(GridItems.transform);
				
				itemsIcons= new List<ItemSelectableIconPanel>();
				for (int i=0; i < items.Count; i++)
				{
					var itemData= items[i];
					var itemGO= Instantiate(ItemIconPrefab).GetComponent<ItemSelectableIconPanel>();
					itemGO.SetCurrentItem(itemData, i);

					itemGO.transform.SetParent(GridItems.transform);
					// The scale is reset after parenting because SetParent keeps the world
					// transform, which can leave the icon scaled to the grid's inverse.
					itemGO.transform.localScale = new Vector3(1,1,1);
					
					itemGO.OnItemButtonClicked+= new ItemSelectableIconPanel.OnItemButtonClickedDelegate(ItemIcon_OnItemButtonClicked);
					itemsIcons.Add(itemGO);
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
			}
		}

		/// <summary>
		/// Keeps the first card of each ItemType and counts its duplicates on that card's
		/// ItemsCountUI, which changes the caller's objects. For example, [potion1, potion2,
		/// scroll] becomes [potion1 with count 2, scroll with count 1]. Because the count is set to
		/// 1 on the first occurrence, calling it again does not double the count.
		/// </summary>
		private List<Domain.Cards.GameCardItem> GroupByItemTypes(List<Domain.Cards.GameCardItem> origItems)
		{
			List<Domain.Cards.GameCardItem> items= new List<Domain.Cards.GameCardItem>();

			foreach (var item in origItems)
			{
				int foundIdx= -1;
				for (int i=0; i < items.Count; i++)
				{
					if (items[i].ItemType == item.ItemType)
					{
						foundIdx= i; break;
					}
				}

				if (foundIdx >= 0)
				{
					items[foundIdx].ItemsCountUI++;
				}
				else
				{
					item.ItemsCountUI= 1;
					items.Add(item);
				}
			}
			return items;
		}

		public void UnselectAll()
		{
			for (int i=0; i < itemsIcons.Count; i++)
			{
				itemsIcons[i].IsSelected = false;
			}
		}

		/// <summary>
		/// The index comes from SetItems or the selection methods, so it addresses the grouped list
		/// and its icons. The card is cast back to the item type that this list holds.
		/// </summary>
		private void ItemIcon_OnItemButtonClicked(Domain.Cards.GameCard item, int itemIdx)
		{
			try
			{
				UnselectAll();
				itemsIcons[itemIdx].IsSelected= true;
                
				if (OnItemSelected != null)
				{
					OnItemSelected((Domain.Cards.GameCardItem)item, itemIdx);
				}
			}
			catch (Exception ex)
			{
				Debug.Log("Error: " + ex);
			}
		}
	}
}
