/*
 * Serializable record of one openable object, identified by a location id and an object id, with a
 * flag saying whether it can be opened. JSON uses the short keys in the attributes, so renaming a
 * field keeps stored data readable but changing a key does not.
 */
using Newtonsoft.Json;

namespace Zenvodor.XQuestARPG1.Domain.Quests
{
    public class QuestOpenable
    {
        [JsonProperty("ld")]
        public string LocationId;

        [JsonProperty("od")]
        public int ObjectId;

        [JsonProperty("io")]
        public bool IsOpenable;

        public QuestOpenable()
        { 
        }

        public QuestOpenable(string locationId, int objectId, bool isOpenable)
        {
            this.LocationId = locationId;
            this.ObjectId = objectId;
            this.IsOpenable = isOpenable;
        }

        /// <summary>
        /// Equal only when the location, object id and openable flag all match; list calls such as
        /// Contains and Remove compare items this way.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is QuestOpenable)
            {
                QuestOpenable otherObject = (QuestOpenable)obj;
                return otherObject.LocationId == this.LocationId && otherObject.ObjectId == this.ObjectId && otherObject.IsOpenable == this.IsOpenable;
            }
            else
            {
                return false;
            }
        }
    }
}
