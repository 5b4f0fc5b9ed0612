/*
 * Builds a grid of IAPProductListItem entries from a product list and keeps a single selection.
 * Clicking an entry clears every highlight, marks the clicked one and raises OnItemSelected.
 * SelectFirstItem does the same for index 0. For a missing or empty list, it raises the event with
 * null and -1 so a listener can clear its details.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
// AUTO-GENERATED Class
public class IAPProductsListPanel : BaseUI
{
public delegate void OnItemSelectedDelegate(Product item, int itemIdx);
// Events
private OnItemSelectedDelegate OnItemSelectedHandlers;

public event OnItemSelectedDelegate OnItemSelected
{
	add
	{
		OnItemSelectedHandlers = (OnItemSelectedDelegate)System.Delegate.Combine(OnItemSelectedHandlers, value);
	}
	remove
	{
		OnItemSelectedHandlers = (OnItemSelectedDelegate)System.Delegate.Remove(OnItemSelectedHandlers, value);
	}
}
// <--

// Grid
public GridLayoutGroup GridItems;
public GameObject ItemGridPrefab;
// <--

// Cached lists
private List<Product> items;
private List<IAPProductListItem> itemsButtons;
// <--

//////////////

// AUTO-GENERATED code
public bool SelectFirstItem()
{
	if (items != null && items.Count > 0)
	{
		ItemIcon_OnItemButtonClicked(items[0], 0);
		return true;
	}
	else
	{
		// With no products, listeners receive (null, -1) and false is returned.
		if(OnItemSelectedHandlers != null)
			OnItemSelectedHandlers(null, -1);
		
		return false;
	}
}

public void SetItems(List<Product> origItems)
{
	try
	{
		// Keeps the caller's list itself; the indices handed to the entries are positions in it.
		items = origItems;
		
		// Clear
		UIHelper.DestroyChildren(GridItems.transform);
		
		// Load
		itemsButtons = new List<IAPProductListItem>();
		// A null list throws here; the catch only logs it.
		for(int i = 0; i < items.Count; i++)
		{
			Product currItem = items[i];

			IAPProductListItem itemButton = (GameObject.Instantiate(ItemGridPrefab) as GameObject).GetComponent<IAPProductListItem>();
			itemButton.SetCurrentItem(currItem, i);
			itemButton.transform.SetParent(GridItems.transform);
			itemButton.transform.localScale = new Vector3(1f, 1f, 1f);
			
			itemButton.OnItemButtonClicked += ItemIcon_OnItemButtonClicked;
			
			itemsButtons.Add(itemButton);
		}
	}
	catch(Exception ex)
	{
		LogHelper.LogException(ex);
	}
}

// Clear
public void UnselectAll()
{
	// SetItems must have run first, because itemsButtons is created there.
	for(int i = 0; i < itemsButtons.Count; i++)
	{
		itemsButtons[i].IsSelected = false;
	}
}

private void ItemIcon_OnItemButtonClicked(Product item, int itemIdx)
{
	try
	{
		UnselectAll();
		// itemIdx indexes itemsButtons because both lists are built in the same loop order.
		itemsButtons[itemIdx].IsSelected = true;
		
		if(OnItemSelectedHandlers != null)
			OnItemSelectedHandlers(item, itemIdx);
	}
	catch(Exception ex)
	{
		Debug.Log("Error: " + ex);
	}
}
// <--

}

}
