/*
 * A row in a saved-game list showing one save slot's hero name, level, save time and difficulty,
 * plus a highlight image that marks selection. SetCurrentItem fills the texts and remembers the
 * slot and its index. IsSelected drives the highlight, and OnButtonClick passes the stored slot
 * and index to subscribers.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class SavedSlotsListItem : BaseUI
    {
        public Text txtHeroName;
        public Text txtHeroLevel;
        public Text txtSaveTime;
        public Text txtDifficulty;
        public Image imgHolderSelected;

        public delegate void OnItemButtonClickedDelegate(SaveSlotInfo item, int itemIdx);
        public event OnItemButtonClickedDelegate OnItemButtonClicked;

        [HideInInspector]
        public SaveSlotInfo Item;
        [HideInInspector]
        public int ItemIdx;
        /// <summary>
        /// This is the backing value for IsSelected. The setter refreshes the highlight only when
        /// the value changes, so setting the same value twice does nothing.
        /// </summary>
        private bool _isSelected;
        [HideInInspector]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                UpdateSelected();
            }
        }

        private void Awake()
        {
            InitGUI();
        }

        private void InitGUI()
        {
            try
            {
                // The highlight starts hidden on Awake, before any item is assigned.
                SetActive(imgHolderSelected, false);
                UIHelper.InitComponentSfx(gameObject);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        private void UpdateSelected()
        {
            SetActive(imgHolderSelected, _isSelected);
        }

        public void SetCurrentItem(SaveSlotInfo item, int itemIdx)
        {
            try
            {
                Item = item;
                ItemIdx = itemIdx;
                // Item and ItemIdx are stored even when the slot or its hero is null. In that case
                // the texts keep whatever they showed before, and clicks still report the stored
                // values.
                if (item != null && item.Hero != null)
                {
                    txtHeroName.text = item.Hero.Name;
                    // Example: a level 12 hero shows the localized charLevel text, a space and 12.
                    txtHeroLevel.text = XRes.GetString("charLevel") + " " + item.Hero.CharLevel;
                    txtSaveTime.text = GetSaveTimeString(item.SaveTime);

                    SetActive(txtDifficulty, true);

                    Color col = new Color(1, 1, 1);
                    // Difficulty 1 shows hard, 2 shows nightmare, and any other value, including
                    // 0, shows normal. Each has its own colour, and if a colour string fails to
                    // parse the text keeps its current colour.
                    if (item.GameDifficulty == 1)
                    {
                        txtDifficulty.text = XUIRes.GetString("herocreationbtndiffhard").ToUpper();
                        if (ColorUtility.TryParseHtmlString("#F16131", out col))
                        {
                            txtDifficulty.color = col;
                        }
                    }
                    else if (item.GameDifficulty == 2)
                    {
                        txtDifficulty.text = XUIRes.GetString("herocreationbtndiffnightmare").ToUpper();
                        if (ColorUtility.TryParseHtmlString("#FB2FDD", out col))
                        {
                            txtDifficulty.color = col;
                        }
                    }
                    else
                    {
                        txtDifficulty.text = XUIRes.GetString("herocreationbtndiffnormal").ToUpper();
                        if (ColorUtility.TryParseHtmlString("#6EC15F", out col))
                        {
                            txtDifficulty.color = col;
                        }
                    }
                }

                // This applies _isSelected directly because the setter skips unchanged values and
                // would not resync the image.
                UpdateSelected();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        private string GetSaveTimeString(DateTime saveTime)
        {
            // Date and time are formatted separately by XQHelper and joined with one space.
            return XQHelper.DateToShortDateString(saveTime) + " " + XQHelper.DateToShortTimeString(saveTime);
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
