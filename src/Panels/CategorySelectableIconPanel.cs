/*
 * Drives one selectable category button in an item list. SetCurrentCategory loads the off and on
 * icon sprites for an equipment category or for consumables, then redraws the selected and grayed
 * visuals. The IsSelected and IsGrayed properties redraw only when their value actually changes. A
 * click raises OnCategoryButtonClicked with the stored category only while the button is not
 * grayed.
 */
namespace Zenvodor.XQuestARPG1.Panels {

	using Controls;
	using Engine;
	using Engine.Language;
	using Items.Base;
	using Utilities;

	using UnityEngine;
	using UnityEngine.UI;

	using System;

	using XQuestARPG1.Common;



	public class CategorySelectableIconPanel : BaseUI {

		public delegate void OnCategoryButtonClickedDelegate(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory);
		public event OnCategoryButtonClickedDelegate OnCategoryButtonClicked;

		public Image imgCategoryOff;

		public Image imgCategoryOn;

		public Image imgHolderSelected;

		public Image imgHolderForeground;

		public Text txtDesc;

		public XQConsts.EquipCategories EquipmentCategory;
		public bool IsConsumableCategory;



		/// <summary>
		/// Backing flag for IsSelected; the setter skips redrawing when the new value equals the
		/// current one.
		/// </summary>
		private bool _isSelected;
		[HideInInspector]
		public bool IsSelected {
			get {
				return _isSelected;
			}
			set {
				if (_isSelected != value) {
					_isSelected = value;
					UpdateSelected();
				}
			}
		}

		private bool _isGrayed;
		[HideInInspector]
		public bool IsGrayed {
			get {
				return _isGrayed;
			}
			set {
				if (_isGrayed != value) {
					_isGrayed = value;
					UpdateGrayed();
				}
			}
		}



		void Awake() {
			InitGUI();
		}

		private void InitGUI() {
			try {
				// The selection highlight starts hidden until IsSelected becomes true.
				SetActive(imgHolderSelected, false);

				UIHelper.InitComponentSfx(gameObject);
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

		private void UpdateSelected() {
			SetActive(imgHolderSelected, _isSelected);
		}

		private void UpdateGrayed() {
			SetActive(imgCategoryOff, _isGrayed);
			SetActive(imgCategoryOn, !_isGrayed);
			// Disabling the Button component stops clicks while grayed; OnButtonClick checks
			// IsGrayed as well.
			GetComponent<Button>().enabled = !_isGrayed;
		}



		public void SetCurrentCategory(XQConsts.EquipCategories equipmentCategory, bool isConsumableCategory) {
			try {
				EquipmentCategory = equipmentCategory;
				IsConsumableCategory = isConsumableCategory;


				if (isConsumableCategory) {
					imgCategoryOff.sprite = Resources.Load <Sprite> ("Icons/Categories/cat-consumables");
					imgCategoryOn.sprite = Resources.Load <Sprite> ("Icons/Categories/cat-consumables-on");		
				} else {
					// The path is built from the lower-cased enum name, so a member named Ring
					// would load "cat-ring" and "cat-ring-on"; a missing sprite leaves the image
					// without a sprite.
					imgCategoryOff.sprite = Resources.Load <Sprite> ("Icons/Categories/cat-" + equipmentCategory.ToString ().ToLower ());
					imgCategoryOn.sprite = Resources.Load <Sprite> ("Icons/Categories/cat-" + equipmentCategory.ToString ().ToLower () + "-on");		
				}


				// Called directly because the property setters would skip the redraw when the
				// flags are unchanged, and the new sprites still need the current on/off state
				// applied.
				UpdateSelected();
				UpdateGrayed();

				UIHelper.InitComponentSfx(gameObject);
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

		public void OnButtonClick () {
			if (!IsGrayed && OnCategoryButtonClicked != null) {
				OnCategoryButtonClicked (EquipmentCategory, IsConsumableCategory);
			}
		}

	}

}
