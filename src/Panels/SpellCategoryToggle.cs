/*
 * A toggle for one spell category that shows either the normal or the selected button object, each
 * with its own text. SetCurrentCategory stores the category and writes its display name into both
 * texts, so the name shows in either state. OnButtonClick passes this toggle and its category to
 * listeners, which decide what IsSelected becomes.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class SpellCategoryToggle : BaseUI 
	{
		#region Private members

		public delegate void OnItemButtonClickedDelegate (SpellCategoryToggle toggle, XQConsts.SpellCategories category);
		
		public event OnItemButtonClickedDelegate OnItemButtonClicked;

		#endregion

		#region Exposed Members

		public GameObject btn;
		public GameObject btnSelected;
		
		public Text txt;
		public Text txtSelected;

		[HideInInspector]
		public XQConsts.SpellCategories Category;
		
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
				// Unlike the quest rows, Awake applies the full state. Because _isSelected starts
				// false, btn is shown and btnSelected is hidden.
				UpdateSelected ();
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		private void UpdateSelected ()
		{
			// Exactly one of the two button objects is active at any time.
			SetActive (btn, !_isSelected);
			SetActive (btnSelected, _isSelected);
		}

		public void SetCurrentCategory (XQConsts.SpellCategories category)
		{
			try 
			{
				Category = category;
				string txtCategory = CardsHelper.GetSpellCategoryName (category);
				SetText (txt, txtCategory);
				SetText (txtSelected, txtCategory);

				UpdateSelected ();
				UIHelper.InitComponentSfx (gameObject);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}
		
		/// <summary>
		/// The toggle passes itself so a listener can set IsSelected on it and clear the others.
		/// </summary>
		public void OnButtonClick ()
		{
			if (OnItemButtonClicked != null)
			{
				OnItemButtonClicked (this, Category);	
			}
		}

		#endregion
	}
}
