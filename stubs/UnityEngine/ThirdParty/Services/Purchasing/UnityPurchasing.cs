// Stand-in for Unity IAP's store: it initializes with the configured products, unpaid, and declines every purchase unless a test has set TestApprovePurchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>Test-only switch: when a test sets it, purchases are approved (with a stand-in receipt). Nothing in the game or the player sets it.</summary>
        public static bool TestApprovePurchases;

        /// <summary>Answers the listener on a later frame: OnInitialized with the configured products, or OnInitializeFailed when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.Products.ConvertAll(d => new Product(d));
            StandInStore.OnLaterFrame(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    StandInStore store = new StandInStore(listener, new ProductCollection(products.ToArray()));
                    listener.OnInitialized(store, store);
                }
            });
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithStoreSpecificID(productId);
            OnLaterFrame(() =>
            {
                if (product == null)
                {
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                else if (!UnityPurchasing.TestApprovePurchases)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        /// <summary>Runs the answer once, after the next frame's Update messages, as a store answers asynchronously.</summary>
        internal static void OnLaterFrame(Action answer)
        {
            Action handler = null;
            handler = () =>
            {
                EngineLoop.FrameUpdate -= handler;
                try
                {
                    answer();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            };
            EngineLoop.FrameUpdate += handler;
        }
    }
}
