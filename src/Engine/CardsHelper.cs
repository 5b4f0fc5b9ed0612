/*
 * Static helpers for the card-based item system. They cover inventory rules, rich-text and colour
 * formatting for equipment, spells and stats, and filtered lists of the save slot's equipment for
 * repair, sale, identification, extraction and infusion. They also generate random loot and
 * merchant stock through one shared pipeline. GetAllEquipmentCards builds a fresh catalog that
 * includes extra set variants, candidates are filtered by a minimum-level window and by forbidden
 * categories, equippable candidates are given extra weight, and then affix slot and assigned
 * counts are rolled and turned into a rarity by GetEquipmentRarity. One merchant is cached in
 * XQContext.Slot.Merchants and is reused by GetMerchant only while its location, quest and level
 * still match. All randomness comes from XQGameContext.Rnd, and most text comes from XRes keys
 * built by joining a prefix to an enum member name, so renaming enum members changes which keys
 * are looked up.
 */
using System;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine.Language;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Holds no instance state: every member is static and works on arguments or on the shared
    /// XQContext and XQGameContext globals, so results depend on the current hero and save slot at
    /// call time.
    /// </summary>
    public class CardsHelper
    {
		/// <summary>
		/// Returns false for quest items and for GoldCoins and ArcaneStone, and true for every
		/// other item type. The quest check runs first, so GameCardItemHelper decides quest items
		/// before the two currency-like types are compared.
		/// </summary>
		public static bool IsItemAddedToInventory(XQConsts.ItemCardTypes itemType)
		{
			if (GameCardItemHelper.IsQuestItem(itemType)) return false;
			
			if (itemType == XQConsts.ItemCardTypes.GoldCoins || itemType == XQConsts.ItemCardTypes.ArcaneStone) return false;
			
			return true;
		}
		
        /// <summary>
        /// Lists the cards in XQContext.Equipments of the requested category that the hero is not
        /// wearing right now. An item is dropped when heroEquips.Contains finds it, so the result
        /// depends on how GameCardEquipment compares for equality.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetEquippableEquipments(XQConsts.EquipCategories category)
        {
            // The hero's equipped slots are read once into a list before filtering, so the
            // per-item Contains test inside the Where lambda does not re-query the slots for every
            // candidate.
            System.Collections.Generic.List<GameCardEquipment> heroEquips = XQContext.Hero.EquipmentSlots.GetAsList();
			System.Collections.Generic.List<GameCardEquipment> filtered = XQContext.Equipments.Where(x => x.EquipmentCategory == category && !heroEquips.Contains(x)).ToList();
			
            return filtered;
        }

        /// <summary>
        /// Maps each rarity to a fixed opaque Color32 (alpha 255), which Unity converts implicitly
        /// to the Color return type. Each rarity from B_Uncommon to F_Unique has its own colour.
        /// </summary>
        public static UnityEngine.Color GetColorByRarity(XQConsts.EquipRarities rarity)
        {
            if (rarity == XQConsts.EquipRarities.B_Uncommon) return new UnityEngine.Color32(233, 233, 45, 255);
			
			if (rarity == XQConsts.EquipRarities.C_Rare) return new UnityEngine.Color32(85, 255, 68, 255);
			
			if (rarity == XQConsts.EquipRarities.D_Heroic) return new UnityEngine.Color32(39, 134, 240, 255);
			
			if (rarity == XQConsts.EquipRarities.E_Legendary) return new UnityEngine.Color32(236, 64, 64, 255);
			
            if (rarity == XQConsts.EquipRarities.F_Unique) return new UnityEngine.Color32(178, 94, 233, 255);
			
			// Default colour for A_Common and for any rarity value not tested above.
			return new UnityEngine.Color32(228, 228, 228, 255);
        }

        /// <summary>
        /// The lookup key is "rarity" followed by the enum member name, for example "rarityC_Rare"
        /// for C_Rare, so the resource table must hold one entry per enum member.
        /// </summary>
        public static string GetRarityName(XQConsts.EquipRarities rarity)
        {
            return XRes.GetString("rarity" + rarity.ToString());
        }

        /// <summary>
        /// Builds a new list on every call, so a caller may reorder or edit it freely. The five
        /// player categories are added in a fixed order, and SpellCategories.enemy is not included.
        /// </summary>
        public static System.Collections.Generic.List<XQConsts.SpellCategories> GetSpellCategories()
        {
            System.Collections.Generic.List<XQConsts.SpellCategories> list = new System.Collections.Generic.List<XQConsts.SpellCategories>();
            list.Add(XQConsts.SpellCategories.wrath);
            list.Add(XQConsts.SpellCategories.elemental);
            list.Add(XQConsts.SpellCategories.holy);
            list.Add(XQConsts.SpellCategories.ranger);
            list.Add(XQConsts.SpellCategories.masteries);

            return list;
        }
		
        public static string GetSpellCategoryName(XQConsts.SpellCategories category)
        {
            // The enemy category returns the literal "?" without a resource lookup, so no
            // "spellCategory_enemy" key is needed.
            if (category == XQConsts.SpellCategories.enemy) return "?";
			
			// Every other category uses the key "spellCategory_" plus the member name, for example
			// "spellCategory_holy".
			return XRes.GetString("spellCategory_" + category.ToString());
        }

        /// <summary>
        /// Gives the nine equipment categories sort keys 0 to 8 in the order Weapon, Shield, Body,
        /// Head, Gloves, Lower, Boots, Accessories, Belt. This order differs from
        /// GetEquipmentCategories, which lists Body before Shield and Gloves before Head.
        /// </summary>
        public static int GetEquipmentCategorySortIndex(XQConsts.EquipCategories equipCategory)
        {
            if (equipCategory == XQConsts.EquipCategories.Weapon) return 0;
			if (equipCategory == XQConsts.EquipCategories.Shield) return 1;
            if (equipCategory == XQConsts.EquipCategories.Body) return 2;
			if (equipCategory == XQConsts.EquipCategories.Head) return 3;
			if (equipCategory == XQConsts.EquipCategories.Gloves) return 4;
			if (equipCategory == XQConsts.EquipCategories.Lower) return 5;
			if (equipCategory == XQConsts.EquipCategories.Boots) return 6;
			if (equipCategory == XQConsts.EquipCategories.Accessories) return 7;
			if (equipCategory == XQConsts.EquipCategories.Belt) return 8;

            // Any category not listed gets 99, so it sorts after all known categories instead of
            // colliding with one of them.
            return 99;
        }

        /// <summary>
        /// Takes the category's spells from GameCardSpellHelper and overlays the hero's learned
        /// state onto those with a matching SpellType. Spells the hero lacks keep the values they
        /// came with, and IsEquipped is never cleared here. When currentHero.Spells is null, the
        /// list is returned exactly as the helper produced it.
        /// </summary>
        public static System.Collections.Generic.List<GameCardSpell> GetHeroSpellTree(Hero currentHero, XQConsts.SpellCategories category)
        {
            System.Collections.Generic.List<GameCardSpell> list = GameCardSpellHelper.GetSpellsByCategory(category);

            // Only the hero's spell list is null-checked. currentHero itself must be non-null,
            // because the property is read before any other test.
            if (currentHero.Spells != null)
            {
                foreach (GameCardSpell spell in list)
                {
                    // Linear search per spell, so the cost is category size times hero spell
                    // count. If the hero holds two spells of one type, only the first found
                    // supplies the values.
                    GameCardSpell firstOrDefault = currentHero.Spells.Where(x => x.SpellType == spell.SpellType).FirstOrDefault();
                    if (firstOrDefault != null)
                    {
                        // Level, cooldown and button binding are copied from the hero's instance,
                        // and IsEquipped marks the spell as learned for the tree display.
                        spell.SpellLevel = firstOrDefault.SpellLevel;
                        spell.CurrentCooldown = firstOrDefault.CurrentCooldown;
                        spell.ButtonBinding = firstOrDefault.ButtonBinding;
                        spell.IsEquipped = true;
                        // Init runs after SpellLevel has been set, so anything it derives from the
                        // level follows the hero's level rather than the card's default.
                        spell.Init();
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a preview card one level above the given spell, or returns null when the spell is
        /// already at MaxSpellLevel. For example, level 3 with a maximum of 5 yields a new card at
        /// level 4, and level 5 yields null. The input card itself is never changed.
        /// </summary>
        public static GameCardSpell GetSpellNextLevel(GameCardSpell item)
        {
            if (item.SpellLevel < item.MaxSpellLevel)
            {
                GameCardSpell spellNextLevel = new GameCardSpell(item.SpellType);
                spellNextLevel.SpellLevel = item.SpellLevel + 1;
                // Init runs after the level is raised so derived values match the new level.
                // ButtonBinding is set after Init so the preview keeps the original binding;
                // cooldown and IsEquipped are not carried over.
                spellNextLevel.Init();
                spellNextLevel.ButtonBinding = item.ButtonBinding;
                return spellNextLevel;
            }

            return null;
        }

        /// <summary>
        /// Builds a single requirement line listing only the non-zero stats among Str, Dex, Int and
        /// Con, in that order. Each stat is coloured by GetStatsText according to whether the
        /// hero's current value meets it. A null stats argument returns an empty string without
        /// touching hero, and all-zero stats also give an empty string.
        /// </summary>
        public static string GetStatsString(Hero hero, Domain.Character.StdStats stats)
        {
            string arg = string.Empty;
			
            if (stats != null)
            {
				// Current hero stats are fetched only when there is something to compare against,
				// and each requirement passes when heroStats is greater than or equal to it. For
				// example, Str 12 against a requirement of 12 counts as met.
				Domain.Character.StdStats heroStats = hero.GetCurrentStats();
				
                // Each present stat is followed by one space. With requirements Str 10 and Dex 5,
                // the result is the STR entry, a space, the DEX entry, and a trailing space that
                // is removed below.
                if (stats.Str != 0) arg = arg + GetStatsText(XRes.GetString("statsSTR"), stats.Str.ToString(), heroStats.Str >= stats.Str) + " ";
                if (stats.Dex != 0) arg = arg + GetStatsText(XRes.GetString("statsDEX"), stats.Dex.ToString(), heroStats.Dex >= stats.Dex) + " ";
                if (stats.Int != 0) arg = arg + GetStatsText(XRes.GetString("statsINT"), stats.Int.ToString(), heroStats.Int >= stats.Int) + " ";
                if (stats.Con != 0) arg = arg + GetStatsText(XRes.GetString("statsCON"), stats.Con.ToString(), heroStats.Con >= stats.Con) + " ";

                if (arg.Length > 0)
                {
                    // Strips the single trailing space left after the last appended entry. The
                    // Length check keeps Substring from getting a negative length when no stat was
                    // added.
                    arg = arg.Substring(0, arg.Length - 1);
                }
            }

            return arg;
        }

        /// <summary>
        /// Weapons omit the category word and show only their subcategory. Other categories show
        /// the localized category name and, when the subcategory is not None, " - " followed by the
        /// localized subcategory. A weapon with subcategory None therefore yields an empty string.
        /// </summary>
        public static string GetEquipmentCategoryName(GameCardEquipment equipment)
        {
			XQConsts.EquipCategories equipCategory = equipment.EquipmentCategory;
			XQConsts.EquipSubCategories equipSubCategory = equipment.EquipmentSubCategory;

            string categoryName = string.Empty;
            // The key is "equipCategory" plus the enum name, for example "equipCategoryBody".
            if (equipCategory != XQConsts.EquipCategories.Weapon) categoryName = XRes.GetString("equipCategory" + equipCategory.ToString());

            string subCategoryName = string.Empty;
            if (equipSubCategory != XQConsts.EquipSubCategories.None) subCategoryName = XRes.GetString("equipSubCategory" + equipSubCategory.ToString());

            // The separator is added only when both parts exist, so a weapon never starts with " -
            // ". Body armour with a subcategory reads "Body - Sub" in localized form.
            if (!string.IsNullOrEmpty(subCategoryName)) categoryName = categoryName + (string.IsNullOrEmpty(categoryName) ? string.Empty : " - ") + subCategoryName;

            return categoryName;
        }

        /// <summary>
        /// Builds multi-line affix text. First comes at most one category-specific line: block for
        /// shields, move speed for boots, or splash for weapons. Each such line ends in a newline.
        /// Then each suffix description follows, separated by newlines with none after the last.
        /// While the item is unidentified, the numeric parts here print as "???", and suffixes
        /// receive the same flag.
        /// </summary>
        public static string GetEquipAffixesDesc(GameCardEquipment equip)
        {
            string text = string.Empty;
			
			if (equip.EquipmentCategory == XQConsts.EquipCategories.Shield)
            {
                // The block line is printed only when GetBlockPct is positive. For a 15 percent
                // block it reads "15% <affixToBlock> 30 % <affixDamage>", with the 30 written into
                // the text as a fixed number.
                if (equip.GetBlockPct() > 0) text += ((!equip.IsUnidentified) ? equip.GetBlockPct().ToString() : "???") + "% " + XRes.GetString("affixToBlock") + " " + 30 + " % " + XRes.GetString("affixDamage") + Environment.NewLine;
            }
            else if (equip.EquipmentCategory == XQConsts.EquipCategories.Boots)
            {
                // Move speed carries a leading "+" when identified, for example "+10%". The "+" is
                // dropped together with the number when unidentified.
                if (equip.GetMoveSpeedPct() > 0) text += ((!equip.IsUnidentified) ? ("+" + equip.GetMoveSpeedPct()) : "???") + "% " + XRes.GetString("affixMovementSpeed") + Environment.NewLine;
            }
            else if (equip.EquipmentCategory == XQConsts.EquipCategories.Weapon)
            {
                // Splash is read straight from Effects.SplashPct rather than through a getter
                // method, as the shield and boots values are.
                if (equip.Effects.SplashPct > 0) text += ((!equip.IsUnidentified) ? equip.Effects.SplashPct.ToString() : "???") + "% " + XRes.GetString("affixSplashDamage") + Environment.NewLine;
            }

            // A null Suffixes list leaves only the category line, which itself may be empty, so
            // the method can return an empty string.
            if (equip.Suffixes != null)
            {
                for (int i = 0; i < equip.Suffixes.Count; i++)
                {
                    text += equip.Suffixes[i].GetDescription(equip.IsUnidentified);
                    // The newline is added only between suffixes, so text never ends with a blank
                    // line from the suffix section.
                    if (i < equip.Suffixes.Count - 1)
                    {
                        text += Environment.NewLine;
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Returns one Unity rich-text fragment naming the item's main stat: damage per second for
        /// weapons, armour class for the six armour categories, and "+N" inventory size for belts.
        /// Accessories and any unlisted category leave the value empty, and an empty value makes
        /// the method return an empty string.
        /// </summary>
        public static string GetEquipPrimaryAttributeDesc(GameCardEquipment equip)
        {
            string labelColor = "#a59b87";
            string valueColor = "#f0c064";
            string attributeName = string.Empty;
            string attributeValue = string.Empty;

            if (equip.EquipmentCategory == XQConsts.EquipCategories.Weapon)
            {
                attributeName = XRes.GetString("attrDAMAGE");
                // The "0.0" format keeps exactly one decimal place and rounds, so 12.345 prints as
                // "12.3", using the current culture's decimal separator.
                attributeValue = equip.GetDamagePerSecond().ToString("0.0");
            }
            else if (equip.EquipmentCategory == XQConsts.EquipCategories.Body ||
                     equip.EquipmentCategory == XQConsts.EquipCategories.Shield ||
                     equip.EquipmentCategory == XQConsts.EquipCategories.Gloves ||
                     equip.EquipmentCategory == XQConsts.EquipCategories.Head ||
                     equip.EquipmentCategory == XQConsts.EquipCategories.Boots ||
                     equip.EquipmentCategory == XQConsts.EquipCategories.Lower)
            {
                attributeName = XRes.GetString("attrARMOR");
                // Appending to the empty string converts the armour class to text whatever numeric
                // type GetArmorClass returns.
                attributeValue += equip.GetArmorClass();
            }
            else if (equip.EquipmentCategory == XQConsts.EquipCategories.Accessories)
            {
                attributeName = string.Empty;
                attributeValue = string.Empty;
            }
            else if (equip.EquipmentCategory == XQConsts.EquipCategories.Belt)
            {
                attributeName = XRes.GetString("attrINVENTORY");
                // Belts always produce a non-empty value, even "+0", so they always show an
                // inventory line.
                attributeValue = "+" + equip.Effects.IncreaseInventorySize;
            }

            // Whether anything is shown is decided by the value, not the name. The label is
            // followed by a space inside its colour tag so the label and the value stay apart.
            if (!string.IsNullOrEmpty(attributeValue)) return "<color=" + labelColor + ">" + attributeName + " </color><color=" + valueColor + ">" + attributeValue + "</color>";
			
            return string.Empty;
        }

        /// <summary>
        /// Formats "label: value" as rich text. The label always uses one fixed colour, and the
        /// value uses one colour when the requirement is met and another when it is not. Callers
        /// that only want plain display pass true.
        /// </summary>
        public static string GetStatsText(string label, string value, bool isRequirementMet)
        {
            return "<color=#8b846b>" + label + ": </color><color=" + (!isRequirementMet ? "#fa2727" : "#f0c064") + ">" + value + "</color>";
        }

        /// <summary>
        /// Equippable when the level gate passes and all four current stats are at or above
        /// RequiredStats. The level gate is waived when MinHeroLevel is 1 or less. For example,
        /// MinHeroLevel 10 with hero level 9 returns false whatever the stats are, while
        /// MinHeroLevel 1 is ignored even for a level-0 hero.
        /// </summary>
        public static bool IsEquipmentEquippable(GameCardEquipment item, Hero hero)
        {
            if (item.MinHeroLevel <= 1 || hero.CharLevel >= item.MinHeroLevel)
            {
                Domain.Character.StdStats heroStats = hero.GetCurrentStats();

                // Every stat must pass; a single shortfall, such as Dex 4 against a requirement of
                // 5, rejects the item.
                if (heroStats.Str >= item.RequiredStats.Str && heroStats.Dex >= item.RequiredStats.Dex && heroStats.Int >= item.RequiredStats.Int && heroStats.Con >= item.RequiredStats.Con)
                {
                    return true;
                }
            }
			
            return false;
        }

        /// <summary>
        /// Repair candidates are items that have durability at all (GetDurabilityMax above 0), are
        /// identified, and are below their maximum, sorted by GoldCost from low to high. Unlike
        /// GetSellableEquipments, this list does not remove the hero's worn slots.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetRepairableEquipments()
        {
            System.Collections.Generic.List<GameCardEquipment> list = XQContext.Slot.Equipments.Where(x => (x.GetDurabilityMax() > 0 && !x.IsUnidentified && x.Durability < x.GetDurabilityMax())).OrderBy(x => x.GoldCost).ToList();
			
            return list;
        }

        /// <summary>
        /// Sellable items from the slot, sorted by GoldCost from low to high, minus whatever the
        /// hero currently has in their equipment slots. The sort happens before the removal, so the
        /// remaining order is unchanged.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetSellableEquipments()
        {
            System.Collections.Generic.List<GameCardEquipment> list = XQContext.Slot.Equipments.Where(x => x.IsSellable).OrderBy(x => x.GoldCost).ToList();
			
            System.Collections.Generic.List<GameCardEquipment> heroEquips = XQContext.Hero.EquipmentSlots.GetAsList();
			
            foreach (GameCardEquipment equip in heroEquips)
            {
                // List.Remove drops only the first match and does nothing for worn items that are
                // not in the list, such as unsellable ones.
                list.Remove(equip);
            }

            return list;
        }

        /// <summary>
        /// Every unidentified item in the slot, sorted by GoldCost from low to high. Worn items are
        /// not filtered out here.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetUnidentifiedEquipments()
        {
            System.Collections.Generic.List<GameCardEquipment> list = XQContext.Slot.Equipments.Where(x => x.IsUnidentified).OrderBy(x => x.GoldCost).ToList();

            return list;
        }

        /// <summary>
        /// Affix extraction needs an identified item with at least one suffix; Suffixes.Count is
        /// read for every identified item in the slot.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetExtractableEquipments()
        {
            System.Collections.Generic.List<GameCardEquipment> list = XQContext.Slot.Equipments.Where(x => (!x.IsUnidentified && x.Suffixes.Count > 0)).OrderBy(x => x.GoldCost).ToList();
			
            return list;
        }

        /// <summary>
        /// Infusion needs a free affix slot. For example, 3 SuffixesSlots with 1 suffix qualifies,
        /// while 2 slots with 2 suffixes does not.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetInfusableEquipments()
        {
            System.Collections.Generic.List<GameCardEquipment> list = XQContext.Slot.Equipments.Where(x => (!x.IsUnidentified && x.SuffixesSlots > x.Suffixes.Count)).OrderBy(x => x.GoldCost).ToList();
			
            return list;
        }

        /// <summary>
        /// Lists the affixes stored in the slot whose Type is among the types
        /// GameCardEquipmentHelper allows for this equipment, kept in slot order without sorting.
        /// </summary>
        public static System.Collections.Generic.List<EquipmentAffix> GetInfusableAffixes(GameCardEquipment equip)
        {
            System.Collections.Generic.List<XQConsts.EquipmentAffixesTypes> compatibleAffixTypes = GameCardEquipmentHelper.GetAffixTypesByEquipment(equip);

            System.Collections.Generic.List<EquipmentAffix> list = XQContext.Slot.Affixes.Where(x => compatibleAffixTypes.Contains(x.Type)).ToList();

            return list;
        }

        /// <summary>
        /// Returns the equipment's own Suffixes list, not a filtered or new list, so changes a
        /// caller makes to it change the item.
        /// </summary>
        public static System.Collections.Generic.List<EquipmentAffix> GetExtractableAffixes(GameCardEquipment equip)
        {
            return equip.Suffixes;
        }

        /// <summary>
        /// Slot items flagged IsSellable, sorted by GoldCost from low to high.
        /// </summary>
        public static System.Collections.Generic.List<GameCardItem> GetSellableItems()
        {
            return XQContext.Slot.Items.Where(x => x.IsSellable).OrderBy(x => x.GoldCost).ToList();
        }
		
		/// <summary>
        /// Получение типа карты с рандомным лутом консумэйбла (зелья, свитки и тп)
        /// </summary>
        public static XQConsts.ItemCardTypes GetRandomConsumable(int difficultyLevel, bool isType2)
        {
            // Weighted random pick among the droppable consumables. Each type's weight is
            // interpolated linearly from its MinLevelPct at level 1 to its MaxLevelPct at level
            // 50, with difficulty capped at 50 and negative weights set to 0. For example, a card
            // with a minimum of 10 and a maximum of 59 at difficulty 25 weighs 10 + 49/49 × 24 =
            // 34, and its chance is that weight divided by the sum of all weights.
            XQConsts.ItemCardTypes[] dropTypes = GetDroppableConsumableCardsTypes();
			
			System.Collections.Generic.List<GameCardItem> temp = new System.Collections.Generic.List<GameCardItem>();
			
            foreach (XQConsts.ItemCardTypes t in dropTypes)
            {
                // The temporary cards, built with a second argument of 0, exist only so their
                // MinLevelPct and MaxLevelPct can be read. None of them is returned.
                temp.Add(new GameCardItem(t, 0));
            }
			
            float[] pctSums = new float[dropTypes.Length];
			
            for (int i = 0; i < dropTypes.Length; i++)
            {
                GameCardItem card = temp[i];
                // Levels above 50 reuse the level-50 weight. Levels below 1 extrapolate below
                // MinLevelPct, which is why the clamp to 0 follows.
                int level = Math.Min(difficultyLevel, 50);
                // The integer difference is cast to float before dividing by 49, so the step
                // between levels is not truncated. Level 1 gives exactly MinLevelPct and level 50
                // gives exactly MaxLevelPct.
                pctSums[i] = card.MinLevelPct + ((float)(card.MaxLevelPct - card.MinLevelPct) / 49f * (level - 1));
				
                if (pctSums[i] < 0) pctSums[i] = 0;
            }

            float fPercentSum = pctSums.Sum();
            // The roll falls in [0, sum) and is then matched against cumulative weights.
            float rlSpell = (float)(XQGameContext.Rnd.NextDouble() * fPercentSum);
            float rlSpellSum = 0;

            for (int i = 0; i < pctSums.Length; i++)
            {
                rlSpellSum += pctSums[i];
                // Strict less-than means a zero-weight entry can never match, because the running
                // sum does not grow past it. With weights [10, 0, 30] and a roll of 12, the
                // cumulative sums 10, 10 and 40 select index 2.
                if (rlSpell < rlSpellSum)
                {
                    return dropTypes[i];
                }
            }

            // Reached when no cumulative sum exceeds the roll, as when every weight is 0 (a roll
            // of 0 is not less than 0). It then falls back to a uniform pick over all types.
            int idx = XQGameContext.Rnd.Next(dropTypes.Length);
            return dropTypes[idx];
        }
		
		/// <summary>
        /// Получение типа карты с рандомным лутом экипировки (оружие, броня и тп)
        /// </summary>
        public static XQConsts.EquipCardTypes GetRandomDropEquipment(Hero hero, string locationId, bool isClass1, bool isClass2, bool isClass3, bool isClass4, ref int setNumber, ref int numOfAffixesSlots, ref int numOfAffixesAssigned, ref XQConsts.EquipRarities rarity, ref bool isUnidentified)
        {
            // The minimum-level window for candidate drops starts from the reward area level that
            // LevelHelper gives for this hero and location. The base window is [area - 30, area].
            int rewardAreaLevel = LevelHelper.GetRewardAreaLevel(hero, locationId);
			
			int minLevelMax = rewardAreaLevel;
            int minLevelMin = rewardAreaLevel - 30;
			
            // Higher classes widen the top by 2, 4 or 6 and narrow the bottom to area - 20, -15 or
            // -10. Flags are tested in the order 2, 3, 4, so the first true one wins. For example,
            // area 20 with class 3 gives a window of [5, 24]. Class 1, or no flag, keeps the base
            // window.
            if (isClass2) { minLevelMax += 2; minLevelMin = rewardAreaLevel - 20; }
			else if (isClass3) { minLevelMax += 4; minLevelMin = rewardAreaLevel - 15; }
			else if (isClass4) { minLevelMax += 6; minLevelMin = rewardAreaLevel - 10; }
			
			// Only the lower bound is capped. For example, area 60 with class 1 gives [30, 60],
			// which becomes [25, 60], so high-level areas can still drop items from level 25 up.
			if (minLevelMin > 25) minLevelMin = 25;
			
			// Higher classes exclude more categories: class 2 excludes boots and belts, class 3
			// also excludes shields, and class 4 also excludes accessories and lower armour.
			System.Collections.Generic.List<XQConsts.EquipCategories> forbiddenCategories = new System.Collections.Generic.List<XQConsts.EquipCategories>();
			
			if (isClass2)
			{
				forbiddenCategories.Add(XQConsts.EquipCategories.Boots);
				forbiddenCategories.Add(XQConsts.EquipCategories.Belt);
			}
			else if (isClass3)
			{
				forbiddenCategories.Add(XQConsts.EquipCategories.Boots);
				forbiddenCategories.Add(XQConsts.EquipCategories.Belt);
				forbiddenCategories.Add(XQConsts.EquipCategories.Shield);
			}
			else if (isClass4)
			{
				forbiddenCategories.Add(XQConsts.EquipCategories.Boots);
				forbiddenCategories.Add(XQConsts.EquipCategories.Belt);
				forbiddenCategories.Add(XQConsts.EquipCategories.Shield);
				forbiddenCategories.Add(XQConsts.EquipCategories.Accessories);
				forbiddenCategories.Add(XQConsts.EquipCategories.Lower);
			}

			System.Collections.Generic.List<GameCardEquipment> dropable = GetAllEquipmentCards();
			// Candidates must be purchasable, have MinHeroLevel inside the window, and belong to a
			// category that is not forbidden.
			dropable = dropable.Where(x => x.IsPurchasable && x.MinHeroLevel <= minLevelMax && x.MinHeroLevel >= minLevelMin && !forbiddenCategories.Contains(x.EquipmentCategory)).ToList();
			
			// When the window matches nothing, the level limits are dropped and only the
			// purchasable and category rules are kept.
			if (dropable.Count == 0) dropable = GetAllEquipmentCards().Where(x => x.IsPurchasable && !forbiddenCategories.Contains(x.EquipmentCategory)).ToList();
			
			// Equippability below is tested against CloneWithIncrement(1.2f) of the hero's stats
			// and against the area level, not against the hero's current stats or level.
			Domain.Character.CharStats heroStats = hero.Stats.CloneWithIncrement(1.2f);
			
			// Weighted selection by repetition: each candidate's index is added once, and an
			// equippable candidate is added 5, 8, 10 or 13 times in total for no class, class 2,
			// class 3 and class 4. For example, with class 3 and three candidates of which one is
			// equippable, the list holds 1 + 1 + 10 = 12 entries, giving that item a 10/12 chance.
			System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
			
			for (int i = 0; i < dropable.Count; i++)
			{
				int multiplier = 1;
				// Class flags are tested in the order 2, 3, 4. The final else covers class 1 and
				// calls with no class flag, which both get +4.
				if (dropable[i].IsEquippableBy(rewardAreaLevel, heroStats))
				{
					if (isClass2) multiplier += 7;
					else if (isClass3) multiplier += 9;
					else if (isClass4) multiplier += 12;
					else multiplier += 4;
				}
				
				for (int j = 1; j <= multiplier; j++) indexes.Add(i);
			}
			
			// A uniform pick from the expanded index list turns the repetition counts into the
			// weighted choice.
			int index = indexes[XQGameContext.Rnd.Next(indexes.Count)];
			
			// The chosen card comes from the freshly built catalog list, so calling InitAffixes on
			// it below changes no card held elsewhere.
			GameCardEquipment cardInstance = dropable[index];
			
			setNumber = cardInstance.SetNumber;
			
			// The Class1 pair bounds the number of affix slots, and the Class2 pair bounds how
			// many of those slots come already filled. Both start at 0, so with no class flag the
			// item gets no slots.
			int minAffixesSlot_Class1 = 0;
            int maxAffixesSlot_Class1 = 0;
            int minAffixesSlot_Class2 = 0;
            int maxAffixesSlot_Class2 = 0;
            numOfAffixesSlots = 0;
            numOfAffixesAssigned = 0;
			// Here class 1 is tested first, unlike the window and weighting steps above, which
			// ignore isClass1.
			if (isClass1)
            {
                minAffixesSlot_Class1 = 0;
                maxAffixesSlot_Class1 = 1;
                minAffixesSlot_Class2 = 0;
                maxAffixesSlot_Class2 = 0;
            }
            else if (isClass2)
            {
                minAffixesSlot_Class1 = 0;
                maxAffixesSlot_Class1 = 2;
                minAffixesSlot_Class2 = 0;
                maxAffixesSlot_Class2 = 1;
            }
            else if (isClass3)
            {
                minAffixesSlot_Class1 = 1;
                maxAffixesSlot_Class1 = 3;
                minAffixesSlot_Class2 = 1;
                maxAffixesSlot_Class2 = 2;
            }
            else if (isClass4)
            {
                minAffixesSlot_Class1 = 2;
                maxAffixesSlot_Class1 = 4;
                minAffixesSlot_Class2 = 2;
                maxAffixesSlot_Class2 = 3;
            }

            // Accessories ignore the class ranges: both counts are fixed at the card's
            // Effects.MaxAffixes.
            if (cardInstance.EquipmentCategory == XQConsts.EquipCategories.Accessories)
            {
                minAffixesSlot_Class1 = cardInstance.Effects.MaxAffixes;
                maxAffixesSlot_Class1 = cardInstance.Effects.MaxAffixes;
                minAffixesSlot_Class2 = cardInstance.Effects.MaxAffixes;
                maxAffixesSlot_Class2 = cardInstance.Effects.MaxAffixes;
            }
            else if (cardInstance.EquipmentCategory != XQConsts.EquipCategories.Weapon && cardInstance.EquipmentCategory != XQConsts.EquipCategories.Body)
            {
                if (isClass3)
                {
                    minAffixesSlot_Class1 = 1;
                    maxAffixesSlot_Class1 = 2;
                    minAffixesSlot_Class2 = 1;
                    maxAffixesSlot_Class2 = 2;
                }
                else if (isClass4)
                {
                    minAffixesSlot_Class1 = 2;
                    maxAffixesSlot_Class1 = 2;
                    minAffixesSlot_Class2 = 1;
                    maxAffixesSlot_Class2 = 2;
                }
            }

            if (maxAffixesSlot_Class1 > 0)
            {
                // Random.Next excludes its upper bound, hence the + 1. For example, a class 3
                // weapon rolls 1, 2 or 3 slots.
                numOfAffixesSlots = XQGameContext.Rnd.Next(minAffixesSlot_Class1, maxAffixesSlot_Class1 + 1);
            }

            // Filled affixes can never exceed the slot count, so the upper bound is clamped to the
            // rolled slots and the lower bound to that new upper bound. For example, a class 4
            // weapon that rolls 2 slots turns the 2 to 3 range into 2 to 2, so exactly 2 affixes
            // are assigned.
            if (maxAffixesSlot_Class2 > numOfAffixesSlots)
            {
                maxAffixesSlot_Class2 = numOfAffixesSlots;
            }

            if (minAffixesSlot_Class2 > maxAffixesSlot_Class2)
            {
                minAffixesSlot_Class2 = maxAffixesSlot_Class2;
            }

            if (maxAffixesSlot_Class2 > 0)
            {
                // When the clamped maximum is 0, such as when no slots were rolled,
                // numOfAffixesAssigned stays 0 and no random number is drawn.
                numOfAffixesAssigned = XQGameContext.Rnd.Next(minAffixesSlot_Class2, maxAffixesSlot_Class2 + 1);
            }

            // Sets up the slots and the filled affixes on the chosen card.
            cardInstance.InitAffixes(numOfAffixesSlots, numOfAffixesAssigned);
			
            // The base chance for the item to drop unidentified is 20 percent, and the same value
            // is set for every class below.
            int identificationPct = 20;

            if (isClass2)
            {
                identificationPct = 20;
            }
            else if (isClass3)
            {
                identificationPct = 20;
            }
            else if (isClass4)
            {
                identificationPct = 20;
            }

            float luckFactor = hero.GetCurrentLuckFactor();
            if (luckFactor > 0)
            {
                // Luck scales the chance down proportionally, and Convert.ToInt32 rounds to the
                // nearest integer, with halves going to the even number. For example, luck 0.5
                // gives 20 - 10 = 10, and luck 0.3 gives 20 - 6 = 14.
                identificationPct -= System.Convert.ToInt32(identificationPct * luckFactor);
            }

            // The floor keeps at least a 5 percent chance, so luck of 0.75 or more always ends at
            // 5.
            if (identificationPct < 5) identificationPct = 5;

            // The unidentified flag comes from XQGameContext.RndPct with the final percentage.
            isUnidentified = XQGameContext.RndPct(identificationPct);
			
			// Rarity is derived only from the two rolled counts, not from the catalog card's own
			// Rarity.
			rarity = GetEquipmentRarity(numOfAffixesSlots, numOfAffixesAssigned);
			
			// Callers receive the equipment type plus the ref outputs: set number, slot and filled
			// counts, rarity and the unidentified flag.
			return cardInstance.EquipmentType;
		}
		
		/// <summary>
		/// Concatenates every category's catalog in the fixed order Weapon, Body, Shield, Gloves,
		/// Head, Boots, Lower, Accessories, Belt. Each call constructs new card instances, so
		/// callers may change the returned cards without affecting later calls.
		/// </summary>
		public static System.Collections.Generic.List<GameCardEquipment> GetAllEquipmentCards()
        {
            System.Collections.Generic.List<GameCardEquipment> list = new System.Collections.Generic.List<GameCardEquipment>();

            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Weapon));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Body));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Shield));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Gloves));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Head));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Boots));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Lower));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Accessories));
            list.AddRange(GetAllEquipmentCards(XQConsts.EquipCategories.Belt));

            return list;
        }

        /// <summary>
        /// Builds new base cards for one category, then appends one extra card for each additional
        /// set a base card offers. A category with no branch below returns an empty list.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetAllEquipmentCards(XQConsts.EquipCategories equipCategory)
        {
            System.Collections.Generic.List<GameCardEquipment> list = new System.Collections.Generic.List<GameCardEquipment>();

            if (equipCategory == XQConsts.EquipCategories.Weapon)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Axe20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.AxeTH20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff15));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH20));

                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow18));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow19));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow20));
            }
            else if (equipCategory == XQConsts.EquipCategories.Shield)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield01));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield02));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield03));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield04));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield05));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield06));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield07));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield08));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield09));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Shield10));
            }
            else if (equipCategory == XQConsts.EquipCategories.Body)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyPoor1));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyFighter));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyChainmail));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyWolfArmor));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyHighElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyDarkElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyWanderer));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyRogue));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyRanger));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyLeather));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyPeasant));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyCleric));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyMage));
             
            }
            else if (equipCategory == XQConsts.EquipCategories.Lower)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerPoor1));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerFighter));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerChainmail));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerWolfArmor));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerHighElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerDarkElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerWanderer));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerRogue));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerRanger));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerLeather));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerPeasant));
            }
            else if (equipCategory == XQConsts.EquipCategories.Head)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadChainmail));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadWolfArmor));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadHighElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadDarkElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadWanderer));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadRanger));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadLeather));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadPeasant));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadCleric));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadMage));
            }
            else if (equipCategory == XQConsts.EquipCategories.Gloves)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesChainmail));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesWolfArmor));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesHighElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesDarkElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesRogue));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesRanger));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesLeather));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesCleric));
            }
            else if (equipCategory == XQConsts.EquipCategories.Boots)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsPoor1));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsFighter));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsChainmail));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWolfArmor));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsHighElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsDarkElf));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWanderer));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsRogue));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsRanger));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsLeather));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsPeasant));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsCleric));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsMage));
            }
            else if (equipCategory == XQConsts.EquipCategories.Belt)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt1));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt2));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt3));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt4));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt5));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt6));
            }
            else if (equipCategory == XQConsts.EquipCategories.Accessories)
            {
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory1));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory2));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory3));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory4));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory5));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory6));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory7));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory8));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory9));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory10));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory11));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory12));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory13));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory14));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory15));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory16));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory17));
                list.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Accessory18));
            }
			
			// i holds the count of base cards only, so the set variants appended inside the loop
			// are not visited again and the loop ends. For example, a card with AvailableSetsCount
			// 3 adds variants with set numbers 1 and 2 after all base cards.
			for (int i = list.Count, j = 0; j < i; j++) {
				GameCardEquipment gcEquip = list[j];
				// set 1 is default, start from set 2
				if (gcEquip.AvailableSetsCount > 1) {
					for (int k = 1; k < gcEquip.AvailableSetsCount; k++) {
						// Each variant keeps the base card's type and rarity and passes false as
						// the fourth argument, the same way GetMerchantEquipments builds its
						// cards.
						list.Add(new GameCardEquipment(gcEquip.EquipmentType, gcEquip.Rarity, k, false));
					}
				}
			}
			
            return list;
        }

        /// <summary>
        /// Returns a new array each call holding five HP potions, five MP potions and the
        /// teleportation scroll. The weighted pickers map positions in this array back to types, so
        /// its order decides which weight belongs to which type.
        /// </summary>
        public static XQConsts.ItemCardTypes[] GetDroppableConsumableCardsTypes()
        {
            XQConsts.ItemCardTypes[] temp = new XQConsts.ItemCardTypes[] {
				XQConsts.ItemCardTypes.PotionHP01, XQConsts.ItemCardTypes.PotionHP02, XQConsts.ItemCardTypes.PotionHP03, XQConsts.ItemCardTypes.PotionHP04, XQConsts.ItemCardTypes.PotionHP05,
				XQConsts.ItemCardTypes.PotionMP01, XQConsts.ItemCardTypes.PotionMP02, XQConsts.ItemCardTypes.PotionMP03, XQConsts.ItemCardTypes.PotionMP04, XQConsts.ItemCardTypes.PotionMP05,
				XQConsts.ItemCardTypes.ScrollOfTeleportation
			};
			
            return temp;
        }

        /// <summary>
        /// Returns the cached merchant for the location when its quest id matches and its level is
        /// within 1 of charLevel. For example, a merchant cached at level 10 is reused for levels 9
        /// to 11 and rebuilt at 12. A reused merchant is re-initialised through Init, and a rebuilt
        /// one replaces every cached merchant.
        /// </summary>
        public static MerchantStatus GetMerchant(string locationId, string questId, int charLevel)
        {
			// Only the first merchant with a matching LocationId is considered.
			MerchantStatus currentMerchant = XQContext.Slot.Merchants.Where(x => x.LocationId == locationId).FirstOrDefault();
			// QuestId uses string equality, so two null quest ids count as a match.
			if (currentMerchant != null && currentMerchant.QuestId == questId && Math.Abs(charLevel - currentMerchant.CharLevel) <= 1)
			{
				currentMerchant.Init();
				return currentMerchant;
			}

			// Clearing before adding leaves exactly one merchant in the slot, so moving to another
			// location always discards the previous stock.
			XQContext.Slot.Merchants.Clear();

			MerchantStatus newMerchant = CreateNewMerchant(locationId, questId, charLevel);
			XQContext.Slot.Merchants.Add(newMerchant);

			return newMerchant;
        }
		
		/// <summary>
		/// Fills a new merchant with its identity fields and fresh random equipment and
		/// consumables, both rolled at the given charLevel.
		/// </summary>
		private static MerchantStatus CreateNewMerchant(string locationId, string questId, int charLevel)
        {
			MerchantStatus merchant = new MerchantStatus();
			merchant.LocationId = locationId;
			merchant.QuestId = questId;
			merchant.CharLevel = charLevel;
			merchant.Equipments = GetMerchantEquipments(charLevel);
			merchant.Items = GetMerchantConsumables(charLevel);
			
			return merchant;
		}

        /// <summary>
        /// Rolls merchant consumables with the same level-interpolated weights as
        /// GetRandomConsumable, at the effective level charLevel + 10 capped at 50. It then adds
        /// five teleportation scrolls and sorts by ItemType. Unlike the loot picker, weights are
        /// not clamped at zero.
        /// </summary>
        public static System.Collections.Generic.List<GameCardItem> GetMerchantConsumables(int charLevel)
        {
            System.Collections.Generic.List<GameCardItem> list = new System.Collections.Generic.List<GameCardItem>();

            XQConsts.ItemCardTypes[] dropTypes = GetDroppableConsumableCardsTypes();
			
			System.Collections.Generic.List<GameCardItem> temp = new System.Collections.Generic.List<GameCardItem>();
            foreach (XQConsts.ItemCardTypes t in dropTypes)
            {
                temp.Add(new GameCardItem(t, 0));
            }

			// Stocks the merchant as if the hero were 10 levels higher. For example, charLevel 45
			// gives 55, which the Math.Min below caps at 50.
			int level = charLevel + 10;
			
            float[] pctSums = new float[dropTypes.Length];
			
            for (int i = 0; i < dropTypes.Length; i++)
            {
                GameCardItem card = temp[i];
                // The same formula as the loot picker: weight = Min + (Max - Min) / 49 × (level -
                // 1), so at effective level 50 every type uses its MaxLevelPct.
                pctSums[i] = card.MinLevelPct + ((float)(card.MaxLevelPct - card.MinLevelPct) / 49f * (Math.Min(level, 50) - 1));
            }

            float fPercentSum = pctSums.Sum();
			// Next(25, 41) gives 25 to 40 rolls inclusive, each adding at most one consumable.
			int count = XQGameContext.Rnd.Next(25, 41);
			
			for (int i = 0; i < count; i++)
            {
                float rlSpell = (float)(XQGameContext.Rnd.NextDouble() * fPercentSum);
                float rlSpellSum = 0;
				
				for (int j = 0; j < pctSums.Length; j++)
                {
					rlSpellSum += pctSums[j];
					// A roll that matches no cumulative weight adds nothing, as when every weight
					// is 0, so the final count can be lower than count.
					if (rlSpell < rlSpellSum)
					{
						// Stocked items use the one-argument constructor, unlike the temporary
						// weight cards, which pass 0.
						list.Add(new GameCardItem(dropTypes[j]));
						break;
					}
                }
            }
			
			// extra portals
			for (int i = 0; i < 5; i++)
            {
                list.Add(new GameCardItem(XQConsts.ItemCardTypes.ScrollOfTeleportation));
            }

			// Sorting by the ItemType enum value groups identical consumables together in the
			// merchant list.
			list = list.OrderBy(x => x.ItemType).ToList();
			
            return list;
        }

        /// <summary>
        /// Rolls merchant equipment in four tiers. In each tier, every allowed category gets 1 to 5
        /// items, drawn with extra weight for items the hero could equip at 1.3× stats. Each item
        /// gets rolled affixes and a rarity and is built as a new card. The level window is
        /// [charLevel - 10, charLevel + 4] with the lower bound capped at 25, and the result is
        /// sorted by category, then by GoldCost.
        /// </summary>
        public static System.Collections.Generic.List<GameCardEquipment> GetMerchantEquipments(int charLevel)
        {
            System.Collections.Generic.List<GameCardEquipment> list = new System.Collections.Generic.List<GameCardEquipment>();

            int minLevelMin = charLevel - 10;
            int minLevelMax = charLevel + 4;
			
			// For example, charLevel 40 gives [30, 44], which becomes [25, 44], so higher-level
			// merchants keep a broad spread of items from level 25 up.
			if (minLevelMin > 25) minLevelMin = 25;
			
            // The catalog is built once and shared by all tiers and categories. Each stocked item
            // is a new card rather than a catalog instance.
            System.Collections.Generic.List<GameCardEquipment> cards = GetAllEquipmentCards();
            System.Collections.Generic.List<XQConsts.EquipCategories> categories = GetEquipmentCategories();
			
			Domain.Character.CharStats heroStats = XQContext.Hero.Stats.CloneWithIncrement(1.3f);
			
			// Tiers 0 to 3 run in order, and each tier stocks every category it allows. Tier 1 has
			// the weakest affix ranges and tier 4 the strongest.
			for (int i = 0; i < 4; i++)
			{
				bool isLevel1, isLevel2, isLevel3, isLevel4;
				isLevel1 = i == 0; isLevel2 = i == 1; isLevel3 = i == 2; isLevel4 = i == 3;
				
				System.Collections.Generic.List<XQConsts.EquipCategories> forbiddenCategories = new System.Collections.Generic.List<XQConsts.EquipCategories>();
				
				// Tiers 1 and 2 allow every category, tier 3 drops boots and belts, and tier 4
				// also drops shields.
				if (isLevel3)
				{
					forbiddenCategories.Add(XQConsts.EquipCategories.Boots);
					forbiddenCategories.Add(XQConsts.EquipCategories.Belt);
				}
				else if (isLevel4)
				{
					forbiddenCategories.Add(XQConsts.EquipCategories.Boots);
					forbiddenCategories.Add(XQConsts.EquipCategories.Belt);
					forbiddenCategories.Add(XQConsts.EquipCategories.Shield);
				}
				
				foreach (XQConsts.EquipCategories category in categories)
				{
					if (forbiddenCategories.Contains(category)) continue;
				
					// Candidates must be purchasable, inside the level window, and in this
					// category. When none qualify, the window is dropped and every purchasable
					// card of the category is used.
					System.Collections.Generic.List<GameCardEquipment> filtered = cards.Where(x => x.IsPurchasable && x.MinHeroLevel <= minLevelMax && x.MinHeroLevel >= minLevelMin && x.EquipmentCategory == category).ToList();
					if (filtered.Count == 0) filtered = cards.Where(x => x.IsPurchasable && x.EquipmentCategory == category).ToList();
					
					System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
					
					for (int k = 0; k < filtered.Count; k++)
					{
						int multiplier = 1;
						// Equippability here uses charLevel rather than an area level, tested
						// against the 1.3× stat copy made above.
						if (filtered[k].IsEquippableBy(charLevel, heroStats))
						{
							// An equippable card appears 5, 7, 9 or 13 times for tiers 1 to 4, and
							// any other card appears once. Higher tiers therefore lean more
							// strongly toward items the hero can use.
							if (isLevel2) multiplier += 6;
							else if (isLevel3) multiplier += 8;
							else if (isLevel4) multiplier += 12;
							else multiplier += 4;
						}
						
						for (int l = 1; l <= multiplier; l++) indexes.Add(k);
					}
					
					// Item count per category and tier: belts, boots and shields get 1 to 3,
					// gloves, head and lower armour get 2 to 4, and the rest get 3 to 5. For
					// example, tier 1 adds at least 3 + 3 + 3 + 1 + 2 + 2 + 1 + 2 + 1 = 18 items
					// across the nine categories.
					int minItems = 3; int maxItems = 5;
					if (category == XQConsts.EquipCategories.Belt || category == XQConsts.EquipCategories.Boots || category == XQConsts.EquipCategories.Shield) { minItems = 1; maxItems = 3; }
					else if (category == XQConsts.EquipCategories.Gloves || category == XQConsts.EquipCategories.Head || category == XQConsts.EquipCategories.Lower) { minItems = 2; maxItems = 4; }
					
					int qty = XQGameContext.Rnd.Next(minItems, maxItems + 1);
					
					for (int j = 0; j < qty; j++)
					{
						// Picks are made with replacement, so the same catalog card can be stocked
						// more than once, each copy with its own affixes.
						int index = indexes[XQGameContext.Rnd.Next(indexes.Count)];
						
						GameCardEquipment original = filtered[index];
						
						// Set variants from the catalog pass their own set number, so the stocked
						// card keeps that set.
						int setNumber = original.SetNumber;
						
						int minAffixesSlot_Class1 = 0;
						int maxAffixesSlot_Class1 = 0;
						int minAffixesSlot_Class2 = 0;
						int maxAffixesSlot_Class2 = 0;
						int numOfAffixesSlots = 0;
						int numOfAffixesAssigned = 0;
						
						// Tier ranges for slots and filled affixes. Tier 1 can roll 0 slots, and
						// tier 4 rolls 4 to 6 slots with 3 to 5 filled.
						if (isLevel1)
						{
							minAffixesSlot_Class1 = 0;
							maxAffixesSlot_Class1 = 2;
							minAffixesSlot_Class2 = 0;
							maxAffixesSlot_Class2 = 2;
						}
						else if (isLevel2)
						{
							minAffixesSlot_Class1 = 1;
							maxAffixesSlot_Class1 = 3;
							minAffixesSlot_Class2 = 1;
							maxAffixesSlot_Class2 = 3;
						}
						else if (isLevel3)
						{
							minAffixesSlot_Class1 = 2;
							maxAffixesSlot_Class1 = 4;
							minAffixesSlot_Class2 = 2;
							maxAffixesSlot_Class2 = 4;
						}
						else if (isLevel4)
						{
							minAffixesSlot_Class1 = 4;
							maxAffixesSlot_Class1 = 6;
							minAffixesSlot_Class2 = 3;
							maxAffixesSlot_Class2 = 5;
						}

						// Accessories always get exactly Effects.MaxAffixes slots, all filled, at
						// every tier.
						if (original.EquipmentCategory == XQConsts.EquipCategories.Accessories)
						{
							minAffixesSlot_Class1 = original.Effects.MaxAffixes;
							maxAffixesSlot_Class1 = original.Effects.MaxAffixes;
							minAffixesSlot_Class2 = original.Effects.MaxAffixes;
							maxAffixesSlot_Class2 = original.Effects.MaxAffixes;
						}
						else if (original.EquipmentCategory != XQConsts.EquipCategories.Weapon && original.EquipmentCategory != XQConsts.EquipCategories.Body)
						{
							if (isLevel2)
							{
								minAffixesSlot_Class1 = 1;
								maxAffixesSlot_Class1 = 2;
								minAffixesSlot_Class2 = 1;
								maxAffixesSlot_Class2 = 2;
							}
							else if (isLevel3)
							{
								minAffixesSlot_Class1 = 2;
								maxAffixesSlot_Class1 = 3;
								minAffixesSlot_Class2 = 1;
								maxAffixesSlot_Class2 = 3;
							}
							else if (isLevel4)
							{
								minAffixesSlot_Class1 = 2;
								maxAffixesSlot_Class1 = 4;
								minAffixesSlot_Class2 = 2;
								maxAffixesSlot_Class2 = 4;
							}
						}

						if (maxAffixesSlot_Class1 > 0)
						{
							// The + 1 makes the upper bound inclusive. For example, a tier 3
							// weapon rolls 2, 3 or 4 slots.
							numOfAffixesSlots = XQGameContext.Rnd.Next(minAffixesSlot_Class1, maxAffixesSlot_Class1 + 1);
						}

						// The same clamp as in the loot roll. For example, a tier 4 weapon that
						// rolls 4 slots narrows its filled range from 3 to 5 down to 3 to 4.
						if (maxAffixesSlot_Class2 > numOfAffixesSlots)
						{
							maxAffixesSlot_Class2 = numOfAffixesSlots;
						}

						if (minAffixesSlot_Class2 > maxAffixesSlot_Class2)
						{
							minAffixesSlot_Class2 = maxAffixesSlot_Class2;
						}

						if (maxAffixesSlot_Class2 > 0)
						{
							numOfAffixesAssigned = XQGameContext.Rnd.Next(minAffixesSlot_Class2, maxAffixesSlot_Class2 + 1);
						}
						
						// Rarity is computed before construction because the constructor takes it.
						// The counts are then applied through InitAffixes.
						XQConsts.EquipRarities rarity = GetEquipmentRarity(numOfAffixesSlots, numOfAffixesAssigned);
						
						// A new card is built from the catalog card's type, never the catalog
						// instance itself, so the catalog can be reused across picks without
						// carrying affixes over.
						GameCardEquipment merchantEquip = new GameCardEquipment(original.EquipmentType, rarity, setNumber, false);
						merchantEquip.InitAffixes(numOfAffixesSlots, numOfAffixesAssigned);
						list.Add(merchantEquip);
					}
				}
			}

			// Orders by the EquipmentCategory enum value, then by GoldCost from low to high, so
			// the tiers mix together within each category.
			list = list.OrderBy(x => x.EquipmentCategory).ThenBy(x => x.GoldCost).ToList();
			
			return list;
        }

        /// <summary>
        /// The nine categories in the order the merchant loop stocks them. A new list is returned
        /// each call.
        /// </summary>
        private static System.Collections.Generic.List<XQConsts.EquipCategories> GetEquipmentCategories()
        {
            System.Collections.Generic.List<XQConsts.EquipCategories> list = new System.Collections.Generic.List<XQConsts.EquipCategories>();

            list.Add(XQConsts.EquipCategories.Weapon);
            list.Add(XQConsts.EquipCategories.Body);
            list.Add(XQConsts.EquipCategories.Shield);
            list.Add(XQConsts.EquipCategories.Gloves);
            list.Add(XQConsts.EquipCategories.Head);
            list.Add(XQConsts.EquipCategories.Boots);
            list.Add(XQConsts.EquipCategories.Lower);
            list.Add(XQConsts.EquipCategories.Accessories);
            list.Add(XQConsts.EquipCategories.Belt);

            return list;
        }

        /// <summary>
        /// Turns affix counts into a rarity. 5 or more slots give Legendary with 4 or more filled,
        /// otherwise Heroic. 4 slots give Heroic with 3 or more filled, otherwise Rare. 3 slots
        /// give Rare with 2 or more filled, otherwise Uncommon. 2 slots with at least 1 filled give
        /// Uncommon, and anything else gives Common. For example, (4, 2) is Rare, (2, 0) is Common
        /// and (1, 1) is Common. F_Unique is never returned.
        /// </summary>
        public static XQConsts.EquipRarities GetEquipmentRarity(int numOfAffixesSlots, int numOfAffixesAssigned)
        {
            if (numOfAffixesSlots >= 5)
            {
                if (numOfAffixesAssigned >= 4)
                {
                    return XQConsts.EquipRarities.E_Legendary;
                }
                else
                {
                    return XQConsts.EquipRarities.D_Heroic;
                }
            }
            else if (numOfAffixesSlots >= 4)
            {
                if (numOfAffixesAssigned >= 3)
                {
                    return XQConsts.EquipRarities.D_Heroic;
                }
                else
                {
                    return XQConsts.EquipRarities.C_Rare;
                }
            }
            else if (numOfAffixesSlots >= 3)
            {
                if (numOfAffixesAssigned >= 2)
                {
                    return XQConsts.EquipRarities.C_Rare;
                }
                else
                {
                    return XQConsts.EquipRarities.B_Uncommon;
                }
            }
            else if (numOfAffixesSlots >= 2 && numOfAffixesAssigned >= 1)
            {
                return XQConsts.EquipRarities.B_Uncommon;
            }
            else
            {
                return XQConsts.EquipRarities.A_Common;
            }
        }

        /// <summary>
        /// True only for the ten HP and MP potion types. The teleportation scroll from the
        /// droppable list is not a potion.
        /// </summary>
        public static bool IsPotion(XQConsts.ItemCardTypes itemType)
        {
            if (itemType == XQConsts.ItemCardTypes.PotionHP01 ||
                itemType == XQConsts.ItemCardTypes.PotionHP02 ||
                itemType == XQConsts.ItemCardTypes.PotionHP03 ||
                itemType == XQConsts.ItemCardTypes.PotionHP04 ||
                itemType == XQConsts.ItemCardTypes.PotionHP05 ||
                itemType == XQConsts.ItemCardTypes.PotionMP01 ||
                itemType == XQConsts.ItemCardTypes.PotionMP02 ||
                itemType == XQConsts.ItemCardTypes.PotionMP03 ||
                itemType == XQConsts.ItemCardTypes.PotionMP04 ||
                itemType == XQConsts.ItemCardTypes.PotionMP05)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		
		/// <summary>
		/// Applies string.Format and returns the unformatted value if formatting throws. For
		/// example, "{0} of {1}" with only one parameter raises a FormatException, so the raw
		/// template is returned. A null format also throws inside string.Format, so null is
		/// returned.
		/// </summary>
		public static string FormatString(string value, params object[] parameters)
		{
			try {
				return string.Format(value, parameters);
			}
			catch{
			}
			return value;
		}
    }
}
