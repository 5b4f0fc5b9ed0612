/*
 * Data-only record of a teleport target: location, quest and task ids, a position in PosX, PosY
 * and PosZ, and a UseCustomPosition flag stored beside it. It has no behavior; every member
 * serializes under its short JSON key.
 */
using Newtonsoft.Json;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
    public class TeleportStatus
    {
        public TeleportStatus()
        { 
        }

        [JsonProperty("lid")]
        public string LocationId{ get; set; }

        [JsonProperty("qd")]
        public string QuestId{ get; set; }

        [JsonProperty("td")]
        public int TaskId{ get; set; }

        [JsonProperty("ucpp")]
        public bool UseCustomPosition{ get; set; }

        [JsonProperty("px")]
        public float PosX{ get; set; }

        [JsonProperty("py")]
        public float PosY{ get; set; }

        [JsonProperty("pz")]
        public float PosZ{ get; set; }
    }
}
