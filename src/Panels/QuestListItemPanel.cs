/*
 * Shows one quest row with its title, act and primary-or-side label, plus a highlight image that
 * follows IsSelected. Awake hides the highlight. SetCurrentItem stores the quest and its index and
 * fills the texts. OnButtonClick reports the stored quest and index to listeners, and the owning
 * list decides the selection.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class QuestListItemPanel : BaseUI 
	{
		#region Private members

		public delegate void OnItemButtonClickedDelegate (QuestInfo item, int itemIdx);

		public event OnItemButtonClickedDelegate OnItemButtonClicked;

		#endregion

		#region Exposed Members

		public Text txtQuestTitle;
		public Text txtQuestType;
		public Text txtAct;
		public Image imgSelected;

		[HideInInspector]
		public QuestInfo Item;
		[HideInInspector]
		public int ItemIdx;
		
		/// <summary>
		/// The setter only updates the image when the value changes.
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
				SetActive (imgSelected, false);
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		private void UpdateSelected ()
		{
			SetActive (imgSelected, _isSelected);
		}

		public void SetCurrentItem (QuestInfo quest, int itemIdx)
		{
			try 
			{
				Item = quest;
				ItemIdx = itemIdx;

				SetText (txtQuestTitle, quest.QuestTitle);
				// For example, ActNumber 2 gives the localized "questACT" string followed by " 2".
				SetText (txtAct, XRes.GetString ("questACT") + " " + quest.ActNumber);
				// Any QuestType other than Primary shows the side-quest label.
				SetText (txtQuestType, quest.QuestType == XQConsts.QuestTypes.Primary ? XRes.GetString ("questPrimary") : XRes.GetString ("questSide"));

				// Reapplies the current highlight, because assigning a quest does not change
				// IsSelected.
				UpdateSelected ();
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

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
