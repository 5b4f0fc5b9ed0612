/*
 * Runs the in-app purchase window through its states: connecting, product grid, no products,
 * coupon redeem, and a purchasing overlay. Initialize shows the connecting state, registers the
 * dialog as the IAPEngine handler and starts store initialization. The engine then calls
 * OnInitialized, which builds one panel per consumable product, or OnInitializeFailed, which falls
 * back to the no-products state. A panel's purchase click starts a store purchase, and
 * ProcessPurchase grants the product. The redeem sub-panel sends a code through a coroutine and
 * grants the product named in the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

using Zenvodor.XQuestARPG1;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Online;
using Zenvodor.XQuestARPG1.Online.Entity;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
public class IAPDialog : BaseUI, IIAPHandler
{

// Events
public delegate void WindowClosedDelegate(IAPDialog dlg);
/// <summary>
/// Backing delegate for the custom WindowClosed accessors; it is invoked directly when Show fails
/// and when the hide transition completes.
/// </summary>
private WindowClosedDelegate WindowClosedHandlers;

public event WindowClosedDelegate WindowClosed
{
	add
	{
		WindowClosedHandlers = (WindowClosedDelegate)System.Delegate.Combine(WindowClosedHandlers, value);
	}
	remove
	{
		WindowClosedHandlers = (WindowClosedDelegate)System.Delegate.Remove(WindowClosedHandlers, value);
	}
}

/// <summary>
/// Raised after a consumable product is applied, by purchase or by coupon; durable products never
/// raise it.
/// </summary>
public event System.Action OnMarketplaceItemPurchased;
// <--

private BaseUIScene ParentScene = null;

public BaseUIWindow Win;
public GameObject GridItems;
public GameObject ItemGridPrefab;
public GameObject pnlRedeem;

// Items cache
private List<Product> items;
/// <summary>
/// Filled by LoadProductsList and still null before the store initializes;
/// ButtonRedeemCancelClicked uses its count to choose between the products and no-products views.
/// </summary>
private List<IAPConsumableItemPanel> itemsPanels;
// <--

public GameObject pnlPurchasing;
public Text txtNoProducts;
public Text txtConnecting;
public Button btnFacebookLike;
public Text txtFacebookLikeAmount;

public InputField txtRedeemCode;
public Text txtRedeemResult;
public Button btnRedeem;
public Button btnRedeemConfirm;
public Button btnRedeemCancel;

/// <summary>
/// Set by a successful Show and cleared after the closed handlers run, so one Show raises
/// WindowClosed at most once.
/// </summary>
private bool isWindowVisible = false;

/////////
private void Awake()
{
	Win.m_StartingState = UIWindow.VisualState.Shown;
}

private void OnDestroy()
{
	try
	{
		// Detaches the dialog so engine callbacks stop reaching it; any exception is ignored so
		// teardown continues.
		IAPEngine.Instance.IAPHandler = null;
	}
	catch { }
}

public bool IsOpen
{
	get
	{
		return (Win != null) && Win.IsOpen;
	}
}

public void Show()
{
	try
	{
		this.gameObject.SetActive(true);
		Win.Show();

		// track state
		this.isWindowVisible = true;
		AnalyticsHelper.LogEvent("IAPDialogOpened");
	}
	catch(Exception ex)
	{
		// A failed open still raises the closed handlers, so listeners get the same notification
		// they would get after a normal hide.
		LogHelper.LogDebug("Error opening dialog: " + ex);
		
		if (WindowClosedHandlers != null)
			WindowClosedHandlers(this);
	}
}
// <--

public void Hide()
{
	Win.Hide();
}

public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
{
	// Reacts only to the fully Hidden state, and only after a successful Show.
	if (this.isWindowVisible && (state == UIWindow.VisualState.Hidden) && (WindowClosedHandlers != null))
	{
		// Is hidden completely
		WindowClosedHandlers(this);
			
		this.isWindowVisible = false;
	}
}

public void ButtonCloseClicked()
{
	Hide();
}
// <--

public void Initialize(BaseUIScene parentScene)
{
	// ParentScene must be set before InitIAP, because HandleException and OnInitializeFailed both
	// call into it.
	ParentScene = parentScene;

	// The connecting state goes up first; the initialization callbacks later replace it with
	// products or no products.
	ShowConnecting();
	EnableFacebook();
	
	InitIAP();
	
	UIHelper.InitSceneSfx(new GameObject[]{ this.gameObject });
}

private void InitIAP()
{
	try
	{
		// The handler is assigned before InitIAP so that OnInitialized or OnInitializeFailed
		// arrive at this dialog.
		IAPEngine.Instance.IAPHandler = this;
		IAPEngine.Instance.InitIAP();
	}
	catch(Exception ex)
	{
		HandleException(ex);
	}
}

public void FacebookLikeClicked()
{
}

private void LoadProductsList()
{
	try
	{
		// Clear
		UIHelper.DestroyChildren(GridItems.transform);

		// Get products
		items = new List<Product>();
		// Only products that IAPHelper reports as consumable are listed; durable products are not
		// shown here.
		foreach (Product product in IAPEngine.Instance.StoreController.products.all)
		{
			if (IAPHelper.IsProductConsumable(product.definition.id))
			{
				items.Add(product);
			}
		}

		// Load items
		itemsPanels = new List<IAPConsumableItemPanel>();
		if (items.Count > 0)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Product currItem = items[i];

				// The index i is stored in the panel and passed back on click.
				IAPConsumableItemPanel itemPanel = (GameObject.Instantiate(ItemGridPrefab) as GameObject).GetComponent<IAPConsumableItemPanel>();
				itemPanel.SetCurrentItem(currItem, i);
				// SetParent keeps world scale by default, so the local scale is reset to 1 to
				// match the grid.
				itemPanel.transform.SetParent(GridItems.transform);
				itemPanel.transform.localScale = new Vector3(1f, 1f, 1f);
				
				itemPanel.OnPurchaseButtonClicked += ItemPanel_OnPurchaseButtonClicked;
				
				itemsPanels.Add(itemPanel);
			}
			
			// Show
			ShowProducts();
		}
		else
		{
			// Show "None" message
			ShowNoProducts();
		}
	}
	catch(Exception ex)
	{
		HandleException(ex);
	}
}

private void EnableFacebook()
{
}

//////////////// EVENTS ////////////////
private void HandleException(Exception ex)
{
	// Hides the window before handing the error to the parent scene.
	Win.Hide();
	ParentScene.HandleException(ex);
}

private void ItemPanel_OnPurchaseButtonClicked(UnityEngine.Purchasing.Product item, int itemIdx)
{
	PurchaseItem(item, itemIdx);
}

private void PurchaseItem(UnityEngine.Purchasing.Product item, int itemIdx)
{
	// The purchasing overlay stays up until ProcessPurchase's finally block, OnPurchaseFailed or
	// the catch below clears it.
	try
	{
		// Show
		SetActive(pnlPurchasing, true);

		// Get item code store-specific
		string itemCodeStore = item.definition.storeSpecificId;
		
		// Show IAP panel
		IAPEngine.Instance.StoreController.InitiatePurchase(itemCodeStore);
	}
	catch(Exception ex)
	{
		SetActive(pnlPurchasing, false);
		HandleException(ex);
	}
}


/// <summary>
/// Each Show* method sets the same six elements, so any one of them fully replaces the previous
/// state.
/// </summary>
private void ShowProducts()
{
	SetActive(GridItems, true);
	SetActive(pnlRedeem, false);
	
	// The redeem button is offered in the products and no-products states, but not while
	// connecting or inside redeem.
	SetActive(btnRedeem, true);
	
	SetActive(txtNoProducts, false);
	SetActive(txtConnecting, false);
	SetActive(pnlPurchasing, false);
}

private void ShowNoProducts()
{
	SetActive(GridItems, false);
	SetActive(pnlRedeem, false);
	
	SetActive(btnRedeem, true);
	
	SetActive(txtNoProducts, true);
	SetActive(txtConnecting, false);
	SetActive(pnlPurchasing, false);
}

private void ShowConnecting()
{
	SetActive(GridItems, false);
	SetActive(pnlRedeem, false);
	
	SetActive(btnRedeem, false);
	
	SetActive(txtNoProducts, false);
	SetActive(txtConnecting, true);
	SetActive(pnlPurchasing, false);
}

private void ShowRedeem()
{
	SetActive(GridItems, false);
	SetActive(pnlRedeem, true);
	
	SetActive(btnRedeem, false);
	
	SetActive(txtNoProducts, false);
	SetActive(txtConnecting, false);
	SetActive(pnlPurchasing, false);
	
	// Each time redeem opens, the confirm and cancel buttons come back and the code and result
	// texts are cleared.
	this.ShowRedeemInput();
	this.txtRedeemCode.text = String.Empty;
	this.SetText(this.txtRedeemResult, String.Empty);
}

/// <summary>
/// The failure reason is formatted into a localized alert, then the no-products state is shown so
/// the redeem button stays reachable.
/// </summary>
public void OnInitializeFailed(InitializationFailureReason error)
{
	try
	{
		// Show error
		string desc = String.Format(XRes.GetString("marketplaceIapFailed"), error.ToString());
		ParentScene.ShowAlertDialog(XRes.GetString("stdErrorTitle"), desc, 700f, 550f);
		
		ShowNoProducts();
	}
	catch(Exception ex)
	{
		LogHelper.LogDebug("Error: " + ex);
	}
}

public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
{
	// The result becomes Complete right after the product is granted. If an exception comes before
	// that point, Pending is returned and Unity IAP delivers the purchase again later. A failure
	// in later bookkeeping still returns Complete.
	PurchaseProcessingResult pr = PurchaseProcessingResult.Pending;
	
	try
	{
		string prodID = e.purchasedProduct.definition.id;
		
		// Durable products are recorded and reported to the backend without closing the window;
		// consumables are applied, tracked, announced and the window closes.
		if (IAPHelper.IsProductDurable(prodID))
		{
			// Durable purchase
			XQContext.PurchasedItems.AddDurableProduct(prodID);

			pr = PurchaseProcessingResult.Complete;
			
			// Also tell backend
			XQContext.IAPPurchased(prodID);
		}
		else
		{
			// Consumable purchase
			IAPHelper.ApplyConsumableProduct(prodID);
			pr = PurchaseProcessingResult.Complete;
			
			// Track in user stats
			if(XQContext.Slot != null && XQContext.Slot.Stats != null)
			{
				XQContext.Slot.Stats.AddPurchasedIap(prodID);
			}
			
			// Analytics are skipped when running in the editor.
			if(!Application.isEditor)
			{
				AnalyticsHelper.LogEvent("IAPVerified", new Dictionary<string, object> {
					{ "ProductId", prodID }
				});
			}
			
			
			// Raise external event
			if (OnMarketplaceItemPurchased != null)
				OnMarketplaceItemPurchased();
			
			// Close window
			Hide();
		}
	}
	catch(Exception ex)
	{
		HandleException(ex);
	}
	finally
	{
		// Hide PnlPurchasing
		SetActive(pnlPurchasing, false);
	}
	
	return pr;
}

/// <summary>
/// The overlay is hidden and the reason is only logged; no message is shown to the player.
/// </summary>
public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
{
	SetActive(pnlPurchasing, false);
	
	LogHelper.LogDebug("Purchase failed: " + p);
}

public void IAPGenericError(Exception ex)
{
	HandleException(ex);
}

public void OnInitialized()
{
	LoadProductsList();
}



// REDEEM
public void ButtonRedeemClicked()
{
	ShowRedeem();
}

public void ButtonRedeemConfirmClicked()
{
	try
	{
		string code = this.txtRedeemCode.text;
		// A blank or whitespace-only code does nothing.
		if(!String.IsNullOrWhiteSpace(code))
		{
			// Connecting
			this.ShowRedeemConnecting();
			
			// Start coroutine
			StartCoroutine(RedeemCoupon(code));
		}
	}
	catch
	{
		this.SetText(this.txtRedeemResult, XRes.GetString("redeemCodeError"));
		this.ShowRedeemInput();
	}
}

public void ButtonRedeemCancelClicked()
{
	// Show products or no products
	if(itemsPanels != null && itemsPanels.Count > 0)
	{
		ShowProducts();
	}
	else
	{
		ShowNoProducts();
	}
}

private void ShowRedeemInput()
{
	this.SetActive(btnRedeemCancel, true);
	this.SetActive(btnRedeemConfirm, true);
}

private void ShowRedeemConnecting()
{
	this.SetActive(btnRedeemCancel, false);
	this.SetActive(btnRedeemConfirm, false);
	
	// Show "Connecting"
	this.SetText(this.txtRedeemResult, XUIRes.GetString("iapDialogTxtConnecting"));
}

/// <summary>
/// Waits on the WWW request, parses its text and handles the result. Any parse or handling
/// exception shows a generic error, and the buttons return in every case.
/// </summary>
public IEnumerator RedeemCoupon(string code)
{
	// Send request
	string url = PCClient.GetRedeemCoupons(code);
	WWW www = new WWW(url);
	yield return www;
	
	try
	{
		// Parse result
		RedeemCouponResult result = Online.Parser.RedeemCouponParser.ParseResult(www.text);
		HandleRedeemCompleted(result);
	}
	catch
	{
		// Show error
		this.SetText(this.txtRedeemResult, XRes.GetString("redeemCodeError"));
	}
	finally
	{
		// Show the rest
		this.ShowRedeemInput();
	}
}

/// <summary>
/// A cancelled result changes nothing. Otherwise the first matching flag picks the message, and an
/// OK result leaves msg null so ApplyCoupon's own text stays.
/// </summary>
private void HandleRedeemCompleted(RedeemCouponResult result)
{
	if(!result.IsCancelled)
	{
		// Get result message
		string msg = null;
				
		if(result.IsOk)
		{
			// Apply coupon
			this.ApplyCoupon(result);
		}
		else if(result.IsAlreadyUsed)
		{
			msg = XRes.GetString("couponAlreadyUsed");
		}
		else if(result.IsExpired)
		{
			msg = XRes.GetString("couponExpired");
		}
		else if(result.IsMinAppVersionOld)
		{
			msg = XRes.GetString("couponAppVersionOld");
		}
		else if(result.IsNotFound)
		{
			msg = XRes.GetString("couponNotFound");
		}
		else
		{
			// The server's message is the fallback; if it is null or empty, the earlier text
			// remains.
			msg = result.ErrorMessage;
		}

		// Show message
		if(!String.IsNullOrEmpty(msg))
		{
			this.SetText(this.txtRedeemResult, msg);
		}
	}
}

private void ApplyCoupon(RedeemCouponResult result)
{
	// PerkCode is treated as the product id to grant.
	string prodId = result.PerkCode;

	List<string> prodIdList = IAPHelper.GetAllProducts(true);
	// A product id not in the list clears the code and shows a data error with a "(PRD)" suffix.
	if(prodIdList.Contains(prodId))
	{
		// Apply
		string msg = String.Empty;
		
		if(IAPHelper.IsProductDurable(prodId))
		{
			// A durable coupon follows the same path as a durable purchase; the product title
			// becomes the message.
			XQContext.PurchasedItems.AddDurableProduct(prodId);
			
			// Also tell backend
			XQContext.IAPPurchased(prodId);	
			
			// Get product description
			msg = IAPHelper.GetProductTitle(prodId);
		}
		else
		{
			IAPHelper.ApplyConsumableProduct(prodId);

			// Raise external event
			if (OnMarketplaceItemPurchased != null)
				OnMarketplaceItemPurchased();
			
			// Get product description
			int gold = IAPHelper.GetGoldByProduct(prodId);
			int arcanes = IAPHelper.GetArcanesByProduct(prodId);
			
			// Amounts use group separators, so 25000 gold and 50 arcanes display as "25,000 ...,
			// 50 ..." under an English culture.
			msg = (gold.ToString("#,##0")) + " " + (XRes.GetString("shopGold")) + ", " + 
				(arcanes.ToString("#,##0")) + " " + (XRes.GetString("allyHireArcanes"));
		}
		
		// Track
		if(!Application.isEditor)
		{
			// Logs the coupon code and product, except in the editor.
			AnalyticsHelper.LogEvent("CouponRedeemed", new Dictionary<string, object> {
				{ "Code", result.CouponCode },
				{ "Product", prodId }
			});
		}
		
		// Clear
		this.txtRedeemCode.text = String.Empty;
		
		// Message
		this.SetText(this.txtRedeemResult, XRes.GetString("couponRedeemOK") + System.Environment.NewLine + msg);
	}
	else
	{
		// Clear
		this.txtRedeemCode.text = String.Empty;
		
		// Error
		this.SetText(this.txtRedeemResult, XRes.GetString("onlineDataError") + " (PRD)");
	}
}

}

}
