/*
 * Runs the in-app purchase store screen. Start hides every panel, shows a "connecting" text,
 * registers this scene as the IAP engine's handler and starts initialization. The IIAPHandler
 * methods are the callbacks: OnInitialized fills the product panels, OnInitializeFailed shows an
 * error and the empty state, and ProcessPurchase or OnPurchaseFailed finish a purchase begun by
 * PurchaseItem. The pnlPurchasing overlay stays visible from the purchase request until one of
 * those callbacks, or an error, hides it. OnDestroy detaches the handler from the engine.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Panels;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Scenes
{
  public class MarketplaceScene : BaseUIScene, IIAPHandler
  {
    // ------------------------------------------------------------------
    //
    // Referenced objects
    //
    // ------------------------------------------------------------------
    public IAPProductDetailsPanel detailsPanel1;
    /// <summary>
    /// detailsPanel2 shows the "aql_acts23_bundle" product, and detailsPanel1 shows any other
    /// qualifying product.
    /// </summary>
    public IAPProductDetailsPanel detailsPanel2;
    public GameObject pnlPurchasing;
    public Text txtDisclaimer;
    public Text txtNoProducts;
    public Text txtConnecting;
    public Button btnRestorePurchases;

    /// <summary>
    /// Products found by LoadProductsList for the two panels; each is null when nothing matches.
    /// </summary>
    Product item1;
    Product item2;

    // ------------------------------------------------------------------
    //
    // UI initialization and start
    //
    // ------------------------------------------------------------------
    public override void Start()
    {
      base.Start();

      InitGUI();
      InitIAP();

      AnalyticsHelper.LogEvent("MarketplaceOpened");
    }

    void OnDestroy()
    {
      try
      {
        // Detaches this scene so the engine's callbacks no longer reach it; errors here are
        // ignored.
        IAPEngine.Instance.IAPHandler = null;
      }
      catch
      { }
    }

    public override void ButtonBackClicked()
    {
      base.ButtonBackClicked();
      // Marks the Esc press as handled after the base back behaviour.
      XQContext.IsEscKeyConsumed = true;
    }

    // ------------------------------------------------------------------
    //
    // iap products loading
    //
    // ------------------------------------------------------------------
    private void LoadProductsList()
    {
      try
      {
        // Both panels are reset to no item with index -1 before the product scan.
        detailsPanel1.SetCurrentItem(null, -1);
        detailsPanel2.SetCurrentItem(null, -1);

        item1 = null;
        item2 = null;

        foreach (Product item in IAPEngine.Instance.StoreController.products.all)
        {
          string productId = item.definition.id;
          // Only durable, purchasable products qualify. If several non-bundle products qualify,
          // the last one in the store list ends up in item1.
          if (IAPHelper.IsProductDurable(productId) && IAPHelper.IsDurableProductPurchasable(productId))
          {
            if(productId == "aql_acts23_bundle")
            {
              item2 = item;
            }
            else
            {
              item1 = item;
            }
          }
        }

        // When either product is found, both panels are shown, and the panel without a product
        // receives null.
        if (item1 != null || item2 != null)
        {
          ShowProducts();
          detailsPanel1.SetCurrentItem(item1, 0);
          detailsPanel2.SetCurrentItem(item2, 0);
        }
        else
        {
          ShowNoProducts();
        }
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    void InitGUI()
    {
      try
      {
        this.SetActive(detailsPanel1, false);
        this.SetActive(detailsPanel2, false);
        this.SetActive(txtDisclaimer, false);
        this.SetActive(txtNoProducts, false);
        this.SetActive(pnlPurchasing, false);
        this.SetActive(btnRestorePurchases, false);

        // Both panels share one handler; the clicked product arrives as its item argument.
        detailsPanel1.OnPurchaseButtonClicked += DetailsPanel_OnPurchaseButtonClicked;
        detailsPanel2.OnPurchaseButtonClicked += DetailsPanel_OnPurchaseButtonClicked;
      }
      catch (Exception x)
      {
        HandleException(x, null, true);
      }
    }

    void DetailsPanel_OnPurchaseButtonClicked(Product item, int itemIdx)
    {
      PurchaseItem(item, itemIdx);
    }

    void PurchaseItem(Product item, int itemIdx)
    {
      try
      {
        // The overlay is shown before the request. It is hidden here on an exception, otherwise in
        // ProcessPurchase or OnPurchaseFailed.
        this.SetActive(pnlPurchasing, true);
        // The purchase uses the store-specific id, while ProcessPurchase records the generic
        // definition id.
        string id = item.definition.storeSpecificId;

        IAPEngine.Instance.StoreController.InitiatePurchase(id);
      }
      catch (Exception x)
      {
        this.SetActive(pnlPurchasing, false);
        HandleException(x);
      }
    }

    //
    // iap engine init
    //
    void InitIAP()
    {
      try
      {
        ShowConnecting();

        // il gestore delle transazioni è 'this'
        IAPEngine.Instance.IAPHandler = this;
        IAPEngine.Instance.InitIAP();
      }
      catch (Exception x)
      {
        HandleException(x);
      }
    }

    // ------------------------------------------------------------------
    //
    // Mostra / nasconde stato: no products, connecting, products
    //
    // ------------------------------------------------------------------
    void ShowProducts()
    {
      this.SetActive(detailsPanel1, true);
      this.SetActive(detailsPanel2, true);
      this.SetActive(txtDisclaimer, true);
      this.SetActive(txtNoProducts, false);
      this.SetActive(txtConnecting, false);
      this.SetActive(pnlPurchasing, false);
    }

    void ShowNoProducts()
    {
      this.SetActive(detailsPanel1, false);
      this.SetActive(detailsPanel2, false);
      this.SetActive(txtDisclaimer, false);
      this.SetActive(txtNoProducts, true);
      this.SetActive(txtConnecting, false);
      this.SetActive(pnlPurchasing, false);
    }

    void ShowConnecting()
    {
      this.SetActive(detailsPanel1, false);
      this.SetActive(detailsPanel2, false);
      this.SetActive(txtDisclaimer, false);
      this.SetActive(txtNoProducts, false);
      this.SetActive(txtConnecting, true);
      this.SetActive(pnlPurchasing, false);
    }

    // ------------------------------------------------------------------
    //
    // IAP Handler Interface implementation
    //
    // ------------------------------------------------------------------
    public void OnInitializeFailed(InitializationFailureReason error)
    {
      try
      {
        // Inserts the failure reason into the localized message.
        String txtMessage = String.Format(XRes.GetString("marketplaceIapFailed"), error.ToString());
        ShowAlertDialog(XRes.GetString("stdErrorTitle"), txtMessage, 700, 550);
        ShowNoProducts();
      }
      catch (Exception x)
      {
        LogHelper.LogDebug("Error: " + x);
      }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
      // Stays Pending when the receipt fails validation or an exception occurs, so Unity IAP does
      // not treat the transaction as finished.
      PurchaseProcessingResult result = PurchaseProcessingResult.Pending;
      try
      {

        // verifica recepit
        if (IAPHelper.ValidateRecepit(e))
        {
          // -> acquisisce il prodotto e consolida la transazione
          String id = e.purchasedProduct.definition.id;
          // The product is recorded before the result becomes Complete.
          XQContext.PurchasedItems.AddDurableProduct(id);
          result = PurchaseProcessingResult.Complete;

          XQContext.IAPPurchased(id); // used to notify back for an existing game

          // An alert is shown only when baseAlertDlg is null, so a second alert is not stacked on
          // an open one.
          if (baseAlertDlg == null)
          {
            ShowAlertDialog(XRes.GetString("stdDialogTitle"),
                          XRes.GetString("marketplaceIAPComplete"),
                          600, 450, false);
          }

          // Rebuilds the panels so the purchasable filter is applied again after the purchase.
          LoadProductsList();
        }
        else
        {
          // -> prodotto non valido
          if (baseAlertDlg == null)
          {
            ShowAlertDialog(XRes.GetString("stdDialogTitle"),
                            XRes.GetString("marketplaceIAPInvalid"),
                            600, 450, false);
          }
        }
      }
      catch (Exception x)
      {
        HandleException(x);
      }
      finally
      {
        // Hides the overlay on every path.
        this.SetActive(pnlPurchasing, false);
      }

      return result;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
      LogHelper.LogDebug("Purcahse failed: " + p.ToString());

      this.SetActive(pnlPurchasing, false);
      if (baseAlertDlg == null)
      {
        // Unavailable purchasing gets its own message, a user cancel shows nothing, and any other
        // reason gets a generic message with the reason appended in brackets.
        if (p == PurchaseFailureReason.PurchasingUnavailable)
        {
          ShowAlertDialog(XRes.GetString("stdDialogTitle"),
                          XRes.GetString("marketplaceiapnotavailable"),
                          600, 450, false);
        }
        else if (p != PurchaseFailureReason.UserCancelled)
        {
          ShowAlertDialog(XRes.GetString("stdDialogTitle"),
          XRes.GetString("marketplaceiapnotcomplete") + Environment.NewLine + "(" + p.ToString() + ")",
                                        600, 450, false);
        }
      }
    }

    public void ButtonRestorePurchaseClicked()
    {
      if (IAPEngine.Instance.StoreExtensions != null)
      {
      }
    }

    public void IAPGenericError(Exception ex)
    {
      HandleException(ex);
    }

    public void OnInitialized()
    {
      // Products are only read once initialization has succeeded.
      LoadProductsList();
    }



  }
}
