/*
 * Fills one entry of the equipment grid with the item's name, price, primary attribute, rarity
 * backing and icon, and shows or hides its selection and grayed overlays. EquipmentListPanel
 * creates each entry, calls SetCurrentItem with the entry's position and list type, and subscribes
 * to OnItemButtonClicked; it changes selection through IsSelected. The IsSelected and IsGrayed
 * setters redraw their overlay only when the value actually changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Panels
{
	// script attached to equipment list item panel
	public class EquipmentListItemPanel : BaseUI
	{
		public delegate void OnItemButtonClickedDelegate(GameCardEquipment item, int itemIdx);
		public event OnItemButtonClickedDelegate OnItemButtonClicked;
		public Image imgRarity;
		public Image imgItemIcon;
		public Image imgItemIconHolder;
		public Image imgSelected;
		public Text txtItemName;
		public Text txtGoldCost;
		public Image imgGoldIcon;
		public Image imgGrayed;
		public Image imgUnidentified;
		public Text txtPrimaryAttributes;

		[HideInInspector] public GameCardEquipment Item;
		[HideInInspector] public int ItemIdx;
		[HideInInspector] public EquipmentListPanel.ItemsListTypes ListType;
		/// <summary>
		/// Backing fields for the two overlay flags; both start false, matching the overlays hidden
		/// in InitGUI.
		/// </summary>
		private bool _isSelected;
		private bool _isGrayed;
		[HideInInspector]
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					UpdateSelected();
				}
			}
		}

		[HideInInspector]
		public bool IsGrayed
		{
			get
			{
				return _isGrayed;
			}
			set
			{
				if (_isGrayed != value)
				{
					_isGrayed = value;
					UpdateGrayed();
				}
			}
		}

		/// <summary>
		/// Runs when the instance is created, so a fresh entry starts with both overlays hidden.
		/// </summary>
		private void Awake()
		{
			InitGUI();
		}


		private void InitGUI()
		{
			try
			{
				SetActive(imgSelected, false);
				SetActive(imgGrayed, false);
				UIHelper.InitComponentSfx(this.gameObject);
			}
			catch (Exception e)
			{
				LogHelper.LogException(e);
			}
		}

		private void UpdateSelected()
		{
			SetActive(this.imgSelected, _isSelected);
		}

		private void UpdateGrayed()
		{
			SetActive(this.imgGrayed, _isGrayed);
		}

		public void SetCurrentItem(GameCardEquipment equip, int itemIdx, EquipmentListPanel.ItemsListTypes listType)
		{
			try
			{
				this.Item = equip;
				this.ItemIdx = itemIdx;
				this.ListType = listType;

				// The item is read at once, so a null item falls into the catch below and leaves
				// the entry unfilled.
				SetText(txtItemName, equip.Name);

				// The price is shown by default; sell and buy-back lists always show the sell
				// price, while other lists hide the price entirely for an unidentified item.
				SetActive(txtGoldCost, true);
				SetActive(imgGoldIcon, true);

				if ((ListType == EquipmentListPanel.ItemsListTypes.MarketSell) || (ListType == EquipmentListPanel.ItemsListTypes.MarketBuyBack))
					SetText(txtGoldCost, equip.SellCost.ToString("#,##0"));
				else
				{
					if (equip.IsUnidentified)
					{
						SetActive(txtGoldCost, false);
						SetActive(imgGoldIcon, false);
					}
					else
						SetText(txtGoldCost, equip.GoldCost.ToString("#,##0"));
				}
				string primaryAttibute = CardsHelper.GetEquipPrimaryAttributeDesc(equip);
				SetText(txtPrimaryAttributes, primaryAttibute);
				// Same rarity-to-sprite rule as the details panel: any rarity not listed falls
				// back to "rarity-A".
				string imgRarSrc = "rarity-A";
				if (equip.Rarity == XQConsts.EquipRarities.B_Uncommon) imgRarSrc = "rarity-B";
				else if (equip.Rarity == XQConsts.EquipRarities.C_Rare) imgRarSrc = "rarity-C";
				else if (equip.Rarity == XQConsts.EquipRarities.D_Heroic) imgRarSrc = "rarity-D";
				else if (equip.Rarity == XQConsts.EquipRarities.E_Legendary) imgRarSrc = "rarity-E";
				else if (equip.Rarity == XQConsts.EquipRarities.F_Unique) imgRarSrc = "rarity-F";

				imgRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + imgRarSrc);
				imgItemIcon.sprite = LevelPrefabs.GetEquipmentIcon(equip);
				SetActive(imgUnidentified, equip.IsUnidentified);
				// Reapplies both overlays from the stored flags, since the setters redraw only
				// when a flag changes.
				UpdateSelected();
				UpdateGrayed();
				UIHelper.InitComponentSfx(this.gameObject);
			}
			catch (Exception e)
			{
				LogHelper.LogException(e);
			}
		}

		/// <summary>
		/// Passes the stored item and index to the subscriber, if any.
		/// </summary>
		public void OnButtonClick()
		{
			if (OnItemButtonClicked != null)
				OnItemButtonClicked(Item, ItemIdx);
		}
	}
}
