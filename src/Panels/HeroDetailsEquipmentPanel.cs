/*
 * Manages a hero's equipment screen: a row of equipped-slot icons, an inventory list filtered to
 * the currently chosen slot, a details panel, and a compare dialog. Clicking a slot sets
 * currentSlot and reloads the list, selecting a list entry shows it in inventory mode, and the
 * details panel's double-right button equips or unequips depending on which of those modes it is
 * in. SetCurrentHero rebuilds everything from the hero and tries to restore the previous slot or
 * list selection. After each equip or unequip the whole view is rebuilt and HeroEquipmentUpdated
 * is raised so outside code can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Base;


namespace Zenvodor.XQuestARPG1.Panels
{
    /// <summary>
    /// Panel index i in equippedItemsPanels stands for uiSlots[i], so the panels must be laid out
    /// in the same order as that array.
    /// </summary>
    public class HeroDetailsEquipmentPanel : BaseUI
    {

        public delegate void HeroEquipmentUpdatedDelegate();
        /// <summary>
        /// Raised after every successful equip or unequip, once the view has already been rebuilt.
        /// </summary>
        public event HeroEquipmentUpdatedDelegate HeroEquipmentUpdated;


        public EquipmentDetailsPanel detailsPanel = null;
        public EquipmentListPanel listPanel = null;

        public EquipmentCompareWindow compareDlg = null;

        private Hero currentHero = null;

        /// <summary>
        /// Fixes the order of the slot icons; GetEquippedSlotIndex and HasEquipments translate
        /// between these positions and slots.
        /// </summary>
        private XQConsts.EquipSlots[] uiSlots = { XQConsts.EquipSlots.WeaponPrimary, XQConsts.EquipSlots.Body, XQConsts.EquipSlots.Gloves, XQConsts.EquipSlots.WeaponSecondary, XQConsts.EquipSlots.Head, XQConsts.EquipSlots.Lower, XQConsts.EquipSlots.Boots, XQConsts.EquipSlots.Belt, XQConsts.EquipSlots.Accessories };

        /// <summary>
        /// The slot whose equippable items the inventory list shows; LoadListItems reads it.
        /// </summary>
        private XQConsts.EquipSlots currentSlot;
        public List<ItemSelectableIconPanel> equippedItemsPanels;
        private List<GameCardEquipment> items;


        private void Awake()
        {
            InitGUI();
        }

        /// <summary>
        /// True only while a compare dialog is assigned and open.
        /// </summary>
        public bool IsDialogOpen()
        {
            return compareDlg != null && compareDlg.IsOpen;
        }


        /// <summary>
        /// Subscribes to the child panels once, in Awake, and starts the details panel empty in
        /// inventory mode.
        /// </summary>
        private void InitGUI()
        {
            //Hero items
            for (int i = 0; i < equippedItemsPanels.Count; i++)
            {
                equippedItemsPanels[i].OnItemButtonClicked += EquippedItem_OnItemButtonClicked;
            }

            //Inventory
            listPanel.SetMode(EquipmentListPanel.ItemsListTypes.Inventory);
            listPanel.OnItemSelected += ListPanel_OnItemSelected;

            //Details, inventory
            detailsPanel.ButtonSingleClicked += DetailsPanel_ButtonDoubleRightClicked;
            detailsPanel.ButtonDoubleLeftClicked += DetailsPanel_ButtonDoubleLeftClicked;
            detailsPanel.ButtonDoubleRightClicked += DetailsPanel_ButtonDoubleRightClicked;
            detailsPanel.SetCurrentMode(EquipmentDetailsPanel.EquipmentDetailsModes.HeroManagementInventory);
            detailsPanel.SetCurrentItem(null, 0);
        }

        /// <summary>
        /// Rebuilds from the same hero while keeping the current selection.
        /// </summary>
        public void RefreshData()
        {
            SetCurrentHero(currentHero, true);
        }

        /// <summary>
        /// With keepListSelection, a selected slot is restored or, failing that, the list index.
        /// Without it, the list falls back to the first slot, slot index 0 is selected when no slot
        /// was, and the list index is dropped.
        /// </summary>
        public void SetCurrentHero(Hero hero, bool keepListSelection)
        {
            try
            {
                currentHero = hero;

                int selectedSlotIdx = -1;
                int selectedListIdx = -1;
                for (int i = 0; i < equippedItemsPanels.Count; i++ )
                {
                    if (equippedItemsPanels[i].IsSelected)
                    {
                        selectedSlotIdx = i;
                        break;
                    }
                }
                if (keepListSelection)
                {
                    if (selectedSlotIdx < 0)
                    {
                        selectedListIdx = listPanel.GetSelectedIndex();
                    }
                }
                else
                {
                    currentSlot = XQConsts.EquipSlots.WeaponPrimary;
                    if (selectedSlotIdx < 0)
                    {
                        selectedSlotIdx = 0;
                    }
                }


                //Inventory
                LoadListItems();


                //Equipped
                for (int i = 0; i < equippedItemsPanels.Count; i++)
                {
                    // Every slot is cleared and unhighlighted first, so slots whose item was
                    // removed do not keep showing it.
                    equippedItemsPanels[i].SetCurrentItem(null, i);
                    equippedItemsPanels[i].IsSelected = false;

                    // The lit category icon marks slots for which at least one equippable item
                    // exists.
                    if (HasEquipments(i))
                    {
                        equippedItemsPanels[i].imgItemCategory.gameObject.SetActive(false);
                        equippedItemsPanels[i].imgItemCategoryOn.gameObject.SetActive(true);
                    }
                    else
                    {
                        equippedItemsPanels[i].imgItemCategory.gameObject.SetActive(true);
                        equippedItemsPanels[i].imgItemCategoryOn.gameObject.SetActive(false);
                    }
                }

                List<GameCardEquipment> equippedItems = hero.EquipmentSlots.GetAsList();
                for (int i = 0; i < equippedItems.Count; i++)
                {
                    GameCardEquipment e = equippedItems[i];
                    // Each equipped item is placed by its category's slot; a category whose slot
                    // is not in uiSlots lands in position 0.
                    int eSlotIdx = GetEquippedSlotIndex(e.EquipmentCategory);
                    equippedItemsPanels[eSlotIdx].SetCurrentItem(e, eSlotIdx);

                    // A two-handed weapon also fills the shield's slot, and a body item that
                    // includes the lower part also fills the lower slot; both copies report the
                    // main item's slot index.
                    if (e.EquipmentCategory == XQConsts.EquipCategories.Weapon && e.IsTwoHanded)
                    {
                        //Inject shield.
                        int sb = GetEquippedSlotIndex(XQConsts.EquipCategories.Shield);
                        equippedItemsPanels[sb].SetCurrentItem(e, eSlotIdx);
                    }
                    if (e.EquipmentCategory == XQConsts.EquipCategories.Body && e.IsIncludingLower)
                    {
                        //Inject lower.
                        int sl = GetEquippedSlotIndex(XQConsts.EquipCategories.Lower);
                        equippedItemsPanels[sl].SetCurrentItem(e, eSlotIdx);
                    }
                }


                // Falls back to the first list entry unless the restored slot holds an item or the
                // restored list index could be selected again.
                bool selectFirstListItem = true;
                if (selectedSlotIdx >= 0)
                {
                    equippedItemsPanels[selectedSlotIdx].IsSelected = true;
                    // Reloads the list for the restored slot and shows its item, or selects the
                    // first list entry when the slot is empty.
                    EquippedItem_OnItemButtonClicked(equippedItemsPanels[selectedSlotIdx].Item, selectedSlotIdx);

                    if (equippedItemsPanels[selectedSlotIdx].Item != null)
                    {
                        selectFirstListItem = false;
                    }
                }
                if (selectedListIdx >= 0)
                {
                    // A false result, for example when the list became shorter, falls back to the
                    // first entry.
                    selectFirstListItem = !listPanel.SelectItemAtIndex(selectedListIdx);
                }
                if (selectFirstListItem)
                {
                    listPanel.SelectFirstItem();
                }

            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        /// <summary>
        /// Reports whether any equippable item exists for the slot at this UI position; any
        /// failure, such as a position past the end of uiSlots, is logged at debug level and counts
        /// as false.
        /// </summary>
        private bool HasEquipments(int uiSlotIdx)
        {
            try
            {
                XQConsts.EquipSlots eslot = uiSlots[uiSlotIdx];
                XQConsts.EquipCategories ecat = LevelHelper.GetEquipmentCategory(eslot);
                List<GameCardEquipment> items = CardsHelper.GetEquippableEquipments(ecat);
                return items.Count > 0;
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error: " + e);
            }
            return false;
        }


        private void LoadListItems()
        {
            XQConsts.EquipCategories cat = LevelHelper.GetEquipmentCategory(currentSlot);
            items = CardsHelper.GetEquippableEquipments(cat);

            listPanel.SetItems(items);
        }


        /// <summary>
        /// Returns the UI position of the slot for a category, or 0 when that slot is not among
        /// uiSlots.
        /// </summary>
        private int GetEquippedSlotIndex(XQConsts.EquipCategories category)
        {
            XQConsts.EquipSlots slot = LevelHelper.GetEquipmentSlot(category);
            for (int i = 0; i < uiSlots.Length; i++)
            {
                if (uiSlots[i] == slot)
                {
                    return i;
                }
            }
            return 0;
        }


        /// <summary>
        /// Choosing from the inventory switches the details panel to inventory mode and removes
        /// every slot highlight, so only the list selection is marked.
        /// </summary>
        private void ListPanel_OnItemSelected(GameCardEquipment item, int itemIdx)
        {
            try
            {
                detailsPanel.SetCurrentMode(EquipmentDetailsPanel.EquipmentDetailsModes.HeroManagementInventory);
                detailsPanel.SetCurrentItem(item, itemIdx);

                foreach (ItemSelectableIconPanel p in equippedItemsPanels)
                {
                    p.IsSelected = false;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        /// <summary>
        /// An empty slot shows the first compatible inventory item, while a filled slot shows its
        /// item in equipped mode. The highlight is set last, after anything the list selection may
        /// have changed.
        /// </summary>
        private void EquippedItem_OnItemButtonClicked(GameCard equip, int itemIdx)
        {
            try
            {
                currentSlot = uiSlots[itemIdx];
                LoadListItems();
                if (equip == null)
                {
                    listPanel.SelectFirstItem();
                }
                else
                {
                    detailsPanel.SetCurrentMode(EquipmentDetailsPanel.EquipmentDetailsModes.HeroManagementEquipped);
                    detailsPanel.SetCurrentItem((GameCardEquipment)equip, itemIdx);
                }

                foreach (ItemSelectableIconPanel p in equippedItemsPanels)
                {
                    p.IsSelected = false;
                }
                equippedItemsPanels[itemIdx].IsSelected = true;
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }

        }



        /// <summary>
        /// Which action runs is decided by the details panel's current mode: equipped mode
        /// unequips, any other mode equips.
        /// </summary>
        private void DetailsPanel_ButtonDoubleRightClicked(GameCardEquipment item, int itemIdx)
        {
            try
            {
                if (item != null)
                {
                    if (detailsPanel.Mode == EquipmentDetailsPanel.EquipmentDetailsModes.HeroManagementEquipped)
                    {
                        UnequipItem(item, itemIdx);
                    }
                    else
                    {
                        EquipItem(item, itemIdx);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        private void DetailsPanel_ButtonDoubleLeftClicked(GameCardEquipment item, int itemIdx)
        {
            try
            {
                if (item != null)
                {
                    CompareItem(item, itemIdx);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        /// <summary>
        /// Opens the compare dialog only when the hero already has an item in the slot this item
        /// would take.
        /// </summary>
        private void CompareItem(GameCardEquipment equip, int itemIdx)
        {
            try
            {
                XQConsts.EquipSlots eslot = LevelHelper.GetEquipmentSlot(equip);
                GameCardEquipment currently = currentHero.EquipmentSlots.Get(eslot);
                if (currently != null)
                {
                    // The dialog's parent and sibling index are read before Show and put back
                    // afterwards, so it stays at its former place in the hierarchy; the world
                    // position is kept.
                    Transform parentTm = compareDlg.transform.parent;
                    int prevSibling = compareDlg.transform.GetSiblingIndex();

                    compareDlg.SetCurrentItem(EquipmentDetailsPanel.EquipmentDetailsModes.CompareEquipped, currently);
                    compareDlg.Show();

                    compareDlg.transform.SetParent(parentTm, true);
                    compareDlg.transform.SetSiblingIndex(prevSibling);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        /// <summary>
        /// The compare dialog is closed first, because after equipping it would show outdated data.
        /// </summary>
        private void EquipItem(GameCardEquipment equip, int itemIdx)
        {
            HideCompareDialog();

            currentHero.EquipItem(equip, true);
            PlaySfxFromParent("General/Equip");

            // After the full rebuild, the slot that received the item is selected, so the list and
            // details show that slot.
            SetCurrentHero(currentHero, false);
            EquippedItem_OnItemButtonClicked(equip, GetEquippedSlotIndex(equip.EquipmentCategory));

            if (HeroEquipmentUpdated != null)
            {
                HeroEquipmentUpdated();
            }
        }


        /// <summary>
        /// Unlike EquipItem, no slot is picked explicitly; the rebuild keeps the previously
        /// highlighted slot or falls back to the first.
        /// </summary>
        private void UnequipItem(GameCardEquipment equip, int itemIdx)
        {
            currentHero.UnequipItem(equip);
            PlaySfxFromParent("General/Unequip");

            SetCurrentHero(currentHero, false);

            if (HeroEquipmentUpdated != null)
            {
                HeroEquipmentUpdated();
            }
        }


        /// <summary>
        /// Exceptions from hiding the dialog are swallowed without logging.
        /// </summary>
        private void HideCompareDialog()
        {
            try
            {
                if (compareDlg != null && compareDlg.IsOpen)
                {
                    compareDlg.Hide(true);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Closes the compare dialog so it does not stay open once this screen is deactivated.
        /// </summary>
        public void OnDeactivated()
        {
            HideCompareDialog();
        }


    }
}
