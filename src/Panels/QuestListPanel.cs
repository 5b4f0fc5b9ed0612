/*
 * Builds a selectable quest list under GridItems and raises OnItemSelected with the chosen quest
 * and its index. SetItems replaces any previous rows with one prefab instance per quest and routes
 * each row's click into ItemIcon_OnItemButtonClicked. That handler clears every highlight,
 * highlights the clicked row and notifies listeners. SelectItemAtIndex and GetSelectedIndex use
 * the same indices, which lets a caller read back a selection and restore it. UnselectAll and
 * clicks need SetItems to have run first.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class QuestListPanel : BaseUI 
	{
		#region Private members

		private List <QuestInfo> items;
		private List <QuestListItemPanel> itemsPanels;
		
		public delegate void OnItemSelectedDelegate (QuestInfo item, int itemIdx);

		public event OnItemSelectedDelegate OnItemSelected;

		#endregion

		#region Exposed Members

		public GameObject GridItems;
		public GameObject ItemPrefab;
		
		#endregion
		
		#region Public methods

		public bool SelectItemAtIndex (int selectedItemIdx)
		{
			// With 3 items, index 3 or -1 fails this check and returns false without notifying
			// listeners, unlike an empty list in SelectFirstItem.
			if (items != null && selectedItemIdx >= 0 && items.Count > selectedItemIdx)
			{
				ItemIcon_OnItemButtonClicked (items [selectedItemIdx], selectedItemIdx);
				return true;
			}
			return false;
		}
		
		public bool SelectFirstItem ()
		{
			if (items != null && items.Count > 0)
			{
				ItemIcon_OnItemButtonClicked (items [0], 0);
				return true;
			}
			if (OnItemSelected != null)
			{
				OnItemSelected (null, -1);
			}
			return false;
		}

		public void SetItems (List <QuestInfo> origItems)
		{
			try 
			{
				items = origItems;
				// Removes the rows built by any earlier call.
				UIHelper.DestroyChildren (GridItems.transform);
				
				itemsPanels = new List<QuestListItemPanel> ();
				
				for (int i = 0; i < items.Count; i ++)
				{
					QuestInfo quest = items [i];

					QuestListItemPanel iconPanel = Instantiate (ItemPrefab).GetComponent <QuestListItemPanel> ();
					iconPanel.SetCurrentItem (quest, i);

					iconPanel.transform.SetParent (GridItems.transform);
					// SetParent keeps world scale by default, so local scale is reset to 1 for
					// uniform rows.
					iconPanel.transform.localScale = new Vector3 (1f, 1f, 1f);
					
					iconPanel.OnItemButtonClicked += ItemIcon_OnItemButtonClicked;
					itemsPanels.Add (iconPanel);
				}
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		public void UnselectAll ()
		{
			for (int i = 0; i < itemsPanels.Count; i ++)
			{
				itemsPanels [i].IsSelected = false;
			}
		}
		
		/// <summary>
		/// Scans the rows for the first highlighted one. It returns -1 when none is highlighted or
		/// SetItems has not run yet.
		/// </summary>
		public int GetSelectedIndex ()
		{
			if (itemsPanels != null)
			{
				for (int i = 0; i < itemsPanels.Count; i ++)
				{
					if (itemsPanels [i].IsSelected)
					{
						return i;
					}
				}
			}
			return -1;
		}

		#endregion
		
		#region Private members

		private void ItemIcon_OnItemButtonClicked (QuestInfo item, int itemIdx)
		{
			try 
			{
				UnselectAll ();
				// An out-of-range itemIdx throws here and is logged below, and listeners are not
				// notified.
				itemsPanels [itemIdx].IsSelected = true;
	
				if (OnItemSelected != null)
				{
					OnItemSelected (item, itemIdx);
				}
			} 
			catch (Exception e) 
			{
				Debug.Log ("Error: " + e);	
			}
		}
		
		#endregion
	}
}
