/*
 * Serializable record of one hired ally: where and in which quest it was hired, its gold and
 * arcanes cost, its level and its type.
 */
using Newtonsoft.Json;
using static Zenvodor.XQuestARPG1.Common.XQConsts;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class HiredAllyStatus
  {
    [JsonProperty("pld")]
    public string HireLocationId;

    [JsonProperty("qid")]
    public string HireQuestId;

    [JsonProperty("hcs")]
    public int HireGoldCost;

    [JsonProperty("has")]
    public int HireArcanesCost;

    [JsonProperty("hlv")]
    public int HireCharLevel;

    [JsonProperty("alt")]
    public AllyTypes AllyType;

    /// <summary>
    /// Equality looks only at AllyType, so two hires of the same ally type at different places
    /// compare equal in list searches.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj != null && obj is HiredAllyStatus && (((HiredAllyStatus)obj).AllyType == this.AllyType);
    }
  }
}
