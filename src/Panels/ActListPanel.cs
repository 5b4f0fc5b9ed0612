/*
 * Builds the grid of act cards from a list of acts and forwards any card's purchase click as its
 * own event carrying just the act. LoadItems clears the grid, creates one card per act from the
 * prefab, and wires each card's purchase event. It then shifts the grid so the current act is in
 * view.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class ActListPanel : BaseUI
    {
        public delegate void OnPurchaseItemClickedDelegate(GameActInfo act);
        public event OnPurchaseItemClickedDelegate OnPurchaseItemClicked;      
        
        public GridLayoutGroup GridItems;
        public GameObject ItemIconPrefab;

        /// <summary>
        /// Cards created by the last LoadItems call, in the same order as the acts list.
        /// </summary>
        private List<ActListItemPanel> itemsButtons;
        
        public void LoadItems(List<GameActInfo> acts)
        {
            try
            {
                UIHelper.DestroyChildren(GridItems.transform);
                // Stays 0 when no act is current, so the grid is not shifted. If several acts are
                // current, the last one wins.
                int posOfSelected = 0;
                itemsButtons = new List<ActListItemPanel>();
                for (int i = 0; i < acts.Count; i++)
                {
                    var act = acts[i];
                    ActListItemPanel btn = Instantiate(ItemIconPrefab).GetComponent<ActListItemPanel>();
                    btn.SetCurrentItem(i, act);

                    btn.transform.SetParent(GridItems.transform);
                    // Local scale is forced to 1 after reparenting, since SetParent keeps the
                    // world transform and may change the local scale.
                    btn.transform.localScale = new Vector3(1f, 1f, 1f);

                    btn.OnPurchaseButtonClicked += Btn_OnPurchaseButtonClicked;

                    if (act.IsCurrent)
                    {
                        posOfSelected = i;
                    }

                    itemsButtons.Add(btn);
                }

                // jump back to selected card after closing detail screen
                if (posOfSelected > 0)
                {
                    var pos = GridItems.transform.localPosition;
                    // Moves the grid up by one cell height plus vertical spacing per preceding
                    // card: with the current act at index 3, 200-unit cells and 20 spacing, 660 is
                    // added to y.
                    pos.y = pos.y + posOfSelected * (GridItems.cellSize.y + GridItems.spacing.y);
                    GridItems.transform.localPosition = pos;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Drops the card index and passes only the act on; errors are written to the Unity log.
        /// </summary>
        private void Btn_OnPurchaseButtonClicked(int itemIdx, GameActInfo act)
        {
            try
            {
                if (OnPurchaseItemClicked != null)
                {
                    OnPurchaseItemClicked.Invoke(act);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error: " + e.ToString());
            }
        }
    }
}
