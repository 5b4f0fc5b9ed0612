/*
 * Builds a grid of save-slot rows and keeps one of them highlighted. SetItems rebuilds the rows
 * from the given list. A click on any row, or SelectFirstItem, clears every highlight, highlights
 * the row at that index and raises OnItemSelected with the slot and index.
 */
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class SavedSlotsListPanel : BaseUI
    {
        public GameObject GridItems;
        public GameObject ItemIconPrefab;

        public delegate void OnItemSelectedDelegate(SaveSlotInfo item, int itemIdx);
        public event OnItemSelectedDelegate OnItemSelected;

        /// <summary>
        /// items and itemsIcons share indexes: the row at position i was built from items[i] and
        /// reports i when clicked.
        /// </summary>
        private List<SaveSlotInfo> items;
        private List<SavedSlotsListItem> itemsIcons;

        public bool SelectFirstItem()
        {
            if (items != null && items.Count > 0)
            {
                ItemIcon_OnItemButtonClicked(items[0], 0);
                return true;
            }

            // With no items, listeners still receive a null slot and index -1, and the method
            // returns false.
            if (OnItemSelected != null)
            {
                OnItemSelected(null, -1);
            }
            return false;
        }

        public void SetItems(List<SaveSlotInfo> origItems)
        {
            try
            {
                // The caller's list is kept rather than copied, and the rows are destroyed and
                // recreated on every call.
                this.items = origItems;
                UIHelper.DestroyChildren(GridItems.transform);
                itemsIcons = new List<SavedSlotsListItem>();
                for (int i = 0; i < items.Count; i++)
                {
                    SaveSlotInfo item = items[i];
                    GameObject iconItem = Instantiate(ItemIconPrefab);
                    SavedSlotsListItem icon = iconItem.GetComponent<SavedSlotsListItem>();
                    icon.SetCurrentItem(item, i);
                    icon.transform.SetParent(GridItems.transform);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale under the grid, so the scale is reset to 1 afterwards.
                    icon.transform.localScale = new Vector3(1, 1, 1);
                    icon.OnItemButtonClicked += new SavedSlotsListItem.OnItemButtonClickedDelegate(ItemIcon_OnItemButtonClicked);
                    itemsIcons.Add(icon);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }
        public void UnselectAll()
        {
            // This needs SetItems to have run first, since itemsIcons is only created there.
            for(int i=0;i<itemsIcons.Count;i++)
            {
                itemsIcons[i].IsSelected = false;
            }
        }

        private void ItemIcon_OnItemButtonClicked(SaveSlotInfo item, int itemIdx)
        {
            try
            {
                UnselectAll();
                itemsIcons[itemIdx].IsSelected = true;
                if (OnItemSelected != null)
                {
                    OnItemSelected(item, itemIdx);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Error: " + ex);
            }
        }
    }
}
