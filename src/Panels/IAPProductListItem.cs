/*
 * Shows one product as a selectable list entry: title, short description, price and a highlight
 * image for selection. IAPProductsListPanel drives selection through IsSelected. A click raises
 * OnItemButtonClicked with the stored product and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
// AUTO-GENERATED Class
public class IAPProductListItem : BaseUI
{

public delegate void OnItemButtonClickedDelegate(Product item, int itemIdx);
// Events
private OnItemButtonClickedDelegate OnItemButtonClickedHandlers;

public event OnItemButtonClickedDelegate OnItemButtonClicked
{
	add
	{
		OnItemButtonClickedHandlers = (OnItemButtonClickedDelegate)System.Delegate.Combine(OnItemButtonClickedHandlers, value);
	}
	remove
	{
		OnItemButtonClickedHandlers = (OnItemButtonClickedDelegate)System.Delegate.Remove(OnItemButtonClickedHandlers, value);
	}
}
// <--

// UI elements
public Text txtTitle;
public Text txtDescription;
public Text txtPrice;
public Image imgHolderSelected;
// <--

[HideInInspector] public Product Item;
[HideInInspector] public int ItemIdx;
//

// AUTO-GENERATED code
private bool _isSelected;
/// <summary>
/// The setter refreshes the highlight only when the value actually changes.
/// </summary>
[HideInInspector]
public bool IsSelected 
{
	get { return this._isSelected; } 
	set 
	{ 
		if (this._isSelected != value) 
		{
			this._isSelected = value;
			UpdateSelected(); 
		}
	}
}

void Awake()
{
	// Hides the highlight at startup and registers click sound effects on this object.
	InitGUI();
}

private void InitGUI()
{
	try
	{		
		SetActive(imgHolderSelected, false);
		
		// Init click handler
		UIHelper.InitComponentSfx(this.gameObject);
	}
	catch(Exception ex)
	{
		LogHelper.LogException(ex);
	}
}

private void UpdateSelected()
{
	SetActive(imgHolderSelected, this._isSelected);
}

public void SetCurrentItem(Product item, int itemIdx)
{
	try
	{
		this.Item = item;
		this.ItemIdx = itemIdx;

		// A null product hides the entry; the highlight is still resynced to _isSelected below.
		if(item != null)
		{
			// Show
			this.gameObject.SetActive(true);
			
			// Display info
			txtTitle.text = IAPHelper.GetProductTitle(item);
			txtDescription.text = IAPHelper.GetProductShortDescription(item);
			txtPrice.text = IAPHelper.GetProductPrice(item);
		}
		else
		{
			// Hide
			this.gameObject.SetActive(false);
		}
		
		// Selected
		UpdateSelected();
	}
	catch(Exception ex)
	{
		LogHelper.LogException(ex);
	}
}

public void OnButtonClick()
{
	// Sends the product and index from the last SetCurrentItem call.
	if(OnItemButtonClickedHandlers != null)
		OnItemButtonClickedHandlers(this.Item, this.ItemIdx);
}



}

}
