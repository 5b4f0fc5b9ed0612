/*
 * Shows one gem as a selectable icon in a grid, with an optional level badge and a highlight
 * frame. Its owning list calls SetCurrentItem to assign the gem and its position, and
 * OnButtonClick passes both back through OnItemButtonClicked so the owner can tell which slot was
 * pressed. The IsSelected property updates the highlight frame only when the value actually
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GemSelectableIconPanel : BaseUI
    {

        [HideInInspector]
        public EquipmentAffix Item;

        public Image imgItemIcon = null;
        public Image imgHolderSelected = null;
        public Image imgHolderForeground = null;

        public GameObject InfoBg = null;
        public Text txtInfo = null;

        public delegate void OnItemButtonClickedDelegate(EquipmentAffix item, int itemIdx);
        public event OnItemButtonClickedDelegate OnItemButtonClicked;

        /// <summary>
        /// The position given to SetCurrentItem, used as-is when the click is reported; it stays 0
        /// until the first assignment.
        /// </summary>
        private int ItemIdx;

        private bool _isSelected = false;
        [HideInInspector]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // A redundant assignment skips UpdateSelected, so the frame is redrawn only on real
            // changes.
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    UpdateSelected();
                }
            }
        }


        /// <summary>
        /// The highlight frame starts hidden whatever state the prefab was saved in.
        /// </summary>
        private void Awake()
        {
            InitGUI();
        }

        private void InitGUI()
        {
            try
            {
                SetActive(imgHolderSelected, false);

                UIHelper.InitComponentSfx(gameObject);
            }
            catch (Exception e)
            {
                Utilities.LogHelper.LogException(e);
            }

        }

        private void UpdateSelected()
        {
            SetActive(imgHolderSelected, _isSelected);
        }


        /// <summary>
        /// Item and index are stored even when item is null, so a click on an empty icon still
        /// reports its index with a null item.
        /// </summary>
        public void SetCurrentItem(EquipmentAffix item, int itemIdx)
        {
            try
            {
                Item = item;
                ItemIdx = itemIdx;

                if (item != null)
                {
                    imgItemIcon.sprite = LevelPrefabs.GetGemIcon(item);
                    imgItemIcon.gameObject.SetActive(true);

                    //InfoBg
                    if (InfoBg != null && txtInfo != null)
                    {
                        SetActive(InfoBg, true);
                        txtInfo.text = item.Level.ToString();
                    }
                }
                else
                {
                    imgItemIcon.sprite = null;
                    imgItemIcon.gameObject.SetActive(false);

                    //InfoBg
                    if (InfoBg != null && txtInfo != null)
                    {
                        SetActive(InfoBg, false);
                    }
                }

                // Reapplies the current highlight state, because the IsSelected setter would not
                // redraw when the value is unchanged.
                UpdateSelected();

                UIHelper.InitComponentSfx(gameObject);
            }
            catch (Exception e)
            {
                Utilities.LogHelper.LogException(e);
            }

        }



        public void OnButtonClick()
        {
            if (OnItemButtonClicked != null)
            {
                OnItemButtonClicked(Item, ItemIdx);
            }
        }

    }
}
