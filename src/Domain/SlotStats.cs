/*
 * Per-slot counters: tallies of watched ads in four int fields, and purchased products in
 * PurchasedIap with one entry per product id and a quantity. AddPurchasedIap keeps ids unique by
 * merging repeats, and GetIapTotalCount adds up the quantities.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zenvodor.XQuestARPG1.Domain
{
    public class SlotStats
    {
        public SlotStats()
        {
            this.PurchasedIap = new List<SlotStatsIapProduct>();
        }

        /// <summary>
        /// Does a linear search by ProductId using string equality. A repeat raises Quantity
        /// instead of adding a row, so adding a, a and b yields a:2 and b:1. A null list is
        /// recreated first.
        /// </summary>
        public void AddPurchasedIap(string productId)
        {
            if(this.PurchasedIap == null)
            {
                this.PurchasedIap = new List<SlotStatsIapProduct>();
            }
            bool found = false;
            for(int i = 0; i < this.PurchasedIap.Count; i++)
            {
                if(this.PurchasedIap[i].ProductId == productId)
                {
                    this.PurchasedIap[i].Quantity += 1;
                    found = true;
                    break;
                }
            }
            if(!found)
            {
                this.PurchasedIap.Add(new SlotStatsIapProduct()
                {
                    ProductId = productId,
                    Quantity = 1
                });
            }
        }

        /// <summary>
        /// Sums quantities rather than entries, so a:2 and b:1 give 3; a null list gives 0.
        /// </summary>
        public int GetIapTotalCount()
        {
            int result = 0;
            if(this.PurchasedIap != null)
            {
                for(int i = 0; i < this.PurchasedIap.Count; i++)
                {
                    result += this.PurchasedIap[i].Quantity;
                }
            }
            return result;
        }

        [JsonProperty("qr")]
        public int WatchedQuestCompletedAds;

        [JsonProperty("ar")]
        public int WatchedActCompletedAds;

        [JsonProperty("gr")]
        public int WatchedInGameCompletedAds;

        [JsonProperty("stda")]
        public int WatchedStandardAds;

        [JsonProperty("piap")]
        public List<SlotStatsIapProduct> PurchasedIap;
    }
    
    /// <summary>
    /// One purchased product and how many times it was bought.
    /// </summary>
    public class SlotStatsIapProduct
    {
        public SlotStatsIapProduct()
        { 
        }

        [JsonProperty("pid")]
        public string ProductId { get; set; }

        [JsonProperty("pq")]
        public int Quantity { get; set; }
    }
}
