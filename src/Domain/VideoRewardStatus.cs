/*
 * Bonus gold and arcanes granted for a rewarded video, tied to a location and a quest.
 */
using Newtonsoft.Json;

namespace Zenvodor.XQuestARPG1.Domain
{
    public class VideoRewardStatus
    {
        [JsonProperty("vld")]
        public string LocationId;

        [JsonProperty("vqd")]
        public string QuestId;

        [JsonProperty("vg")]
        public int BonusGold;

        [JsonProperty("va")]
        public int BonusArcanes;

        public VideoRewardStatus()
        { 
        }

        /// <summary>
        /// Equality looks only at QuestId, so two rewards for one quest match even when their
        /// bonuses differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj is VideoRewardStatus && ((VideoRewardStatus)obj).QuestId == this.QuestId;
        }
    }
}
