/*
 * Shows one line of dialogue text. SetCurrentItem also activates its GameObject, so an entry that
 * was hidden becomes visible when it is given text.
 */
using System;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class QuestDialogueListItemPanel : BaseUI 
	{
		#region Exposed Members

		public Text txtContent;

		#endregion
		
		#region Public methods
		
		public void SetCurrentItem (string text)
		{
			try 
			{
				gameObject.SetActive (true);

				SetText (txtContent, text);
			} 
			catch (Exception e) 
			{
				LogHelper.LogException (e);
			}
		}

		#endregion
	}
}
