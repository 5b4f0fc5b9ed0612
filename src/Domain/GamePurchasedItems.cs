/*
 * Keeps the player's in-app purchase record and a liked flag in one file under the settings
 * folder, encrypted through EncryptionHelper. Load reads, decrypts and deserializes the file,
 * falls back to an empty record when anything fails, and makes sure both lists are non-null. Each
 * Add or Set method changes the record and then writes it straight back through Save.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zenvodor.XQuestARPG1.Domain
{
  public class GamePurchasedItems
  {
    //JsonProperty CHANGE MUST BE AVOIDED
    private const string PREF_FOLDER = "settings";
    private const string PREF_NAME = "xqllmusics";

    public GamePurchasedItems()
    {
      this.IAPDurableProducts = new List<string>();
      this.IAPConsumableProducts = new List<GamePurchasedItem>();
    }

    [JsonProperty("ht")]
    public List<string> IAPDurableProducts
    {
      get;
      set;
    }

    [JsonProperty("te")]
    public List<GamePurchasedItem> IAPConsumableProducts
    {
      get;
      set;
    }

    [JsonProperty("tf")]
    public bool HasLikedFacebook
    {
      get;
      set;
    }

    public static GamePurchasedItems Load()
    {
      // Starting from a default record means a missing file, or an exception before
      // deserialization finishes, still yields usable empty data.
      GamePurchasedItems item = new GamePurchasedItems();
      try
      {
        if (StorageEngine.FileExists(PREF_FOLDER, PREF_NAME))
        {
          var info = StorageEngine.ReadFileBytes(PREF_FOLDER, PREF_NAME);
          string json = EncryptionHelper.DecryptFromBytes_AesToString(info);
          item = ObjectHelper<GamePurchasedItems>.JSonDeserialize(json);
        }
      }
      catch (System.Exception ex)
      {
        UnityEngine.Debug.Log("Error loading: " + ex);
      }

      // init if still null
      if (item == null)
      {
        item = new GamePurchasedItems();
      }

      // Stored data may lack either list; filling them here lets the Add methods append without
      // null checks.
      if (item.IAPDurableProducts == null) item.IAPDurableProducts = new List<string>();
      if (item.IAPConsumableProducts == null) item.IAPConsumableProducts = new List<GamePurchasedItem>();

      return item;
    }

    public void Save()
    {
      try
      {
        // The JSON is serialized first and then encrypted; Load reverses the same steps,
        // decrypting before it deserializes.
        string json = ObjectHelper<GamePurchasedItems>.JSonSerialize(this);
        var info = EncryptionHelper.EncryptToBytes_Aes(json);
        StorageEngine.WriteFile(PREF_FOLDER, PREF_NAME, info);
      }
      catch (System.Exception ex)
      {
        UnityEngine.Debug.LogError("Error saving: " + ex);
      }
    }

    /// <summary>
    /// Appends without checking for an existing entry, so the same product id can appear more than
    /// once. Save catches its own errors, so this catch only sees failures from Add.
    /// </summary>
    public void AddDurableProduct(string productId)
    {
      try
      {
        this.IAPDurableProducts.Add(productId);
        this.Save();
      }
      catch (System.Exception ex)
      {
        UnityEngine.Debug.Log("Error saving: " + ex);
      }
    }

    /// <summary>
    /// Each call records a separate consumable purchase with the gold and arcanes it granted, even
    /// when the product id repeats.
    /// </summary>
    public void AddConsumableItems(string productId, int goldQuantity, int arcanesQuantity)
    {
      try
      {
        this.IAPConsumableProducts.Add(new GamePurchasedItem() { ProductId = productId, GoldQuantity = goldQuantity, ArcanesQuantity = arcanesQuantity });
        this.Save();
      }
      catch (System.Exception ex)
      {
        UnityEngine.Debug.Log("Error saving: " + ex);
      }
    }

    public void SetHasLikedFacebook()
    {
      try
      {
        this.HasLikedFacebook = true;
        this.Save();
      }
      catch (System.Exception ex)
      {
        UnityEngine.Debug.Log("Error saving: " + ex);
      }
    }
  }

  public class GamePurchasedItem
  {
    public GamePurchasedItem()
    {
    }

    [JsonProperty("dor")]
    public string ProductId
    { get; set; }

    [JsonProperty("ytt")]
    public int GoldQuantity
    { get; set; }

    [JsonProperty("jgg")]
    public int ArcanesQuantity
    { get; set; }
  }
}
