/*
 * Persisted progress of the current quest task: its id, a running quantity and a list of counted
 * item ids, plus the unsaved task definition in Info.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
    public class QuestTaskStatus
    {
        public QuestTaskStatus()
        {
            TaskCounterItemIds = new List<int>();
        }

        [JsonProperty("tid")]
        public int TaskId{ get; set; }

        [JsonProperty("tq")]
        public int CurrentQuantity{ get; set; }

        [JsonProperty("tsf")]
        public List<int> TaskCounterItemIds{ get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public QuestTaskInfo Info{ get; set; }

        /// <summary>
        /// Read-only pass-through to Info.TaskCode, which is null until Info is attached.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string TaskCode
        {
            get
            {
                return Info != null ? Info.TaskCode : null;
            }
        }
    }
}
