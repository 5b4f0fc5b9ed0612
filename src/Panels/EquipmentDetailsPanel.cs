/*
 * Shows one equipment card in a detail view whose header, price, requirement text and action
 * buttons depend on the current mode. Callers set the mode with SetCurrentMode before calling
 * SetCurrentItem, because SetCurrentItem reads Mode while laying out the panel and changing the
 * mode later does not redraw it. SetCurrentItem also stores the item and index it was given, and
 * the three button handlers pass exactly those stored values to whoever subscribed to the matching
 * event. The hero in XQContext supplies the level and stats used to colour requirements, decide
 * whether Equip is offered and enable Compare.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine.Language;

namespace Zenvodor.XQuestARPG1.Panels
{
	// script attached to EquipmentDetailsPanel
	public class EquipmentDetailsPanel : BaseUI
	{
		/// <summary>
		/// Each mode picks the header text, which cost SetCurrentItem shows and which button it
		/// enables; GamePickup, HeroManagementEquipped for category None, EquippedNoActions and
		/// SocketsNoActions end with no button visible.
		/// </summary>
		public enum EquipmentDetailsModes
		{
			MarketBuy,
			MarketSell,
			MarketRepair,
			MarketBuyBack,
			HeroManagementInventory,
			HeroManagementEquipped,
			GamePickup,
			CompareEquipped,
			EquippedNoActions,
			SocketsNoActions
		}

		/// <summary>
		/// All three events receive the item and index stored by the last SetCurrentItem call; the
		/// index is whatever the caller supplied and is not checked here.
		/// </summary>
		public delegate void ButtonSingleClickedDelegate(GameCardEquipment item, int itemIdx);
		public delegate void ButtonDoubleLeftClickedDelegate(GameCardEquipment item, int itemIdx);
		public delegate void ButtonDoubleRightClickedDelegate(GameCardEquipment item, int itemIdx);
		public event ButtonSingleClickedDelegate ButtonSingleClicked;
		public event ButtonDoubleLeftClickedDelegate ButtonDoubleLeftClicked;
		public event ButtonDoubleRightClickedDelegate ButtonDoubleRightClicked;

		public EquipmentDetailsModes Mode = EquipmentDetailsModes.MarketBuy;
		[HideInInspector] public GameCardEquipment Item;
		[HideInInspector] public int ItemIdx;
		public GameObject TitleBar, StatsBar, NameBar;
		public Text txtHeaderTitle;
		public Text txtItemName, txtItemCategory, txtGoldCost;
		public Text txtRarity;
		public Image imgRarity, imgItemIcon, imgItemIconHolder;
		public Image imgItemUnidentified;
		public Image imgGoldIcon;

		public GameObject pnlPrimaryAttribute;
		public Text txtPrimaryAttribute;
		public Text txtDurability;
		public Text txtRequirements;
		public Text txtAttributes;

		public GameObject equipRequirementsPanel;
		public Text txtEquipStatsRequirements;

		public EquipmentAffixesPanel affixesPanel;

		public Button btnSingle, btnDoubleLeft, btnDoubleRight;

		/// <summary>
		/// Only stores the mode; call SetCurrentItem afterwards to apply it.
		/// </summary>
		public void SetCurrentMode(EquipmentDetailsModes mode)
		{
			Mode = mode;
		}

		public void SetCurrentItem(GameCardEquipment equip, int itemIdx)
		{
			try
			{
				Item = equip;
				ItemIdx = itemIdx;

				SetActive(TitleBar, (equip != null));
				SetActive(NameBar, (equip != null));
				SetActive(StatsBar, (equip != null));
				// Every button is hidden first so each mode branch below enables just its own;
				// otherwise a button from a previous mode would stay visible.
				SetActive(btnDoubleLeft, false);
				SetActive(btnDoubleRight, false);
				SetActive(btnSingle, false);

				if ((Mode == EquipmentDetailsModes.CompareEquipped) || (Mode == EquipmentDetailsModes.EquippedNoActions))
					SetText(txtHeaderTitle, XRes.GetString("equipsCurrentlyEquipped"));
				else
					SetText(txtHeaderTitle, XRes.GetString("equipsDetails"));

				if (equip != null)
				{
					SetText(txtItemName, equip.Name);
					txtRarity.color = CardsHelper.GetColorByRarity(equip.Rarity);
					txtRarity.text = CardsHelper.GetRarityName(equip.Rarity);
					if (imgItemIcon != null)
					{
						// A rarity letter picks the backing sprite, for example C_Rare loads
						// "Icons/Rarity/rarity-C"; any rarity not listed keeps the "rarity-A"
						// default.
						string imgRarSrc = "rarity-A";
						if (equip.Rarity == XQConsts.EquipRarities.B_Uncommon) imgRarSrc = "rarity-B";
						else if (equip.Rarity == XQConsts.EquipRarities.C_Rare) imgRarSrc = "rarity-C";
						else if (equip.Rarity == XQConsts.EquipRarities.D_Heroic) imgRarSrc = "rarity-D";
						else if (equip.Rarity == XQConsts.EquipRarities.E_Legendary) imgRarSrc = "rarity-E";
						else if (equip.Rarity == XQConsts.EquipRarities.F_Unique) imgRarSrc = "rarity-F";

						imgRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + imgRarSrc);
						imgItemIcon.sprite = LevelPrefabs.GetEquipmentIcon(equip);
						// With no icon for this equipment, the rarity backing and the holder frame
						// are hidden too, so no empty frame is shown.
						if (imgItemIcon.sprite == null)
						{
							SetActive(imgRarity, false);
							SetActive(imgItemIcon, false);
							SetActive(imgItemIconHolder, false);
						}
						else
						{
							SetActive(imgRarity, true);
							SetActive(imgItemIcon, true);
							SetActive(imgItemIconHolder, true);
						}
					}
					if (imgItemUnidentified != null)
					{
						SetActive(imgItemUnidentified, equip.IsUnidentified);
					}
					if (Mode == EquipmentDetailsModes.GamePickup)
					{
						SetActive(imgGoldIcon, false);
						SetActive(txtGoldCost, false);
					}
					else
					{
						SetActive(imgGoldIcon, true);
						SetActive(txtGoldCost, true);
					}
					// The figure uses the "#,##0" format, so 12345 shows as "12,345": repair cost
					// when repairing, sell price when selling or buying back, otherwise the gold
					// cost, or "???" for an unidentified item.
					if (Mode == EquipmentDetailsModes.MarketRepair)
					{
						SetText(txtGoldCost, equip.RepairCost.ToString("#,##0"));
					}
					else if ((Mode == EquipmentDetailsModes.MarketSell) || (Mode == EquipmentDetailsModes.MarketBuyBack))
					{
						SetText(txtGoldCost, equip.SellCost.ToString("#,##0"));
					}
					else
					{
                        if (equip.IsUnidentified)
                            SetText(txtGoldCost, "???");
						else
							SetText(txtGoldCost, equip.GoldCost.ToString("#,##0"));
					}
					SetText(txtItemCategory, CardsHelper.GetEquipmentCategoryName(equip));

					string primaryAttibute = CardsHelper.GetEquipPrimaryAttributeDesc(equip);
					SetTextAndActive(txtPrimaryAttribute, primaryAttibute);
					SetActive(pnlPrimaryAttribute, (!string.IsNullOrEmpty(primaryAttibute)));

					// The level requirement is added only when MinHeroLevel is above 1, and the
					// third argument tells GetStatsText whether the hero already meets it; for
					// MinHeroLevel 5 and hero level 3 it is passed false. Stat requirements follow
					// after ", ", and a non-empty result is wrapped in the label and colour tag.
					string reqStats = string.Empty;
					if (equip.MinHeroLevel > 1)
					{
						reqStats = CardsHelper.GetStatsText(XRes.GetString("heroStatLevel"), 
							string.Empty + equip.MinHeroLevel, 
							(XQContext.Hero.CharLevel >= equip.MinHeroLevel));
					}
					string reqStatsStr = CardsHelper.GetStatsString(XQContext.Hero, equip.RequiredStats);
					if (string.IsNullOrEmpty(reqStatsStr) == false)
					{
						if (string.IsNullOrEmpty(reqStats) == false)
							reqStats += ", ";
						reqStats += reqStatsStr;
					}
					if (string.IsNullOrEmpty(reqStats) == false)
						reqStats = "<color=#8b846b>" + XRes.GetString("equipRequirements") + " " + reqStats + "</color>";
					SetTextAndActive(txtRequirements, reqStats);

					affixesPanel.SetCurrentItem(equip);

					string affixesDesc = CardsHelper.GetEquipAffixesDesc(equip);
					string affixesText = "<color=#fcb31a>" + affixesDesc + "</color>";
					SetTextAndActive(txtAttributes, affixesText);

					// The requirements panel starts hidden; only the inventory branch shows it
					// again.
					SetActive(equipRequirementsPanel, false);
					if (Mode == EquipmentDetailsModes.MarketBuy)
					{
						SetActive(btnSingle, true);
						UIHelper.SetButtonText(btnSingle, XRes.GetString("itemPurchase"));
					}
					else if (Mode == EquipmentDetailsModes.MarketRepair)
					{
						SetActive(btnSingle, true);
						UIHelper.SetButtonText(btnSingle, XRes.GetString("itemRepair"));
					}
					else if (Mode == EquipmentDetailsModes.MarketSell)
					{
						SetActive(btnSingle, true);
						UIHelper.SetButtonText(btnSingle, XRes.GetString("itemSell"));
					}
					else if (Mode == EquipmentDetailsModes.MarketBuyBack)
					{
						SetActive(btnSingle, true);
						UIHelper.SetButtonText(btnSingle, XRes.GetString("equipsBuyBack"));
					}
					else if (Mode == EquipmentDetailsModes.HeroManagementEquipped)
					{
						// Unequip is offered for every category except None.
						if (equip.EquipmentCategory != XQConsts.EquipCategories.None)
						{
							SetActive(btnSingle, true);
							UIHelper.SetButtonText(btnSingle, XRes.GetString("itemUnequip"));
						}
					}
					else if (Mode == EquipmentDetailsModes.HeroManagementInventory)
					{
						// For an unidentified item a message replaces the Equip button; for an
						// item the hero cannot equip, the requirement text built above, colour tag
						// included, explains why.
						if (equip.IsUnidentified)
						{
							txtEquipStatsRequirements.text = XRes.GetString("equipsUnidentified");
							SetActive(txtEquipStatsRequirements, true);
							SetActive(equipRequirementsPanel, true);
						}
						else if (CardsHelper.IsEquipmentEquippable(equip, XQContext.Hero))
						{
							SetActive(btnDoubleRight, true);
							UIHelper.SetButtonText(btnDoubleRight, XRes.GetString("itemEquip"));
						}
						else
						{
							txtEquipStatsRequirements.text = reqStats;
							SetActive(txtEquipStatsRequirements, true);
							SetActive(equipRequirementsPanel, true);
						}
						// Compare is enabled only when the hero already has something in the slot
						// this item would go into.
						var gameEquipSlot = LevelHelper.GetEquipmentSlot(equip);
						GameCardEquipment gameEqip = XQContext.Hero.EquipmentSlots.Get(gameEquipSlot);
						bool isLeftEnabled = (gameEqip != null);
						SetActive(btnDoubleLeft, isLeftEnabled);
						UIHelper.SetButtonText(btnDoubleLeft, XRes.GetString("itemCompare"));
					}
					else if (Mode == EquipmentDetailsModes.CompareEquipped)
					{
						SetActive(btnSingle, true);
						UIHelper.SetButtonText(btnSingle, XRes.GetString("stdClose"));
					}
				}
			}
			catch (Exception e)
			{
				// Errors are logged and not rethrown, so the panel may stay partly updated.
				LogHelper.LogException(e);
			}
		}

		/// <summary>
		/// Does nothing when no listener is subscribed.
		/// </summary>
		public void BtnDoubleLeftClicked()
		{
			if (ButtonDoubleLeftClicked != null)
				ButtonDoubleLeftClicked(Item, ItemIdx);
		}

		public void BtnDoubleRightClicked()
		{
			if (ButtonDoubleRightClicked != null)
				ButtonDoubleRightClicked(Item, ItemIdx);
		}

		public void BtnSingleClicked()
		{
			if (ButtonSingleClicked != null)
				ButtonSingleClicked(Item, ItemIdx);
		}
	}
}
