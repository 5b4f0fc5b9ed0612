/*
 * Gives ItemCardTypes extension checks (inventory and potion tests passed on to
 * Engine.CardsHelper, quest items from a fixed list) and the per-type stats table that
 * GameCardItem.Init calls through InitStats. InitItem writes only the fields its matching case
 * lists, so any field not listed keeps its value, such as the true purchasable and sellable flags
 * Init sets first. HP and MP potions come in five tiers priced 200, 300, 550, 900 and 1500. At
 * each tier the MP potion restores a larger percentage than the HP potion.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Language;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    public static class GameCardItemHelper
    {
        /// <summary>
        /// Written as an extension method so callers can write itemType.IsItemAddedToInventory();
        /// it only forwards the call.
        /// </summary>
        public static bool IsItemAddedToInventory(this XQConsts.ItemCardTypes itemType)
        {
            return Engine.CardsHelper.IsItemAddedToInventory(itemType);
        }

        public static bool IsPotion(this XQConsts.ItemCardTypes itemType)
        {
            return Engine.CardsHelper.IsPotion(itemType);
        }

        /// <summary>
        /// Exactly nine types count as quest items; any other value, including a new quest type not
        /// added to this list, returns false.
        /// </summary>
        public static bool IsQuestItem(this XQConsts.ItemCardTypes itemType)
        {
            if (itemType == XQConsts.ItemCardTypes.QuestWoodLog)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestNecroBomb)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestLever)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestWayStonePiece)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestRubyRing)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestEmeraldNecklace)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestSpellBook)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestHorn)
            {
                return true;
            }
            if (itemType == XQConsts.ItemCardTypes.QuestMap)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SfxName is set only for potions, so scrolls, gold, arcane stones and unlisted types keep
        /// a null sound name.
        /// </summary>
        public static void InitItem(GameCardItem item, int goldAmount)
        {
            switch (item.ItemType)
            {
                // === HP POTIONS ===
                case XQConsts.ItemCardTypes.PotionHP01:
                    //default					
                    item.GoldCost = 200;
                    // HP tiers restore 10, 15, 20, 30 and 50 percent of life; MinLevelPct falls
                    // with each tier, while MaxLevelPct peaks at tier 3.
                    item.MinLevelPct = 35;
                    item.MaxLevelPct = 10;
					item.SfxName = "PotionHp";
                    // A positive value here makes GetCardDescription use the life-restore text
                    // with this number.
                    item.IncreaseLifePointsPct = 10;
                    break;
                case XQConsts.ItemCardTypes.PotionHP02:
                    item.GoldCost = 300;
                    item.MinLevelPct = 25;
                    item.MaxLevelPct = 20;
					item.SfxName = "PotionHp";
                    item.IncreaseLifePointsPct = 15;
                    break;
                case XQConsts.ItemCardTypes.PotionHP03:
                    item.GoldCost = 550;
                    item.MinLevelPct = 13;
                    item.MaxLevelPct = 30;
					item.SfxName = "PotionHp";
                    item.IncreaseLifePointsPct = 20;
                    break;
                case XQConsts.ItemCardTypes.PotionHP04:
                    item.GoldCost = 900;
                    item.MinLevelPct = 8;
                    item.MaxLevelPct = 18;
					item.SfxName = "PotionHp";
                    item.IncreaseLifePointsPct = 30;
                    break;
                case XQConsts.ItemCardTypes.PotionHP05:
                    item.GoldCost = 1500;
                    item.MinLevelPct = 3;
                    item.MaxLevelPct = 7;
					item.SfxName = "PotionHp";
                    item.IncreaseLifePointsPct = 50;
                    break;

                // === MP POTIONS ===
                case XQConsts.ItemCardTypes.PotionMP01:
                    //default
                    item.GoldCost = 200;
                    // MP tiers restore 15, 25, 35, 45 and 60 percent; tiers 3 and 4 use
                    // MinLevelPct 15 and 10, not the HP values 13 and 8.
                    item.MinLevelPct = 35;
                    item.MaxLevelPct = 10;
					item.SfxName = "PotionMp";
                    item.IncreaseMagicPointsPct = 15;
                    break;
                case XQConsts.ItemCardTypes.PotionMP02:
                    item.GoldCost = 300;
                    item.MinLevelPct = 25;
                    item.MaxLevelPct = 20;
					item.SfxName = "PotionMp";
                    item.IncreaseMagicPointsPct = 25;
                    break;
                case XQConsts.ItemCardTypes.PotionMP03:
                    item.GoldCost = 550;
                    item.MinLevelPct = 15;
                    item.MaxLevelPct = 30;
					item.SfxName = "PotionMp";
                    item.IncreaseMagicPointsPct = 35;
                    break;
                case XQConsts.ItemCardTypes.PotionMP04:
                    item.GoldCost = 900;
                    item.MinLevelPct = 10;
                    item.MaxLevelPct = 18;
					item.SfxName = "PotionMp";
                    item.IncreaseMagicPointsPct = 45;
                    break;
                case XQConsts.ItemCardTypes.PotionMP05:
                    item.GoldCost = 1500;
                    item.MinLevelPct = 3;
                    item.MaxLevelPct = 7;
					item.SfxName = "PotionMp";
                    item.IncreaseMagicPointsPct = 60;
                    break;

                // === SCROLLS ===
                case XQConsts.ItemCardTypes.ScrollOfTeleportation:
                    //default
                    item.GoldCost = 500;
                    item.MinLevelPct = 10;
                    item.MaxLevelPct = 10;
                    // Sets no restore percentage, so the description falls through to the
                    // return-to-base text.
                    item.ReturnToBase = true;
                    break;
                case XQConsts.ItemCardTypes.GoldCoins:
                    item.IsSellable = false;
                    item.IsPurchasable = false;
                    // Gold takes the amount unchanged, even when it is 0 or negative; no GoldCost
                    // is set for it here.
                    item.IncreaseGold = goldAmount;
                    break;
                case XQConsts.ItemCardTypes.ArcaneStone:
                    // Only the trade flags change; an arcane stone gets no gold amount and no
                    // effect.
                    item.IsSellable = false;
                    item.IsPurchasable = false;
                    break;
                default:
                    // Other types keep their IncreaseGold unless a positive amount is passed, so
                    // Init() with a stored 0 leaves it at 0.
                    if (goldAmount > 0)
                    {
                        item.IncreaseGold = goldAmount;
                    }
                    break;
            }
        }
    }
}
