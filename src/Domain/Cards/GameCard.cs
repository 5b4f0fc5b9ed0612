using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    /// <summary>
    /// Base of the game cards (equipment, items, spells): identity, texts, costs and shop flags.
    /// Only the card id is saved; the rest is computed again by each card's Init.
    /// </summary>
    public abstract class GameCard
    {
        /// <summary>
        /// Unique id of this card, kept in saves to link equipped cards with the inventory ones
        /// </summary>
        [JsonProperty("aci")]
        public string AssignedCardId;

        /// <summary>
        /// These fields are kept out of JSON and XML, so they must be set again after loading.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string Name;

        [XmlIgnore]
        [JsonIgnore]
        public string Description;

        [XmlIgnore]
        [JsonIgnore]
        public string NextLevelDescription;

        [XmlIgnore]
        [JsonIgnore]
        public string PrefabName;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsPurchasable;

        [XmlIgnore]
        [JsonIgnore]
        public bool IsSellable;

        /// <summary>
        /// Drop chance (pct) at the lowest level
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int MinLevelPct;

        /// <summary>
        /// Drop chance (pct) at the highest level
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int MaxLevelPct;

        protected int _goldCost;

        /// <summary>
        /// Each new card gets a fresh id. Deserialization overwrites it with the saved "aci".
        /// </summary>
        protected GameCard()
        {
            this.AssignedCardId = Guid.NewGuid().ToString();
        }

        [XmlIgnore]
        [JsonIgnore]
        public int GoldCost
        {
            // The getter goes through GetGoldCost, which a subclass may override, so the value
            // read back can differ from the value set.
            get { return GetGoldCost(); }
            set { _goldCost = value; }
        }

        protected virtual int GetGoldCost()
        {
            return _goldCost;
        }

        public abstract string GetImageFileNameNoPath();

        /// <summary>
        /// If formatting throws, e.g. "{0} gold" with no arguments, the text comes back
        /// unformatted.
        /// </summary>
        protected string FormatString(string value, params object[] parameters)
        {
            try
            {
                return String.Format(value, parameters);
            }
            catch
            { }
            return value;
        }
    }
}
