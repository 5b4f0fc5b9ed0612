/*
 * Builds a clickable list of mercenary quest entries under GridItems and raises OnItemSelected
 * with the chosen quest and its index. SetItems replaces the previous entries with one prefab
 * instance per quest and subscribes to each entry's click event. Clicks come back through
 * ItemIcon_OnItemButtonClicked, which clears every highlight, highlights the clicked entry by
 * index and then notifies listeners. SetItems must run before UnselectAll or a click, because
 * itemsIcons is only created there.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class MercenaryQuestListPanel : BaseUI 
	{
		#region Private members

		private List <MercenaryQuestInfo> items;
		private List <MercenaryQuestSelectablePanel> itemsIcons;
		
		public delegate void OnItemSelectedDelegate (MercenaryQuestInfo item, int itemIdx);

		public event OnItemSelectedDelegate OnItemSelected;

		#endregion

		#region Exposed Members

		public GameObject GridItems;
		public GameObject ItemIconPrefab;
		
		#endregion
		
		#region Public methods
		
		public bool SelectFirstItem ()
		{
			if (items != null && items.Count > 0)
			{
				// Index 0 is passed so the handler highlights itemsIcons[0]. This relies on
				// SetItems giving icons the same indices as items.
				ItemIcon_OnItemButtonClicked (items [0], 0);
				return true;
			}
			if (OnItemSelected != null)
			{
				// A null or empty list still notifies listeners, with null and -1 meaning no
				// selection.
				OnItemSelected (null, -1);
			}
			return false;
		}

		public void SetItems (List <MercenaryQuestInfo> origItems)
		{
			try 
			{
				// Only the caller's list reference is kept, so SelectFirstItem sees any later
				// changes to that list.
				items = origItems;
				UIHelper.DestroyChildren (GridItems.transform);
				
				itemsIcons = new List<MercenaryQuestSelectablePanel> ();
				
				for (int i = 0; i < items.Count; i ++)
				{
					MercenaryQuestInfo merc = items [i];

					MercenaryQuestSelectablePanel iconPanel = Instantiate (ItemIconPrefab).GetComponent <MercenaryQuestSelectablePanel> ();
					// The entry hands i back on click, and i is used to index itemsIcons.
					iconPanel.SetCurrentItem (merc, i);

					iconPanel.transform.SetParent (GridItems.transform);
					// SetParent keeps world scale by default, so local scale is reset to 1 to size
					// every entry alike.
					iconPanel.transform.localScale = new Vector3 (1f, 1f, 1f);
					
					iconPanel.OnItemButtonClicked += ItemIcon_OnItemButtonClicked;
					itemsIcons.Add (iconPanel);
				}
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		public void UnselectAll ()
		{
			for (int i = 0; i < itemsIcons.Count; i ++)
			{
				itemsIcons [i].IsSelected = false;
			}
		}

		#endregion
		
		#region Private members

		private void ItemIcon_OnItemButtonClicked (MercenaryQuestInfo item, int itemIdx)
		{
			try 
			{
				UnselectAll ();
				// An itemIdx outside itemsIcons throws here. The catch below logs it, and
				// OnItemSelected is not raised.
				itemsIcons [itemIdx].IsSelected = true;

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
