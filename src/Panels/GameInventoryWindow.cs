/*
 * Inventory window that lists the items in XQContext.Items and shows details for the selected one.
 * Awake wires the list and detail panel events. LoadItems fills the list sorted by item type and
 * selects the first entry, which updates the detail panel through ListPanel_OnItemSelected. Double
 * left and right clicks in the detail panel use or drop the item through GameScene.Instance, and
 * the list is reloaded afterwards. When the window reaches its Hidden state,
 * GameInventoryWindowClosed is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameInventoryWindow : BaseUIWindow
    {
        public delegate void GameInventoryWindowClosedDelegate(GameInventoryWindow dlg);

        public event GameInventoryWindowClosedDelegate GameInventoryWindowClosed;

        /// <summary>
        /// Sorted copy of XQContext.Items, rebuilt on every LoadItems call.
        /// </summary>
        private List<GameCardItem> items;

        public ItemListPanel listPanel;
        public ItemDetailsPanel detailsPanel;


        /// <summary>
        /// Handlers are wired only in play mode.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (Application.isPlaying)
            {
                InitGUI();
            }
        }

        /// <summary>
        /// Double left click means use, double right click means drop. The detail panel starts
        /// empty until an item is selected.
        /// </summary>
        private void InitGUI()
        {
            listPanel.OnItemSelected += ListPanel_OnItemSelected;
            detailsPanel.ButtonDoubleLeftClicked += DetailsPanel_ButtonUseClicked;
            detailsPanel.ButtonDoubleRightClicked += DetailsPanel_ButtonDropClicked;
            detailsPanel.SetCurrentMode(ItemDetailsPanel.ItemDetailsModes.GameConsumables);
            detailsPanel.SetCurrentItem(null, 0);
        }

        /// <summary>
        /// Called again after each use or drop so the list reflects the changed inventory. Failures
        /// are only logged.
        /// </summary>
        public void LoadItems()
        {
            try
            {
                items = XQContext.Items.OrderBy(x => x.ItemType).ToList();
                listPanel.SetCurrentMode(ItemDetailsPanel.ItemDetailsModes.GameConsumables);
                listPanel.SetItems(items);
                listPanel.SelectFirstItem();
            }
            catch (Exception exc)
            {
                LogHelper.LogException(exc);
            }
        }

        /// <summary>
        /// Raises the closed event on every transition to Hidden; there is no visibility flag here,
        /// unlike the mercenary window.
        /// </summary>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            if (state == UIWindow.VisualState.Hidden)
            {
                if (GameInventoryWindowClosed != null)
                {
                    GameInventoryWindowClosed(this);
                }
            }
        }

        private void ListPanel_OnItemSelected(GameCardItem item, int itemIdx)
        {
            try
            {
                detailsPanel.SetCurrentMode(ItemDetailsPanel.ItemDetailsModes.GameConsumables);
                detailsPanel.SetCurrentItem(item, itemIdx);
            }
            catch (Exception exc)
            {
                LogHelper.LogException(exc);
            }
        }


        /// <summary>
        /// A true result from UseInventoryItem closes the window. Otherwise the list is reloaded
        /// and the window stays open.
        /// </summary>
        private void DetailsPanel_ButtonUseClicked(GameCardItem item, int itemIdx)
        {
            try
            {
                if (GameScene.Instance.UseInventoryItem(item))
                    Hide();
                else LoadItems();
            }
            catch (Exception exc)
            {
                // Errors from using or dropping go to GameScene.HandleException; list selection
                // errors are only logged.
                GameScene.Instance.HandleException(exc);
            }
        }

        private void DetailsPanel_ButtonDropClicked(GameCardItem item, int itemIdx)
        {
            try
            {
                GameScene.Instance.DropInventoryItem(item);
                LoadItems();
            }
            catch (Exception exc)
            {
                GameScene.Instance.HandleException(exc);
            }
        }
    }
}
