/*
 * Summary of a save slot: id, save type, hero, location, active quest, difficulty, save time and
 * total play time. FileName is what SaveSlotStatus uses to find the slot's full file in the svs
 * storage folder.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using System;

namespace Zenvodor.XQuestARPG1.Domain.Status
{
    public class SaveSlotInfo
    {
        [JsonProperty("ssid")]
        public string SlotId;

        [JsonProperty("st")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.SlotSaveTypes SaveType;

        [JsonProperty("sshh")]
        public Hero Hero;

        [JsonProperty("ssll")]
        public string LocationId;

        [JsonProperty("ssqa")]
        public QuestStatus ActiveQuest;

        [JsonProperty("ssdf")]
        public int GameDifficulty;

        [JsonProperty("ssfn")]
        public string FileName;

        [JsonProperty("ssst")]
        public DateTime SaveTime;

        [JsonProperty("sstptt")]
        public long TotalPlayTimeTicks;

        public SaveSlotInfo()
        { 
        }

        /// <summary>
        /// Calls Hero.Init, so Hero must already be set; the constructor does not set it.
        /// </summary>
        public void Init()
        {
            this.Hero.Init();
        }
    }
}
