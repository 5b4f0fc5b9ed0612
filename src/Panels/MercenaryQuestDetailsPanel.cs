/*
 * Shows a mercenary quest's title, a description taken from the first dialogue line of its first
 * task, and its gold and XP rewards. A null quest hides the panel. Accepting raises
 * ButtonAcceptClicked with the quest and index that were last passed to SetCurrentItem.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels	{
	public class MercenaryQuestDetailsPanel : BaseUI
	{
		public delegate void ButtonAcceptClickedDelegate(MercenaryQuestInfo item, int itemIdx);



		[HideInInspector]
		public MercenaryQuestInfo Item= null;
		[HideInInspector]
		public int ItemIdx= -1;

		public Text txtQuestTitle;
		public Text txtQuestDescription;
		public Text txtRewardGold;
		public Text txtRewardXp;
		public Button btnAccept;
		
		

		public event ButtonAcceptClickedDelegate ButtonAcceptClicked;
		
		
		
		public void SetCurrentItem(MercenaryQuestInfo item, int itemIdx)
		{
			try
			{
				Item= item;
				ItemIdx= itemIdx;

				if (item != null)
				{
					gameObject.SetActive(true);

					SetText(txtQuestTitle, item.Info.QuestTitle );

					// When the first task has no lines, a debug warning is logged and the
					// description keeps whatever text it already had.
					if (item.Info.Tasks[0].Lines.Count > 0)
					{
						SetText(txtQuestDescription, item.Info.Tasks[0].Lines[0].LineText );
					}
					else
					{
						LogHelper.LogDebug("WARNING! You did not put the task dialogue line, used as description for mercenary quest.");
					}

					// In the returned values, index 1 is shown as gold and index 0 as XP.
					var rewGoldAndXp= QuestsHelper.GetMercenaryQuestReward(XQContext.Hero, Item);
					
					SetText(txtRewardGold, rewGoldAndXp[1].ToString("#,##0") );
					SetText(txtRewardXp, rewGoldAndXp[0].ToString("#,##0") );
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			catch (Exception ex)
			{
				LogHelper.LogException(ex);
			}
		}
		
		public void BtnAcceptClicked()
		{
			// Nothing happens when no handler is subscribed.
			if (ButtonAcceptClicked != null)
			{
				ButtonAcceptClicked(Item, ItemIdx);
			}
		}
	}
}
