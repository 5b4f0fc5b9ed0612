/*
 * Applies a consumable card item to a character. A positive life percentage heals, and otherwise a
 * positive magic percentage restores mana, each by that percentage of the character's maximum,
 * with a visual effect shown on the controller. The returned result tells the caller whether the
 * item was spent or refused because the stat was already full.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Game.Effects;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Engine.Handlers
{
    public class ItemHandler
    {
        public ItemHandler()
        {
        }

        public enum ItemHandlerResults
        {
            None,
            ItemUsed,
            NotUsed
        }

        public static ItemHandlerResults HandleItemEffects(CharBaseController targetController, GameCardItem item)
        {
            // Starts as ItemUsed, so an item with neither percentage above zero is still reported
            // as used. Life takes precedence: when both percentages are set, only health is
            // restored.
            ItemHandlerResults result = ItemHandlerResults.ItemUsed;

            LevelCharacter charTarget = targetController.Char;
            if (item.IncreaseLifePointsPct > 0)
            {
                //Healing Item
                if (charTarget.GetCurrentHealthPct() < 100.0f)
                {
                    // Percentage of the maximum, rounded to the nearest integer: 30% of a
                    // 250-point maximum gives an increase of 75.
                    int increase = Convert.ToInt32(charTarget.GetMaxHealthPoints() * item.IncreaseLifePointsPct / 100.0f);
                    charTarget.IncreaseCurrentHealthPoints(increase);

                    //Create effects
                    targetController.CreateHealEffect(increase, true);
                }
                else
                {
                    // Health is already full, so nothing changes and the caller can keep the item.
                    result = ItemHandlerResults.NotUsed;
                }
            }
            else if (item.IncreaseMagicPointsPct > 0)
            {
                //Mana Item
                if (charTarget.GetCurrentMagicPct() < 100.0f)
                {
                    int increase = Convert.ToInt32(charTarget.GetMaxMagicPoints() * item.IncreaseMagicPointsPct / 100.0f);
                    charTarget.IncreaseCurrentMagicPoints(increase);

                    //Create effects
                    targetController.CreateManaEffect(increase, true);
                }
                else
                {
                    // Magic is already full, so nothing changes and the item is reported as not
                    // used.
                    result = ItemHandlerResults.NotUsed;
                }
            }

            return result;
        }
    }
}
