/*
 * Fills a grid with one GemSelectableIconPanel per gem affix and keeps exactly one of them
 * highlighted. SetItems rebuilds the grid and subscribes to each icon's click. A click,
 * SelectFirstItem or TrySelectByAffixId then goes through ItemIcon_OnItemButtonClicked, which
 * moves the highlight and raises OnItemSelected. When nothing can be selected, the select methods
 * raise OnItemSelected with a null item and index -1, so the listener can show an empty state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;


namespace Zenvodor.XQuestARPG1.Panels
{
    public class GemsListPanel : BaseUI
    {

        public delegate void OnItemSelectedDelegate(EquipmentAffix item, int itemIdx);
        public event OnItemSelectedDelegate OnItemSelected;


        public GameObject GridItems = null;
        public GameObject ItemIconPrefab = null;
        public Text txtTitle = null;

        /// <summary>
        /// Both lists share the same indexes: itemsIcons[i] shows items[i], which is why a click's
        /// index can be used on either list.
        /// </summary>
        List<EquipmentAffix> items = null;
        List<GemSelectableIconPanel> itemsIcons;


        /// <summary>
        /// Returns true when the first gem was selected; otherwise it signals "no selection" with
        /// (null, -1) and returns false.
        /// </summary>
        public bool SelectFirstItem()
        {
            if (items != null && items.Count > 0)
            {
                ItemIcon_OnItemButtonClicked(items[0], 0);
                return true;
            }
            else
            {
                if (OnItemSelected != null)
                {
                    OnItemSelected(null, -1);
                }
                return false;
            }
        }


        /// <summary>
        /// Finds the first gem whose AffixId matches exactly; a null or empty id, or no match, ends
        /// in the same (null, -1) notification as an empty list.
        /// </summary>
        public void TrySelectByAffixId(string affixId)
        {
            if (!String.IsNullOrEmpty(affixId) && items != null && items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].AffixId == affixId)
                    {
                        ItemIcon_OnItemButtonClicked(items[i], i);
                        return;
                    }
                }
            }

            if (OnItemSelected != null)
            {
                OnItemSelected(null, -1);
            }
        }


        /// <summary>
        /// The caller's list is kept by reference, not copied, so the indexes the icons report
        /// refer to that list.
        /// </summary>
        public void SetItems(List<EquipmentAffix> origItems)
        {
            try
            {
                SetTextAndActive(txtTitle, XRes.GetString("gemsList"));

                items = origItems;

                // The old icons are destroyed before new ones are made, so the grid never shows
                // stale gems next to the new ones.
                UIHelper.DestroyChildren(GridItems.transform);
                itemsIcons = new List<GemSelectableIconPanel>();
                for (int i = 0; i < items.Count; i++)
                {
                    EquipmentAffix item = items[i];
                    GameObject go = GameObject.Instantiate(ItemIconPrefab);
                    GemSelectableIconPanel pnl = go.GetComponent<GemSelectableIconPanel>();
                    // Each icon gets its list index here, and that index comes back in its click
                    // event.
                    pnl.SetCurrentItem(item, i);
                    pnl.transform.SetParent(GridItems.transform);
                    // The scale is set back to 1 after reparenting, so the icons do not inherit
                    // the grid's scale.
                    pnl.transform.localScale = new Vector3(1f, 1f, 1f);
                    pnl.OnItemButtonClicked += ItemIcon_OnItemButtonClicked;
                    itemsIcons.Add(pnl);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogException(e);
            }
        }


        public void UnselectAll()
        {
            for (int i = 0; i < itemsIcons.Count; i++)
            {
                 itemsIcons[i].IsSelected = false;
            }
        }


        /// <summary>
        /// Clearing every highlight before setting one keeps at most one icon highlighted; errors
        /// here go to the Unity console through Debug.Log, not to LogHelper.
        /// </summary>
        private void ItemIcon_OnItemButtonClicked(EquipmentAffix item, int itemIdx)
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
            catch (Exception e)
            {
                Debug.Log("Error: " + e);
            }

        }


    }
}
