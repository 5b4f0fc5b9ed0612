/*
 * Shows the cost of identifying one unidentified equipment card: gold and arcane amounts and a
 * localized button label. It hides itself for a null card or one already identified. The button
 * raises ButtonSingleClicked with the stored card and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
// AUTO-GENERATED Class
public class IdentifyDetailsPanel : BaseUI
{
public delegate void ButtonSingleClickedDelegate(GameCardEquipment item, int itemIdx);
// Events
private ButtonSingleClickedDelegate ButtonSingleClickedHandlers;

public event ButtonSingleClickedDelegate ButtonSingleClicked
{
	add
	{
		ButtonSingleClickedHandlers = (ButtonSingleClickedDelegate)System.Delegate.Combine(ButtonSingleClickedHandlers, value);
	}
	remove
	{
		ButtonSingleClickedHandlers = (ButtonSingleClickedDelegate)System.Delegate.Remove(ButtonSingleClickedHandlers, value);
	}
}
// <--

[HideInInspector] public GameCardEquipment Item;
[HideInInspector] public int ItemIdx;

// UI elements
public Text txtGoldCost;
public Image imgGoldIcon;
public Text txtArcaneCost;
public Image imgArcaneIcon;
public Button btnSingle;
// <--


// AUTO-GENERATED code
public void SetCurrentItem(GameCardEquipment item, int itemIdx)
{
	try
	{
		this.Item = item;
		this.ItemIdx = itemIdx;
		
		// Only unidentified cards show the panel; a null or identified card hides it.
		if(item != null && item.IsUnidentified)
		{
			// Show in a card
			this.gameObject.SetActive(true);
			
			// Get item gold & arcane cost
			int gold;
			int arcanes = 0;
			// LevelHelper fills both costs through out parameters.
			LevelHelper.GetIdentifyItemCosts(item, out gold, out arcanes);
			
			// Display costs
			SetText(this.txtGoldCost, gold.ToString("#,##0"));
			// Costs use group separators, so 1500 under an English culture displays as "1,500".
			SetText(this.txtArcaneCost, arcanes.ToString("#,##0"));
			
			// Get button text
			UIHelper.SetButtonText(this.btnSingle, XRes.GetString("identifyButton"));
		}
		else
		{
			// Hide
			this.gameObject.SetActive(false);
		}
	}
	catch(Exception ex)
	{
		LogHelper.LogException(ex);
	}
}

public void BtnSingleClicked()
{
	// Sends the card and index from the last SetCurrentItem call, even if the panel was hidden.
	if(ButtonSingleClickedHandlers != null)
		ButtonSingleClickedHandlers(this.Item, ItemIdx);
}




}

}
