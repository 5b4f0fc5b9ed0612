/*
 * Saved state of one merchant: a generated id, where it appears, a level, and the equipment and
 * item cards it sells.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class MerchantStatus
  {
    public MerchantStatus()
    {
      // Each new instance gets a fresh GUID string, and Equals compares this id alone.
      this.MerchantId = System.Guid.NewGuid().ToString();
      this.Equipments = new List<GameCardEquipment>();
      this.Items = new List<GameCardItem>();
    }

    [JsonProperty("i")]
    public string MerchantId;

    [JsonProperty("lid")]
    public string LocationId;

    [JsonProperty("qid")]
    public string QuestId;

    [JsonProperty("clvl")]
    public int CharLevel;

    [JsonProperty("me")]
    public List<Domain.Cards.GameCardEquipment> Equipments;

    [JsonProperty("mi")]
    public List<Domain.Cards.GameCardItem> Items;

    public override bool Equals(object obj)
    {
      return obj != null && obj is MerchantStatus && (((MerchantStatus)obj).MerchantId == this.MerchantId);
    }

    /// <summary>
    /// Fills null lists so the loops below can run, then initialises each non-null card; null
    /// entries are left in the lists.
    /// </summary>
    public void Init()
    {
      if (this.Equipments == null) this.Equipments = new List<GameCardEquipment>();
      if (this.Items == null) this.Items = new List<GameCardItem>();

      foreach (var equip in Equipments)
      {
        if (equip != null) equip.Init();
      }
      foreach (var item in Items)
      {
        if (item != null)
          item.Init();
      }
    }
  }
}
