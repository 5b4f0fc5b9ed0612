/*
 * Defines the in-app purchase catalog for Unity Purchasing and the rules that turn purchases into
 * game state. GetBuilder registers the four act packs and the bundle as non-consumables and the
 * six gold-and-arcanes packs as consumables, using the same id for every listed store. When a
 * consumable purchase completes, ApplyConsumableProduct looks up its gold and arcanes amounts,
 * adds them to the current save slot held by XQContext, then saves that slot. Store screens use
 * the title, description and price helpers, which prefer localized strings from XIAPRes and fall
 * back to store metadata, and the purchasability helpers, which hide packs already owned, covered
 * by the bundle or not yet reachable. ValidateRecepit checks receipts outside the editor and
 * reports each outcome as an analytics event.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.Language;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Every member is static, and the public constructor sets up no state.
    /// </summary>
    public class IAPHelper
    {
        public IAPHelper()
        {
        }

        /// <summary>
        /// Builds the purchasing configuration from the two id lists, so a product missing from
        /// GetProductsDurable or GetProductsConsumable is never registered with the stores.
        /// </summary>
        public static ConfigurationBuilder GetBuilder()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            List<string> iapProductsDurable = IAPHelper.GetProductsDurable();
            foreach (string iapProductId in iapProductsDurable)
            {
                // Each IDs entry pairs the product id with a store name, so the product keeps one
                // id on Google Play, the Mac App Store and WinRT alike.
                builder.AddProduct(iapProductId, ProductType.NonConsumable, new IDs()
                    {
                    { iapProductId, "GooglePlay" },
                    { iapProductId, "MacAppStore" },
                    { iapProductId, "WinRT" }
                    });
            }

            // The durable list variable is reused for the consumable ids, which here are only the
            // six gold packs.
            iapProductsDurable = IAPHelper.GetProductsConsumable(false);
            foreach (string iapProductId in iapProductsDurable)
            {
                builder.AddProduct(iapProductId, ProductType.Consumable, new IDs()
                    {
                    { iapProductId, "GooglePlay" },
                    { iapProductId, "MacAppStore" },
                    { iapProductId, "WinRT" }
                    });
            }

            return builder;
        }

        /// <summary>
        /// Credits a consumable purchase to the current slot; both lookups return 0 for unknown or
        /// durable ids, so those change nothing and trigger no save. Example: aql_gold_arcanes_std4
        /// adds 175000 gold and 35 arcanes, then saves once.
        /// </summary>
        public static void ApplyConsumableProduct(string productId)
        {
            int gold = IAPHelper.GetGoldByProduct(productId);
            if (gold > 0)
            {
                XQContext.Slot.PlayerGold += gold;
            }

            int arcanes = IAPHelper.GetArcanesByProduct(productId);
            if (arcanes > 0)
            {
                XQContext.Slot.PlayerArcanes += arcanes;
            }

            // Saving only when something was credited avoids a needless write; the slot is saved
            // with its own SaveType.
            if (gold > 0 || arcanes > 0)
            {
                XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);
            }
        }

        /// <summary>
        /// Durable ids come first, then the gold packs, giving ten entries with no duplicates
        /// because the two sets share no id.
        /// </summary>
        public static List<string> GetAllProducts(bool includeCustom = false)
        {
            List<string> productsAll = new List<string>();
            productsAll.AddRange(IAPHelper.GetProductsDurable());
            productsAll.AddRange(IAPHelper.GetProductsGoldConsumable(includeCustom));

            return productsAll;
        }

        /// <summary>
        /// Wraps the gold packs in a new list, so callers may change the result without affecting
        /// later calls.
        /// </summary>
        public static List<string> GetProductsConsumable(bool includeCustom = false)
        {
            List<string> productsAll = new List<string>();
            productsAll.AddRange(IAPHelper.GetProductsGoldConsumable(includeCustom));

            return productsAll;
        }

        /// <summary>
        /// Returns the list of IAP product ids by removing ads (purchasing this product would remove the ads, at least partially)
        /// </summary>
        public static List<string> GetProductsRemovingAds()
        {
            // All four durable products count as ad-removing, so this is the same list as
            // GetProductsDurable.
            return IAPHelper.GetProductsDurable();
        }
        
        /// <summary>
        /// A new list is built on each call, so removing entries from it cannot affect later
        /// lookups such as IsProductConsumable.
        /// </summary>
        public static List<string> GetProductsGoldConsumable(bool includeCustom = false)
        {
            List<string> lstConsumables = new List<string>();
            lstConsumables.Add("aql_gold_arcanes_std1");
            lstConsumables.Add("aql_gold_arcanes_std2");
            lstConsumables.Add("aql_gold_arcanes_std3");
            lstConsumables.Add("aql_gold_arcanes_std4");
            lstConsumables.Add("aql_gold_arcanes_std5");
            lstConsumables.Add("aql_gold_arcanes_std6");

            return lstConsumables;
        }

        /// <summary>
        /// The bundle aql_acts23_bundle sits alongside the three individual act packs;
        /// IsDurableProductPurchasable and RemovePurchasedProducts tie them together.
        /// </summary>
        public static List<string> GetProductsDurable()
        {
            List<string> lstProducts = new List<string>();
            lstProducts.Add("aql_act2pack");
            lstProducts.Add("aql_act3pack");
            lstProducts.Add("aql_act4pack");
            lstProducts.Add("aql_acts23_bundle");

            return lstProducts;
        }

        /// <summary>
        /// Returns an empty list, so IsProductCustom is false for every id.
        /// </summary>
        public static List<string> GetProductsCustom()
        {
            List<string> lstProducts = new List<string>();
            return lstProducts;
        }

        /// <summary>
        /// Anything not in the gold pack list counts as durable, including unknown or misspelled
        /// ids and null.
        /// </summary>
        public static bool IsProductDurable(string productId)
        {
            return (!IAPHelper.IsProductConsumable(productId));
        }

        /// <summary>
        /// Membership is an exact, case-sensitive match against the six gold pack ids.
        /// </summary>
        public static bool IsProductConsumable(string productId)
        {
            List<string> lstProducts = IAPHelper.GetProductsGoldConsumable(true);
            return lstProducts.Contains(productId);
        }

        public static bool IsProductCustom(string productId)
        {
            List<string> lstProducts = IAPHelper.GetProductsCustom();
            return lstProducts.Contains(productId);
        }

        /// <summary>
        /// Gold per pack, rising from 20000 for std1 to 700000 for std6; unknown ids give 0, which
        /// ApplyConsumableProduct treats as nothing to credit.
        /// </summary>
        public static int GetGoldByProduct(string productId)
        {
            if (productId == "aql_gold_arcanes_std1")
            {
                return 20000;
            }
            else if (productId == "aql_gold_arcanes_std2")
            {
                return 50000;
            }
            else if (productId == "aql_gold_arcanes_std3")
            {
                return 100000;
            }
            else if (productId == "aql_gold_arcanes_std4")
            {
                return 175000;
            }
            else if (productId == "aql_gold_arcanes_std5")
            {
                return 350000;
            }
            else if (productId == "aql_gold_arcanes_std6")
            {
                return 700000;
            }

            return 0;
        }

        /// <summary>
        /// Arcanes per pack, keyed by the same ids as GetGoldByProduct; for example std2 grants 15
        /// arcanes alongside its 50000 gold, and unknown ids give 0.
        /// </summary>
        public static int GetArcanesByProduct(string productId)
        {
            if (productId == "aql_gold_arcanes_std1")
            {
                return 5;
            }
            else if (productId == "aql_gold_arcanes_std2")
            {
                return 15;
            }
            else if (productId == "aql_gold_arcanes_std3")
            {
                return 20;
            }
            else if (productId == "aql_gold_arcanes_std4")
            {
                return 35;
            }
            else if (productId == "aql_gold_arcanes_std5")
            {
                return 65;
            }
            else if (productId == "aql_gold_arcanes_std6")
            {
                return 100;
            }

            return 0;
        }

        /// <summary>
        /// An empty or null localized result, whether from a missing key or a caught exception,
        /// falls through to the store title, which in turn becomes "???" when the store gives none.
        /// </summary>
        public static string GetProductTitle(Product product)
        {
            string productName = string.Empty;

            // try to pull from localization
            productName = IAPHelper.GetProductTitle(product.definition.id);            

            // default to original title in product    
            if (string.IsNullOrEmpty(productName))
            {
                productName = IAPHelper.GetOriginalProductTitle(product);
            }

            return productName;
        }

        /// <summary>
        /// Looks up the key "&lt;id&gt;_name"; any exception from the lookup is swallowed, so the
        /// result may be empty or null and callers test it with IsNullOrEmpty instead of catching.
        /// </summary>
        public static string GetProductTitle(string productId)
        {
            string productName = string.Empty;


            // try to pull from localization
            try
            {
                productName = Zenvodor.XQuestARPG1.Engine.Language.XIAPRes.ResourceManager.GetString(productId + "_name");
            }
            catch { }

            return productName;
        }

        private static string GetOriginalProductTitle(Product product)
        {
            // default to original title in product
            string productName = product.metadata.localizedTitle;

            if (string.IsNullOrEmpty(productName))
            {
                productName = "???";
            }
            else
            {
                // Testing IndexOf greater than 0, not 0 or more, keeps a title that starts with
                // "(" whole; a title such as "Act Pack (Game)" becomes "Act Pack".
                if (productName.IndexOf("(") > 0)
                {
                    // remove (App name) from title
                    productName = productName.Substring(0, productName.IndexOf("(")).Trim();
                }
            }

            return productName;
        }

        /// <summary>
        /// The short text comes from the key "&lt;id&gt;_desc", and the store description is used
        /// when that is empty or the lookup throws.
        /// </summary>
        public static string GetProductShortDescription(Product product)
        {
            string desc = string.Empty;

            string productId = product.definition.id;

            // try to pull from localization
            try
            {
                desc = Zenvodor.XQuestARPG1.Engine.Language.XIAPRes.GetString(productId + "_desc");
            }
            catch { }

            // default to product description
            if (string.IsNullOrEmpty(desc))
            {
                desc = IAPHelper.GetOriginalProductDesc(product);
            } 

            return desc;
        }

        /// <summary>
        /// Differs from the short variant only in the "_longdesc" key suffix, so without localized
        /// long text the same store description is shown.
        /// </summary>
        public static string GetProductLongDescription(Product product)
        {
            string desc = string.Empty;

            string productId = product.definition.id;

            // try to pull from localization
            try
            {
                desc = Zenvodor.XQuestARPG1.Engine.Language.XIAPRes.GetString(productId + "_longdesc");
            }
            catch { }

            // default to product description
            if (string.IsNullOrEmpty(desc))
            {
                desc = IAPHelper.GetOriginalProductDesc(product);
            }

            return desc;
        }

        /// <summary>
        /// "???" marks a missing store description so the store screen never shows a blank entry.
        /// </summary>
        private static string GetOriginalProductDesc(Product product)
        {
            string desc = product.metadata.localizedDescription;

            if (string.IsNullOrEmpty(desc))
            {
                desc = "???";
            }

            return desc;
        }

        /// <summary>
        /// Prefers the store's formatted price string; otherwise formats the decimal price with at
        /// most two decimals and appends the ISO code with no space, so 4.5 in EUR becomes
        /// "4.5EUR".
        /// </summary>
        public static string GetProductPrice(Product product)
        {
            // default to currency if local string is empty
            if (string.IsNullOrEmpty(product.metadata.localizedPriceString))
            {
                return product.metadata.localizedPrice.ToString("0.##") + product.metadata.isoCurrencyCode;
            }

            return product.metadata.localizedPriceString;
        }

        /// <summary>
        /// Decides whether a durable pack should be offered. Consumables and unknown ids give
        /// false, owning the bundle hides the three act packs, and owning all three act packs hides
        /// the bundle. Act 3 needs act 2 first and act 4 needs act 3 first; otherwise a pack is
        /// offered until owned. Example: with only aql_act2pack owned, act3pack is true, act4pack
        /// false, act2pack false and the bundle true.
        /// </summary>
        public static bool IsDurableProductPurchasable(string productId)
        {
            try
            {
                List<string> lstDurable = IAPHelper.GetProductsDurable();
                if (!lstDurable.Contains(productId))
                {
                    // do not do anything with consumables
                    return false;
                }

                if (XQContext.IsProductPurchased("aql_acts23_bundle"))
                {
                    // check if already purchased bundle
                    if (productId == "aql_act2pack" || productId == "aql_act3pack" || productId == "aql_act4pack")
                    {
                        // remove bundled items
                        return false;
                    }
                }

                
                // The bundle is hidden only when all three act packs are owned; owning just some
                // of them still leaves it offered.
                if (productId == "aql_acts23_bundle" && XQContext.IsProductPurchased("aql_act2pack") && XQContext.IsProductPurchased("aql_act3pack") && XQContext.IsProductPurchased("aql_act4pack"))
                {
                    // if all available acts packs are purchased, then remove bundle
                    return false;
                }

                // remove products if dependent indivitual packs are not unlocked
                if (productId == "aql_act3pack" && !XQContext.IsProductPurchased("aql_act2pack"))
                {
                    return false;
                }
                else if (productId == "aql_act4pack" && !XQContext.IsProductPurchased("aql_act3pack"))
                {
                    return false;
                }

                return (!XQContext.IsProductPurchased(productId));
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }

            return true;
        }

        /// <summary>
        /// Filters the caller's list in place, iterating backwards so removals do not shift the
        /// indexes still to visit. Bundle owners lose the three act packs even if they never bought
        /// them singly, then every id already owned is removed. On an exception the error is logged
        /// and the list keeps whatever removals were already made.
        /// </summary>
        public static void RemovePurchasedProducts(List<string> productsIds)
        {
            try
            {
                if (XQContext.IsProductPurchased("aql_acts23_bundle"))
                {
                    // check if already purchased bundle
                    for (int i = productsIds.Count - 1; i >= 0; i--)
                    {
                        if (productsIds[i] == "aql_act2pack" || productsIds[i] == "aql_act3pack" || productsIds[i] == "aql_act4pack")
                        {
                            productsIds.RemoveAt(i);
                        }
                    }
                }

                for (int i = productsIds.Count - 1; i >= 0; i--)
                {
                    if (XQContext.IsProductPurchased(productsIds[i]))
                    {
                        productsIds.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// Outside the Unity editor, checks the purchase receipt with a CrossPlatformValidator
        /// built from both store data sets and the app identifier; in the editor no check runs and
        /// no event is logged. Each path reports an analytics event carrying the ProductId.
        /// </summary>
        public static bool ValidateRecepit(PurchaseEventArgs e)
        {
            if (!Application.isEditor)
            {
                // Prepare the validator with the secrets we prepared in the Editor
                // obfuscation window.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                    AppleTangle.Data(), Application.identifier);

                try
                {
                    // Validate throws when a check fails, so reaching the next line means the
                    // receipt passed and IAPVerified is logged.
                    var result = validator.Validate(e.purchasedProduct.receipt);

                    string eventName = "IAPVerified";
                    Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                    eventParameters.Add("ProductId", e.purchasedProduct.definition.id);
                    AnalyticsHelper.LogEvent(eventName, eventParameters);
                }
                catch (IAPSecurityException)
                {
                    // If the purchase is deemed invalid, the validator throws an IAPSecurityException.

                    Zenvodor.XQuestARPG1.Utilities.LogHelper.LogDebug("IAP Invalid receipt, not unlocking content");

                    // A rejected receipt is logged as IAPInvalid, kept apart from other errors.
                    string eventName = "IAPInvalid";
                    Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                    eventParameters.Add("ProductId", e.purchasedProduct.definition.id);
                    AnalyticsHelper.LogEvent(eventName, eventParameters);
                }
                catch (Exception ex)
                {
                    // Any other failure during validation is logged with its details and reported
                    // as IAPInvalidGenError.
                    Zenvodor.XQuestARPG1.Utilities.LogHelper.LogDebug("IAP Validation error: " + ex);
                    string eventName = "IAPInvalidGenError";
                    Dictionary<string, object> eventParameters = new Dictionary<string, object>();
                    eventParameters.Add("ProductId", e.purchasedProduct.definition.id);
                    AnalyticsHelper.LogEvent(eventName, eventParameters);
                }
            }

            return true;
        }
    }
}
