/*
 * Displays one equipment item in a details panel. Pressing the panel's single button hides the
 * window.
 */
namespace Zenvodor.XQuestARPG1.Panels {

	using Controls;
	using Domain.Cards;
	using Engine;
	using Items.Base;

	using UnityEngine;
	using UnityEngine.UI;



	public class EquipmentCompareWindow : BaseUIWindow {

		GameCardEquipment Item;

		public EquipmentDetailsPanel DetailsPanel;



		protected override void Start() {
			base.Start();
			IniGUI();
		}

		private void IniGUI() {
			// Subscribed in Start, so clicks on the details panel close this window only after
			// Start has run.
			DetailsPanel.ButtonSingleClicked += DetailsPanel_ButtonSingleClicked;
		}

		private void DetailsPanel_ButtonSingleClicked(GameCardEquipment item, int itemIdx) {
			Hide();
		}

		public void SetCurrentItem(EquipmentDetailsPanel.EquipmentDetailsModes mode, GameCardEquipment item) {
			Item = item;

			// The mode is applied before the item is loaded at index 0.
			DetailsPanel.SetCurrentMode(mode);
			DetailsPanel.SetCurrentItem(Item, 0);
		}

	}

}
