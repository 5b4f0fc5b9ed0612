/*
 * Shows the socket slots and inserted gems of an equipment item. The whole panel is hidden when
 * there is no item or the item has no slots. Otherwise every slot and gem is reset and then the
 * needed ones are turned on.
 */
namespace Zenvodor.XQuestARPG1.Panels {

	using Domain.Cards;
	using Engine;
	using Items.Base;
	using Utilities;

	using UnityEngine;
	using UnityEngine.UI;

	using System;
	using System.Collections.Generic;



	public class EquipmentAffixesPanel : BaseUI {

		public List <GameObject> Slots;

		public List <Image> Gems;


		public void SetCurrentItem(GameCardEquipment equip) {
			try {
				if (equip != null && equip.SuffixesSlots > 0) {
					gameObject.SetActive(true);

					// Reset first so that slots and gems from a previously shown item do not
					// remain visible.
					for (int i = 0; i < Slots.Count; i++) {
						if (Slots[i] != null) {
							Slots[i].SetActive(false);
						}
					}

					for (int i = 0; i < Gems.Count; i++) {
						if (Gems[i] != null) {
							Gems[i].gameObject.SetActive(false);
							Gems[i].sprite = null;
						}
					}

					// Shows the first SuffixesSlots slots, capped at the list size. Three slots
					// and one suffix shows slots 0 to 2 and gem 0 with its icon.
					for (int i = 0; i < equip.SuffixesSlots; i++) {
						if (i < Slots.Count) {
							if (Slots[i] != null) {
								Slots[i].SetActive(true);
							}
						}
					}

					for (int i = 0; i < equip.Suffixes.Count; i++) {
						if (i < Gems.Count) {
							if (Gems[i] != null) {
								Gems[i].gameObject.SetActive(true);
								Gems[i].sprite = LevelPrefabs.GetGemIcon(equip.Suffixes[i]);
							}
						}
					}
				} else {
					gameObject.SetActive(false);
				}
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

	}

}
