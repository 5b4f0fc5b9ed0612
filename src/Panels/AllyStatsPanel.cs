/*
 * Shows a hireable ally's name, description, stats, hire costs and three star ratings, and lets
 * the player hire it. SetCurrentCharacter stores the ally and calls LoadCharStats, which fills
 * every text field, chooses between the purchase panel and the current-ally panel, and then draws
 * the ratings. ButtonHireClicked checks the isPurchaseEnabled flag that LoadCharStats sets, so
 * LoadCharStats must run before the hire button can raise HireAllyClicked.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class AllyStatsPanel : BaseUI
    {
        public delegate void HireAllyClickedDelegate();
        /// <summary>
        /// Raised by ButtonHireClicked only when isPurchaseEnabled is true.
        /// </summary>
        public event HireAllyClickedDelegate HireAllyClicked;

        public Text txtCharName;
        public Text txtCharDescription;
        public Text txtCharHp;
        public Text txtCharMp;
        public Text txtCharAttack;
        public Text txtCharDefense;

        public Text txtGoldCost;
        public Text txtArcanesCost;

        public GameObject currentAllyPanel;
        public GameObject purchasePanel;

        Ally ally;
        /// <summary>
        /// True when the shown ally differs in type from the slot's current ally. It stays false
        /// until an ally has been loaded, so until then the hire button does nothing.
        /// </summary>
        bool isPurchaseEnabled;

        public GameObject RatingOffensePanel;
        public GameObject RatingDefensePanel;
        public GameObject RatingSupportPanel;

        public void SetCurrentCharacter(Ally ally)
        {
            this.ally = ally;
            LoadCharStats();
        }

        public void LoadCharStats()
        {
            try
            {
                // A null ally hides the whole panel instead of clearing the fields.
                if (ally != null)
                {
                    this.gameObject.SetActive(true);
                    isPurchaseEnabled = true;

                    // An ally of the same type as the one already in the save slot cannot be hired
                    // again, so the current-ally panel replaces the purchase panel.
                    if (XQContext.Slot.Ally != null && XQContext.Slot.Ally.AllyType == ally.AllyType)
                    {
                        isPurchaseEnabled = false;
                    }

                    // Index 0 holds the display name and index 1 holds the description.
                    string[] allyDesc = EnemyStatsHelper.GetAllyDescs(ally.AllyType);
                    txtCharName.text = allyDesc[0];
                    txtCharDescription.text = allyDesc[1];

                    txtCharHp.text = ally.GetMaxHealthPoints().ToString();
                    txtCharMp.text = ally.GetMaxMagicPoints().ToString();
                    txtCharAttack.text = ally.GetCurrentDamagePerSecond(false).ToString("0.0");
                    txtCharDefense.text = ally.GetCurrentArmor().ToString();

                    // Thousands are grouped and there are no decimals, e.g. 12500 becomes 12,500.
                    txtGoldCost.text = ally.HireGoldCost.ToString("#,##0");
                    txtArcanesCost.text = ally.HireArcanesCost.ToString("#,##0");

                    purchasePanel.SetActive(isPurchaseEnabled);
                    currentAllyPanel.SetActive(!isPurchaseEnabled);

                    LoadAllyRating();
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
            catch (Exception ex) { LogHelper.LogException(ex); }
        }

        private void LoadAllyRating()
        {
            LoadAllyRating(RatingOffensePanel, ally.RatingOffense);
            LoadAllyRating(RatingDefensePanel, ally.RatingDefense);
            LoadAllyRating(RatingSupportPanel, ally.RatingSupport);
        }

        /// <summary>
        /// Each child Image stands for two rating points. It gets a full star when the value
        /// reaches 2i+2, a half star at 2i+1, and a gray star otherwise. For example, a rating of 5
        /// over three images gives full, full, half.
        /// </summary>
        private void LoadAllyRating(GameObject parent, int ratingValue)
        {
            // Images come back in hierarchy order, and the parent's own Image comes first if it
            // has one, so child order sets which star is filled first.
            Image[] imgRatings = parent.GetComponentsInChildren<Image>();
            for (int i = 0; i < imgRatings.Length; i++)
            {
                if (ratingValue >= (i * 2 + 2))
                {
                    imgRatings[i].sprite = Resources.Load<Sprite>("Icons/RatingStars/rating_star");
                }
                else if (ratingValue >= (i * 2 + 1))
                {
                    imgRatings[i].sprite = Resources.Load<Sprite>("Icons/RatingStars/rating_star_half");
                }
                else
                {
                    imgRatings[i].sprite = Resources.Load<Sprite>("Icons/RatingStars/rating_star_gray");
                }
            }
        }

        public void ButtonHireClicked()
        {
            try
            {
                if (isPurchaseEnabled && HireAllyClicked != null) HireAllyClicked();
            }
            catch (Exception ex) { LogHelper.LogException(ex); }
        }
    }
}
