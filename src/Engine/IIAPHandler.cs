using System;
using UnityEngine.Purchasing;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Receiver of the store events that IAPEngine hands on (the window or scene that sells).
    /// </summary>
    public interface IIAPHandler
    {
        /// <summary>
        /// The store is ready for purchases.
        /// </summary>
        void OnInitialized();

        /// <summary>
        /// The store could not be initialized.
        /// </summary>
        void OnInitializeFailed(InitializationFailureReason error);

        /// <summary>
        /// A purchase succeeded and has to be processed.
        /// </summary>
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        /// <summary>
        /// A purchase failed.
        /// </summary>
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        /// <summary>
        /// Any other store error.
        /// </summary>
        void IAPGenericError(Exception ex);
    }
}
