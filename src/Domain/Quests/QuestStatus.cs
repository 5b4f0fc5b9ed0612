/*
 * Persisted progress of one quest: its id, completed tasks, completed locations, killed focus
 * objects and opened objects. The static quest definition is attached in Info after loading and is
 * never serialized.
 */
using Newtonsoft.Json;
using Zenvodor.XQuestARPG1.Engine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
    public class QuestStatus
    {
        public QuestStatus()
        {
            CompletedTasks = new List<CompletedQuestTaskStatus>();
            CompletedLocations = new List<string>();
            FocusObjectsKilled = new List<string>();
            ObjectsOpened = new List<QuestOpenable>();
        }

        [JsonProperty("qid")]
        public string QuestId{ get; set; }

        [JsonProperty("qct")]
        public List<CompletedQuestTaskStatus> CompletedTasks{ get; set; }

        [JsonProperty("qll")]
        public List<string> CompletedLocations{ get; set; }

        [JsonProperty("fspw")]
        public List<string> FocusObjectsKilled{ get; set; }

        [JsonProperty("brk")]
        public List<QuestOpenable> ObjectsOpened{ get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public QuestInfo Info{ get; set; }

        /// <summary>
        /// The next task id is one past the highest completed TaskId, so completed 0, 1 and 3 give
        /// 4. It returns 0 when Info or Info.Tasks is null or nothing is completed.
        /// </summary>
        public int GetFirstIncompleteTaskId()
        {
            if (Info != null && Info.Tasks != null && CompletedTasks != null && CompletedTasks.Count > 0)
            {
                return CompletedTasks.Max(x => x.TaskId) + 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
