/*
 * Shows the details of one consumable item card and offers mode-dependent actions: Use and Drop in
 * game, Purchase in the market, or Sell. The caller sets Mode with SetCurrentMode and then calls
 * SetCurrentItem, which reads Mode once to choose the gold display, the action buttons and any
 * warning text. Changing Mode afterwards does not refresh the panel until SetCurrentItem runs
 * again. The item and index stored by SetCurrentItem are what the three button handlers later pass
 * to their events, so subscribers always receive the last item shown.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels	{
	public class ItemDetailsPanel : BaseUI
	{
		public enum ItemDetailsModes
		{
			GameConsumables,
			MarketPurchase,
			MarketSell
		};


		/// <summary>
		/// Every event carries the displayed item and the index the caller supplied with it, which
		/// is returned unchanged.
		/// </summary>
		public delegate void ButtonSingleClickedDelegate(Domain.Cards.GameCardItem item, int itemIdx);
		public delegate void ButtonDoubleLeftClickedDelegate(Domain.Cards.GameCardItem item, int itemIdx);
		public delegate void ButtonDoubleRightClickedDelegate(Domain.Cards.GameCardItem item, int itemIdx);



		public ItemDetailsModes Mode= ItemDetailsModes.GameConsumables;
		[HideInInspector]
		public Domain.Cards.GameCardItem Item= null;
		[HideInInspector]
		public int ItemIdx= -1;

		public Text txtHeaderTitle;
		public Text txtItemName;
		public Text txtItemDesc;
		public Text txtItemCategory;
		public Text txtGoldCost;
		public Image imgItemIcon;
		public Image imgItemIconHolder;
		public Image imgGoldIcon;
		public Transform pnlItemRequirements;
		public Text txtItemRequirements;
		public Text txtItemDisabled;

		public Button btnSingle;
		public Button btnDoubleLeft;
		public Button btnDoubleRight;



		const float SHOW_TIME_SEC = 2.5f;


		public event ButtonSingleClickedDelegate ButtonSingleClicked;
		public event ButtonDoubleLeftClickedDelegate ButtonDoubleLeftClicked;
		public event ButtonDoubleRightClickedDelegate ButtonDoubleRightClicked;

		
		
		public void SetCurrentMode(ItemDetailsModes mode)
		{   
			Mode= mode;
		}
		
		/// <summary>
		/// A null item hides the whole panel but is still stored, so a later button event would
		/// report null and the given index.
		/// </summary>
		public void SetCurrentItem(Domain.Cards.GameCardItem item, int itemIdx)
		{
			try
			{
				Item= item;
				ItemIdx= itemIdx;
				
				if (item != null)
				{   
					gameObject.SetActive(true);

					SetText( txtItemName, item.Name );

					if (imgItemIcon != null)
					{
						// With no icon sprite found, the icon and its holder are hidden rather
						// than left showing a stale sprite.
						var itemSprite= LevelPrefabs.GetItemIcon(item);
						if (itemSprite == null)
						{
							SetActive(imgItemIcon, false);
							SetActive(imgItemIconHolder, false);
						}
						else
						{
							SetActive(imgItemIcon, true);
							SetActive(imgItemIconHolder, true);
							imgItemIcon.sprite= itemSprite;
						}
					}

					// The requirement and disabled notes are hidden first so that only the branch
					// below that needs one turns it back on.
					SetActive(pnlItemRequirements, false);
					SetActive(txtItemDisabled, false);

					SetText( txtHeaderTitle, XRes.GetString("itemDetailsTitle") );
					// The category label is the consumable text in every mode.
					SetText( txtItemCategory, XRes.GetString("itemCategoryConsumable") );
					
					SetText( txtItemDesc, item.Description );

					if (Mode== ItemDetailsModes.GameConsumables)
					{                           
						SetActive(imgGoldIcon, false);
						SetActive(txtGoldCost, false);

						// For return-to-base items the checks run in order and the first match
						// sets the message, so a side quest takes precedence over nearby enemies,
						// which take precedence over a teleport block. Other items are always
						// usable.
						bool canUseItemInCombat= true;
						if (Item.ReturnToBase)
						{
							if (XQContext.IsPlayingSideQuest())
							{
								canUseItemInCombat= false;
								SetText(txtItemDisabled, XRes.GetString("itemTeleportDisabled"));
							}
							else if (Game.Scenes.GameScene.Instance.AreEnemiesActiveInRange())
							{
								canUseItemInCombat= false;
								SetText(txtItemDisabled, XRes.GetString("itemTeleportCombat"));
							}
							else if (XQContext.IsTeleportDisabled())
							{
								canUseItemInCombat= false;
								SetText(txtItemDisabled, XRes.GetString("itemTeleportCannot"));
							}
						}
						
						// Drop stays available even when Use is blocked.
						SetActive(btnDoubleLeft, canUseItemInCombat);
						SetActive(btnDoubleRight, true);
						SetActive(btnSingle, false);

						SetActive(txtItemDisabled, !canUseItemInCombat);

						UIHelper.SetButtonText(btnDoubleLeft, XRes.GetString("itemUse"));
						UIHelper.SetButtonText(btnDoubleRight, XRes.GetString("itemDrop"));
					}
					else if (Mode== ItemDetailsModes.MarketPurchase)
					{
						SetActive(imgGoldIcon, true);
						SetActive(txtGoldCost, true);
						// The "#,##0" format adds group separators and no decimals, so 12345 is
						// shown as "12,345".
						SetText( txtGoldCost, item.GoldCost.ToString("#,##0") );

						// A full inventory shows the warning and hides the Purchase button, so no
						// purchase event can be raised from this panel.
						bool hasInvSpace = XQContext.Hero.HasInventorySpace();
						if (!hasInvSpace)
						{
							SetActive(pnlItemRequirements, true);
							SetTextAndActive(txtItemRequirements, XRes.GetString("itemInventoryFull"));
						}
						else
						{
							hasInvSpace= true;
						}
						
						SetActive(btnDoubleLeft, false);
						SetActive(btnDoubleRight, false);
						SetActive(btnSingle, hasInvSpace);

						UIHelper.SetButtonText(btnSingle, XRes.GetString("itemPurchase"));
					}
					else if (Mode== ItemDetailsModes.MarketSell)
					{
						SetActive(imgGoldIcon, true);
						SetActive(txtGoldCost, true);
						// Selling shows SellCost rather than GoldCost.
						SetText( txtGoldCost, item.SellCost.ToString("#,##0") );

						SetActive(btnDoubleLeft, false);
						SetActive(btnDoubleRight, false);
						SetActive(btnSingle, true);
						
						UIHelper.SetButtonText(btnSingle, XRes.GetString("itemSell"));
					}
					else
					{
						SetActive(btnDoubleLeft, false);
						SetActive(btnDoubleRight, false);
						SetActive(btnSingle, false);
					}
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
			}
		}

		public void BtnDoubleLeftClicked()
		{
			// Nothing happens when no handler is subscribed.
			if (ButtonDoubleLeftClicked != null)
			{
				ButtonDoubleLeftClicked(Item, ItemIdx);
			}
		}
		
		public void BtnDoubleRightClicked()
		{
			if (ButtonDoubleRightClicked != null)
			{
				ButtonDoubleRightClicked(Item, ItemIdx);
			}
		}
		
		public void BtnSingleClicked()
		{
			if (ButtonSingleClicked != null)
			{
				ButtonSingleClicked(Item, ItemIdx);
			}
		}
	}
}
