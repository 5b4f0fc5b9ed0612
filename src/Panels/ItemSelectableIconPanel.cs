/*
 * Draws one grid cell for a card, with a variant for each card kind: spells show their level,
 * equipment shows a rarity badge and a broken marker, and plain items show their stack count.
 * Three flags, selected, grayed and filler, each toggle an overlay. Each setter redraws only when
 * its value changes. SetCurrentItem resets the overlays and then reapplies all three flags, so the
 * visuals match the stored state. Clicking the cell raises OnItemButtonClicked with the stored
 * card and index.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels	{
	public class ItemSelectableIconPanel : BaseUI
	{
		public delegate void OnItemButtonClickedDelegate(GameCard item, int itemIdx);

		
		public Image imgItemCategory;
		public Image imgItemCategoryOn;
		public Image imgItemIcon;

		public Image imgHolderSelected;
		public Image imgHolderForeground;
		public Image imgGrayed;
		public Image imgHolderEmpty;

		public Image imgRarity;
		public Image imgBroken;
		public Transform panelInfo;
		public Text txtInfo;

		[HideInInspector]
		public GameCard Item= null;
		[HideInInspector]
		public int ItemIdx= -1;

		/// <summary>
		/// Backing flags for the properties below, whose setters skip the redraw when the value is
		/// unchanged.
		/// </summary>
		bool _isSelected= false;
		bool _isGrayed= false;
		bool _isFiller= false;


		public event OnItemButtonClickedDelegate OnItemButtonClicked;
		
		
		[HideInInspector]
		public bool IsSelected
		{
			get { return _isSelected; }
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
			get { return _isGrayed; }
			set 
			{
				if (_isGrayed != value)
				{
					_isGrayed = value;

					UpdateGrayed();
				}
			}
		}
		[HideInInspector]
		public bool IsFiller
		{
			get { return _isFiller; }
			set 
			{
				if (_isFiller != value)
				{
					_isFiller = value;

					UpdateFiller();
				}
			}
		}



		/// <summary>
		/// Hides the optional overlays before any card is assigned.
		/// </summary>
		void Awake()
		{
			InitGUI();
		}

		private void InitGUI()
		{
			try
			{
				SetActive(imgHolderSelected, false);
				SetActive(imgGrayed, false);
				SetActive(imgHolderEmpty, false);
				SetActive(imgRarity, false);
				
				UIHelper.InitComponentSfx(gameObject);
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
			}
		}

		private void UpdateSelected()
		{
			SetActive(imgHolderSelected, _isSelected);
		}
		/// <summary>
		/// For spells the level panel is hidden while grayed and shown otherwise. For other cards
		/// the panel keeps the state that SetCurrentItem gave it.
		/// </summary>
		private void UpdateGrayed()
		{
			SetActive(imgGrayed, _isGrayed);

			if (Item != null && Item is GameCardSpell)
			{
				SetActive(panelInfo, !_isGrayed);
			}
		}
		private void UpdateFiller()
		{
			SetActive(imgHolderEmpty, _isFiller);
		}

		public void SetCurrentItem(Domain.Cards.GameCard item, int itemIdx)
		{
			try
			{
				Item= item;
				ItemIdx= itemIdx;

				// These are hidden first so that only the branch for the card's kind turns its own
				// markers back on.
				SetActive(panelInfo, false);
				SetActive(imgBroken, false);
				SetActive(imgRarity, false);

				if (item != null)
				{
					// The branches are tested in order and only the first matching kind is drawn;
					// a card of any other kind gets only the shared icon step.
					if (item is GameCardSpell)
					{
						var spell= (GameCardSpell)item;
						txtInfo.text = spell.SpellLevel.ToString();
						SetActive(panelInfo, true);
						SetActive(imgItemCategory, false);
						SetActive(imgItemCategoryOn, false);
						imgItemIcon.sprite = LevelPrefabs.GetSpellIcon(spell);
					}
					else if (item is GameCardEquipment)
					{
						var equip= (GameCardEquipment)item;
						// A durability of exactly zero marks the equipment as broken.
						SetActive(imgBroken, equip.Durability == 0);
						SetActive(imgRarity, true);

						// Any rarity not listed below keeps the "rarity-A" badge; for example,
						// C_Rare loads "Icons/Rarity/rarity-C".
						string spriteId= "rarity-A";
						if (equip.Rarity == XQConsts.EquipRarities.B_Uncommon)
						{
							spriteId= "rarity-B";
						}
						else if (equip.Rarity == XQConsts.EquipRarities.C_Rare)
						{
							spriteId= "rarity-C";
						}
						else if (equip.Rarity == XQConsts.EquipRarities.D_Heroic)
						{
							spriteId= "rarity-D";
						}
						else if (equip.Rarity == XQConsts.EquipRarities.E_Legendary)
						{
							spriteId= "rarity-E";
						}
						else if (equip.Rarity == XQConsts.EquipRarities.F_Unique)
						{
							spriteId= "rarity-F";
						}

						imgRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + spriteId);
						imgItemIcon.sprite = LevelPrefabs.GetEquipmentIcon(equip);
					}
					else if (item is GameCardItem)
					{
						var itemi= (GameCardItem)item;
						// Shows the stack count that ItemListPanel's grouping stored on the card.
						txtInfo.text = itemi.ItemsCountUI.ToString();
						SetActive(panelInfo, true);
						SetActive(imgItemCategory, false);
						SetActive(imgItemCategoryOn, false);
						imgItemIcon.sprite = LevelPrefabs.GetItemIcon(itemi);
					}
					
					imgItemIcon.gameObject.SetActive(true);
				}
				else
				{
					imgItemIcon.sprite = null;
					imgItemIcon.gameObject.SetActive(false);
				}

				// Reapplies the current flags so that a reused cell shows its existing selected,
				// grayed and filler state for the new card.
				UpdateSelected();
				UpdateGrayed();
				UpdateFiller();
				
				UIHelper.InitComponentSfx(gameObject);
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
			}
		}
		
		public void OnButtonClick()
		{
			if (OnItemButtonClicked != null)
			{
				OnItemButtonClicked(Item, ItemIdx);
			}
		}
	}
}
