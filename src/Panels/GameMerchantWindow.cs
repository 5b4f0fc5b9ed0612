/*
 * Merchant menu that wraps the BaseUIWindow in Win and reports which service the player chose.
 * Show resets Result to None and opens Win. Each service button stores its choice and hides the
 * window. When Win reaches Hidden after a Show, WindowClosed receives the stored result, so the
 * close button reports None.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameMerchantWindow : BaseUI
    {
        public delegate void WindowClosedDelegate(GameMerchantWindow dlg, XQConsts.GameMerchantResults result);

        public event WindowClosedDelegate WindowClosed;

        /// <summary>
        /// Reset to None on each Show; only the service buttons change it.
        /// </summary>
        public XQConsts.GameMerchantResults Result;
        public BaseUIWindow Win;

        private bool isWindowVisible = false;

        /// <summary>
        /// False when no window is assigned.
        /// </summary>
        public bool IsOpen 
        {
            get { return Win != null && Win.IsOpen; }
        }

        /// <summary>
        /// If opening fails, WindowClosed is raised at once with Result None, so a caller waiting
        /// for the close is still notified.
        /// </summary>
        public void Show()
        {
            try
            {
                Result = XQConsts.GameMerchantResults.None;
                this.isWindowVisible = true;
                gameObject.SetActive(true);
                Win.Show();
            }
            catch (Exception exc)
            {
                LogHelper.LogDebug("Error opening dialog: " + exc);
                if (WindowClosed != null)
                {
                    WindowClosed(this, Result);
                }
            }
        }

        public void Hide()
        {
            Win.Hide();
        }

        /// <summary>
        /// Fires only after a Show and only when a handler is attached; the flag is cleared only in
        /// that case.
        /// </summary>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            if (this.isWindowVisible && state == UIWindow.VisualState.Hidden && WindowClosed != null)
            {
                WindowClosed(this, Result);
                this.isWindowVisible = false;
            }
        }

        public void ButtonCloseClicked()
        {
            Hide();
        }

        public void ButtonShopClicked()
        {
            Result = XQConsts.GameMerchantResults.Shop;
            Hide();
        }

        public void ButtonIdentifyClick()
        {
            Result = XQConsts.GameMerchantResults.Identify;
            Hide();
        }

        public void ButtonSocketsClicked()
        {
            Result = XQConsts.GameMerchantResults.Sockets;
            Hide();
        }
    }
}
