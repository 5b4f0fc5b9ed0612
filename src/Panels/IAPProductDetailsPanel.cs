/*
 * Shows one store product in detail: its title, long description, localized price and an icon
 * loaded from Resources/Icons/IAP by product id. SetCurrentItem stores the product and its index.
 * The purchase button sends both back through OnPurchaseButtonClicked.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
// AUTO-GENERATED Class
public class IAPProductDetailsPanel : BaseUI
{

public delegate void OnPurchaseButtonClickedDelegate(Product item, int itemIdx);
// Events
private OnPurchaseButtonClickedDelegate OnPurchaseButtonClickedHandlers;

public event OnPurchaseButtonClickedDelegate OnPurchaseButtonClicked
{
	add
	{
		OnPurchaseButtonClickedHandlers = (OnPurchaseButtonClickedDelegate)System.Delegate.Combine(OnPurchaseButtonClickedHandlers, value);
	}
	remove
	{
		OnPurchaseButtonClickedHandlers = (OnPurchaseButtonClickedDelegate)System.Delegate.Remove(OnPurchaseButtonClickedHandlers, value);
	}
}
// <--

// UI elements
public Text txtTitle;
public Text txtDescription;
public Text txtPrice;
public Button btnPurchase;
public Image imgProduct; // --> Product image (Resources/Icons/IAP)
// <--

[HideInInspector] public Product Item;
/// <summary>
/// Position in the caller's list, set by SetCurrentItem and echoed back on click.
/// </summary>
[HideInInspector] public int ItemIdx;
///////////

// AUTO-GENERATED code
void Awake()
{
}

public void SetCurrentItem(Product item, int itemIdx)
{
	try
	{
		this.Item = item;
		this.ItemIdx = itemIdx;
		
		// A null product hides the panel, but Item and ItemIdx are still overwritten.
		if(item != null)
		{
			// Show
			this.gameObject.SetActive(true);
			
			// Name
			txtTitle.text = IAPHelper.GetProductTitle(item);

			// Description
			txtDescription.text = IAPHelper.GetProductLongDescription(item);
			
			// Price
			txtPrice.text = IAPHelper.GetProductPrice(item);
			
			// Image (loaded from Resources/Icons/IAP)
			string prodId = item.definition.id;
			// Resources.Load returns null when no sprite exists at this path, which leaves the
			// image without a sprite.
			this.imgProduct.sprite = Resources.Load<Sprite>("Icons/IAP/" + prodId);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
	catch(Exception ex)
	{
		LogHelper.LogException(ex);
	}
}

public void OnPurchaseButtonClick()
{
	// Sends the values from the most recent SetCurrentItem.
	if(OnPurchaseButtonClickedHandlers != null)
		OnPurchaseButtonClickedHandlers(this.Item, this.ItemIdx);
}

}

}
