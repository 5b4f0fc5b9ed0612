using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Domain.Character
{
  /// <summary>
  /// The equipment worn by a character: one card (or null) per equipment slot, indexed by XQConsts.EquipSlots.
  /// </summary>
  public class CharEquipmentSlots
  {
    /// <summary>
    /// Replace makes Json.NET assign a new list instead of appending the saved entries to the list
    /// the constructor already padded with nulls, which would double its length.
    /// </summary>
    [JsonProperty("eqs", ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public List<GameCardEquipment> equips;

    public CharEquipmentSlots()
    {
      this.Init();
    }

    /// <summary>
    /// Makes sure there is one entry per slot (saves of older versions may have less) and initialises the equipped cards
    /// </summary>
    public void Init()
    {
      if (this.equips == null)
      {
        this.equips = new List<GameCardEquipment>();
      }
      int slotsCount = Enum.GetValues(typeof(XQConsts.EquipSlots)).Length;
      // Only pads, so a longer list keeps its extra entries. Get, Set and Remove index by
      // (int)slot and rely on this padding.
      while (this.equips.Count < slotsCount)
      {
        this.equips.Add(null);
      }
      this.equips.ForEach(x => x?.Init());
    }

    public GameCardEquipment Get(XQConsts.EquipSlots slot)
    {
      return this.equips[(int)slot];
    }

    public void Set(XQConsts.EquipSlots slot, GameCardEquipment equip)
    {
      this.equips[(int)slot] = equip;
    }

    public void Remove(XQConsts.EquipSlots slot)
    {
      this.equips[(int)slot] = null;
    }

    public bool Contains(GameCardEquipment equip)
    {
      return equip != null && this.equips.Contains(equip);
    }

    /// <summary>
    /// The equipped cards, empty slots left out
    /// </summary>
    public List<GameCardEquipment> GetAsList()
    {
      // Order follows slot order, so callers that take the first match get the lowest slot.
      return this.equips.Where(x => x != null).ToList();
    }
  }
}
