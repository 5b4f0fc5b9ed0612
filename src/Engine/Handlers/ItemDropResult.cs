/*
 * Records the outcome of one item drop as a JSON object with short property names. ResultType says
 * whether nothing, a consumable or an equipment item was found, and the grouped fields below hold
 * that item's details.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Engine.Handlers
{
    public class ItemDropResult
    {
        [JsonProperty("rt")]
        public ResultTypes ResultType;

        [JsonProperty("fga")]
        public int FoundGoldAmount;
        [JsonProperty("faa")]
        public int FoundArcanesAmount;

        //Consumable types
        [JsonProperty("ct")]
        public XQConsts.ItemCardTypes FoundConsumableType;

        //Equipment types
        [JsonProperty("eqt")]
        public XQConsts.EquipCardTypes FoundEquipmentType;
        [JsonProperty("eqse")]
        public int FoundEquipmentSetNumber;
        [JsonProperty("eqii")]
        public bool FoundEquipmentIsUnidentified;
        [JsonProperty("eqgg")]
        public int FoundEquipmentAffixesSlots;
        [JsonProperty("eqaf")]
        public int FoundEquipmentAffixesCount;
        /// <summary>
        /// Rarity is written as the enum member's name, while the other enum fields use Json.NET's
        /// default numeric form.
        /// </summary>
        [JsonProperty("eqrr"), JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.EquipRarities FoundEquipmentRarity;

        public ItemDropResult()
        {
            ResultType = ResultTypes.Nothing;
        }

        public enum ResultTypes
        {
            Nothing,
            Consumable,
            Equipment
        }
    }
}
