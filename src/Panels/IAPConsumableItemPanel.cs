/*
 * Shows one in-app purchase product as a card, with title, price, an image loaded from Resources
 * by product id, and optional gold and arcane reward amounts. A null product hides the card.
 * SetCurrentItem stores the product and its index. OnPurchaseButtonClick sends both back to
 * OnPurchaseButtonClicked subscribers, so they can tell which card was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class IAPConsumableItemPanel : BaseUI
    {
        public event OnPurchaseButtonClickedDelegate OnPurchaseButtonClicked;
        public delegate void OnPurchaseButtonClickedDelegate(Product item, int itemIdx);

        public Text txtTitle;
        public Text txtPrice;
        public Image imgProduct;
        public Text txtGoldAmount;
        public Text txtArcanesAmount;
        public Image imgGoldIcon;
        public Image imgArcaneIcon;

        /// <summary>
        /// Set at runtime by SetCurrentItem and read when the purchase button is clicked, so they
        /// are hidden from the Inspector.
        /// </summary>
        [HideInInspector]
        public Product Item;
        [HideInInspector]
        public int ItemIdx;

        private void Awake()
        {

        }

        public void SetCurrentItem(Product item, int itemIdx)
        {
            try
            {
                this.Item = item;
                this.ItemIdx = itemIdx;

                // Display the item
                if (item != null)
                {
                    gameObject.SetActive(true);

                    // Text fields are null-checked because a card layout may lack a title or price
                    // label.
                    if (txtTitle != null)
                    {
                        txtTitle.text = IAPHelper.GetProductTitle(item);
                    }

                    if (txtPrice != null)
                    {
                        txtPrice.text = IAPHelper.GetProductPrice(item);
                    }

                    // Product image
                    var pid = item.definition.id;
                    // Loads a sprite at "Icons/IAP/<product id>" under Resources; if none exists,
                    // the card keeps its previous image.
                    var imgPath = "Icons/IAP/" + pid;
                    var image = Resources.Load<Sprite>(imgPath);
                    if (image != null)
                    {
                        imgProduct.sprite = image;
                    }

                    // Gold
                    int goldAmount = IAPHelper.GetGoldByProduct(pid);
                    // A zero or negative amount hides the gold icon and label. "#,##0" adds group
                    // separators, so 12500 shows as "+12,500" in cultures that use commas.
                    if (goldAmount > 0)
                    {
                        txtGoldAmount.text = "+" + goldAmount.ToString("#,##0");
                        SetActive(imgGoldIcon, true);
                        SetActive(txtGoldAmount, true);
                    }
                    else
                    {
                        SetActive(imgGoldIcon, false);
                        SetActive(txtGoldAmount, false);
                    }

                    // Arcanes
                    int arcanesAmount = IAPHelper.GetArcanesByProduct(pid);
                    // Arcanes follow the same rule as gold: shown with a plus sign only when
                    // positive.
                    if (arcanesAmount > 0)
                    {
                        txtArcanesAmount.text = "+" + arcanesAmount.ToString("#,##0");
                        SetActive(imgArcaneIcon, true);
                        SetActive(txtArcanesAmount, true);
                    }
                    else
                    {
                        SetActive(imgArcaneIcon, false);
                        SetActive(txtArcanesAmount, false);
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
                // Runs for both shown and hidden cards, after the content is set.
                UIHelper.InitComponentSfx(gameObject);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        public void OnPurchaseButtonClick()
        {
            // With no subscriber, a click does nothing.
            if (OnPurchaseButtonClicked != null)
            {
                OnPurchaseButtonClicked(Item, ItemIdx);
            }
        }
    }
}
