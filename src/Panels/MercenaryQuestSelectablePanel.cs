/*
 * Shows one mercenary quest title with a highlight image that follows IsSelected. Awake hides the
 * highlight. SetCurrentItem stores the quest and its index, writes the title and syncs the
 * highlight. OnButtonClick reports the stored quest and index to listeners and leaves selection to
 * them.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class MercenaryQuestSelectablePanel : BaseUI 
	{
		#region Private members

		public delegate void OnItemButtonClickedDelegate (MercenaryQuestInfo item, int itemIdx);

		public event OnItemButtonClickedDelegate OnItemButtonClicked;

		#endregion

		#region Exposed Members

		public Image imgHolderSelected;

		public Text txtQuestTitle;

		[HideInInspector]
		public MercenaryQuestInfo Item;
		[HideInInspector]
		public int ItemIdx;
		
		/// <summary>
		/// The setter only touches the image when the value actually changes, so repeated
		/// assignments cost nothing.
		/// </summary>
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
					UpdateSelected ();
				}
			}
		}

		private bool _isSelected;
		#endregion
		
		private void Awake ()
		{
			InitGUI ();
		}
		
		#region Public methods

		private void InitGUI ()
		{
			try 
			{
				SetActive (imgHolderSelected, false);
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		private void UpdateSelected ()
		{
			SetActive (imgHolderSelected, _isSelected);
		}

		public void SetCurrentItem (MercenaryQuestInfo item, int itemIdx)
		{
			try 
			{
				Item = item;
				ItemIdx = itemIdx;

				// item.Info must be non-null. If it is null, the exception is logged, but Item and
				// ItemIdx have already been set.
				SetText (txtQuestTitle, item.Info.QuestTitle);

				// Reapplies the current highlight state, because setting the item does not change
				// IsSelected.
				UpdateSelected ();
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}
		
		/// <summary>
		/// IsSelected is not changed here; the list panel sets it in its click handler.
		/// </summary>
		public void OnButtonClick ()
		{
			if (OnItemButtonClicked != null)
			{
				OnItemButtonClicked (Item, ItemIdx);	
			}
		}

		#endregion
	}
}
