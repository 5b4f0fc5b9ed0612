/*
 * Builds item cards such as potions, scrolls and gold from an ItemCardTypes value. Each typed
 * constructor calls Init, which sets purchasable and sellable to true and then lets
 * GameCardItemHelper.InitItem fill cost, level percentages, sound and effect values for the type.
 * Only after that does Init derive the name and description from XCardsRes. Only ItemType and
 * IncreaseGold are written to JSON (as "it" and "ig"). Calling Init() with no arguments re-runs
 * the whole setup from those two values, which restores the ignored fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Language;
using System;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    /// <summary>
    /// Stores an affix type, a group name, a percentage and the given values array (by reference)
    /// exactly as passed.
    /// </summary>
    public class TmpAff
    {
        public XQConsts.EquipmentAffixesTypes Type;
        public string Group;
        public string[] Values;
        public float ValuePct;

        public TmpAff(XQConsts.EquipmentAffixesTypes type, string group, float valuePct, string[] values)
        {
            this.Type = type;
            this.Group = group;
            this.ValuePct = valuePct;
            this.Values = values;
        }
    }

    public class GameCardItem : GameCard
    {
        /// <summary>
        /// Item Type
        /// </summary>
        [JsonProperty("it")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.ItemCardTypes ItemType;

        [XmlIgnore]
        [JsonIgnore]
        public String SfxName { get; set; }

        /// <summary>
        /// Increase Gold Pts
        /// </summary>
        [JsonProperty("ig")]
        public int IncreaseGold;

        /// <summary>
        /// Items Count
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int ItemsCountUI;

        /// <summary>
        /// Teleport to base
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool ReturnToBase;

        /// <summary>
        /// Increase Life pts Pctg
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public float IncreaseLifePointsPct;

        /// <summary>
        /// Increase Magic pts Pctg
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public float IncreaseMagicPointsPct;

        /// <summary>
        /// Runs no setup, so name, description, cost and effects stay at defaults until Init() is
        /// called.
        /// </summary>
        public GameCardItem ()
		{

		}

        /// <summary>
        /// Chains with a gold amount of 0, so a GoldCoins item built this way gets IncreaseGold 0.
        /// </summary>
        public GameCardItem(XQConsts.ItemCardTypes itemType)
            : this(itemType, 0)
        {

        }

        public GameCardItem(XQConsts.ItemCardTypes itemType, int goldAmount)
        {
            this.ItemType = itemType;
            Init(goldAmount);
        }

        public GameCardItem(XQConsts.ItemCardTypes itemType, int goldAmount, String assignedCardId)
        {
            this.ItemType = itemType;
            this.AssignedCardId = assignedCardId;
            Init(goldAmount);
        }

        /// <summary>
        /// Reuses the stored IncreaseGold as the gold amount, so a GoldCoins item keeps its amount
        /// across re-initialisation.
        /// </summary>
        public void Init()
        {
            Init(this.IncreaseGold);
        }

        public void Init(int goldAmount)
        {
            //default
            this.IsPurchasable = true;
            // These defaults are set before InitStats so that InitItem can turn them off for
            // GoldCoins and ArcaneStone.
            this.IsSellable = true;

            // Must run before the name and description are built, because GetCardDescription reads
            // the effect percentages and ReturnToBase that InitItem sets.
            InitStats(goldAmount);

            this.Name = GetCardName();
            this.Description = GetCardDescription();
        }

        public override String GetImageFileNameNoPath()
        {
            // The image name is the bare enum name, e.g. "PotionHP01" with no folder or extension.
            return this.ItemType.ToString();
        }

        String GetCardName()
        {
			try
			{
	            String itemName = ItemType.ToString();
	            // Looks up "item" plus the enum name, e.g. "itemPotionHP01". If the lookup returns
	            // empty or throws, the enum name itself is used.
	            string name = XCardsRes.GetString("item" + itemName);
	            if (String.IsNullOrEmpty (name)) {
					name = this.ItemType.ToString ();
				}
	            return name;	
			}
			catch (Exception e) 
			{
				UnityEngine.Debug.LogError ("Error getting item name: " + e);
			}
			return this.ItemType.ToString ();
        }

        String GetCardDescription()
        {
			try 
			{			
	            // Only the first matching effect is described, in the order life, then magic, then
	            // return to base; items with none of these (gold, arcane stone) get an empty
	            // string.
	            if (this.IncreaseLifePointsPct > 0)
	            {
	                return FormatString(XCardsRes.GetString("itemEffectIncreaseLifePointsPct"), IncreaseLifePointsPct);
	            }
	            else if (this.IncreaseMagicPointsPct > 0)
	            {
	                return FormatString(XCardsRes.GetString("itemEffectIncreaseMagicPointsPct"), IncreaseMagicPointsPct);
	            }
	            else if (this.ReturnToBase)
	            {
	                return XCardsRes.GetString("itemEffectReturnToBase");
	            }
			}
			catch (Exception e) 
			{
				// A failed lookup is only logged here, and the method falls through to an empty
				// description.
				UnityEngine.Debug.Log ("Error getting item description: " + e);
			}
            return String.Empty;
        }
        
        protected void InitStats(int goldAmount)
        {
            //default
            GameCardItemHelper.InitItem(this, goldAmount);
        }

        [XmlIgnore]
        [JsonIgnore]
        public int SellCost
        {
            get
            {
                // Sell price is 15% of GoldCost, truncated, then rounded down to a multiple of 5:
                // 550 gives 82.5, then 82, then 80; 300 gives exactly 45; 200 gives 30.
                int sitemGoldCost = (int)((float)this.GoldCost * 0.15f);
                sitemGoldCost = sitemGoldCost - (sitemGoldCost % 5);
                return sitemGoldCost;
            }
        }
    }
}
