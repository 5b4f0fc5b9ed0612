using Zenvodor.XQuestARPG1.Common;
using System;
using UnityEngine.Purchasing;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Class: IAPEngine
    /// Description:
    /// Implementation of IStoreListener
    /// (used to initialize the IAP system and handle events)
    /// </summary>
    public class IAPEngine : IStoreListener
    {
        #region Fields

        /// <summary>
        /// Created lazily on first access to Instance and then reused, so every caller shares the
        /// same store state and handler.
        /// </summary>
        private static IAPEngine _instance;

        /// <summary>
        /// Every store callback is forwarded here and dropped when it is null. Set it before
        /// calling InitIAP so the initialization result is not lost.
        /// </summary>
        public IIAPHandler IAPHandler;

        public IStoreController StoreController;
        public IExtensionProvider StoreExtensions;

        #endregion

        #region Properties

        public static IAPEngine Instance
        {
            get
            {
                if (_instance == null)
                {
                    LogHelper.LogDebug("IAP - Creating new IAPEngine intance...");
                    _instance = new IAPEngine();
                }

                return _instance;
            }
        }

        public bool IsInitialized
        {
            get
            {
                // Both are assigned only in OnInitialized, so a failed or unfinished
                // initialization leaves this false.
                return StoreController != null && StoreExtensions != null;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Coordinating the process of configuring and starting the Unity Services and IAP code modules.
        /// This is the main boot-strapping sequence.
        /// </summary>
        public void InitIAP()
        {
            try
            {
                if (!IsInitialized)
                {
                    LogHelper.LogDebug("IAP - INITIALIZING...");
                    var builder = IAPHelper.GetBuilder();
                    UnityPurchasing.Initialize(this, builder);
                }
                else
                {
                    LogHelper.LogDebug("IAP - ALREADY INITIALIZED...");
                    // Repeated calls re-notify the handler at once instead of initializing Unity
                    // IAP a second time.
                    if (IAPHandler != null)
                    {
                        IAPHandler.OnInitialized();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from building or starting the store go only to the handler. Without a
                // handler they are swallowed.
                if (IAPHandler != null)
                {
                    IAPHandler.IAPGenericError(ex);
                }
            }
        }

        /// <summary>
        /// Called when Unity IAP encounters an unrecoverable initialization error.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            if (IAPHandler != null)
            {
                IAPHandler.OnInitializeFailed(error);
            }        
        }
        
        /// <summary>
        /// Called when a purchase succeeds and has to be processed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (IAPHandler != null)
            {
                return IAPHandler.ProcessPurchase(e);
            }

            LogHelper.LogDebug("WARNING! ProcessPurchase - IAPHandler NOT SET");

            // With Pending, Unity IAP leaves the transaction unfinished and delivers it again
            // later, so the purchase is not lost while no handler is set.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Called when a purchase fails.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            if (IAPHandler != null)
            {
                IAPHandler.OnPurchaseFailed(i, p);
            }
        }

        /// <summary>
        /// Called when Unity IAP is ready for making purchases.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // The controller and extensions are stored before the handler is notified, so the
            // handler already sees IsInitialized as true.
            this.StoreController = controller;
            this.StoreExtensions = extensions;

            if (IAPHandler != null)
            {
                IAPHandler.OnInitialized();
            }
        }

        #endregion
    }
}
