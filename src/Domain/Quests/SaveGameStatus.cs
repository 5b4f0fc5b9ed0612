/*
 * Stores the hero's saved position as three float components and rebuilds a Unity Vector3 from
 * them on request; the vector itself is never stored.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
    public class SaveGameStatus
    {
        public SaveGameStatus()
        {

        }

        [JsonProperty("hpx")]
        public float HeroPosX{ get; set; }

        [JsonProperty("hpy")]
        public float HeroPosY{ get; set; }

        [JsonProperty("hpz")]
        public float HeroPosZ{ get; set; }

        public Vector3 GetHeroPosition()
        {
            return new Vector3(this.HeroPosX, this.HeroPosY, this.HeroPosZ);
        }
    }
}
