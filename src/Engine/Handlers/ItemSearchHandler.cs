/*
 * Rolls the loot for one pickup event (a breakable object, a treasure chest or a slain enemy) and
 * returns the drops as a list of ItemDropResult. GetDroppedItem picks a weight table and a roll
 * range from the source and the enemy grade. It then scales the weights by the character's luck,
 * strips equipment and the second consumable slot during the tutorial, and rolls each drop against
 * cumulative weights. Fixed gold and arcane drops are appended after the rolls. Gold amounts and
 * consumables depend on the reward area level taken from the hero and the location, and equipment
 * creation is handed to CardsHelper.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Engine.Handlers
{
    public class ItemSearchHandler
    {
        public ItemSearchHandler()
        {
        }

        /// <summary>
        /// Returns an empty list when specialObjectId is non-empty, for any source other than the
        /// three handled, and for MonsterKill with a null enemy or an unmatched grade, since probs
        /// then stays null. The character may be null: luck and gold-find scaling are then skipped,
        /// while the helpers still read XQContext.Hero.
        /// </summary>
        public static List<ItemDropResult> GetDroppedItem(string locationId, LevelCharacter character, XQConsts.DropItemsSource source, Enemy enemy, string specialObjectId)
        {
            List<ItemDropResult> dropResults = new List<ItemDropResult>();

            bool isSpecialObject = string.IsNullOrEmpty(specialObjectId) == false;
            if (isSpecialObject == false)
            {
                //Check if an item must be found !

                //Drop rates : area
                int[] areaProbConsumableGold = new int[] { 30, 40, 2, 25, 0, 4, 3, 2, 1 };

                //Drop rates : treasure chest
                int[] treasureProbConsumableGold = new int[] { 10, 22, 4, 18, 0, 18, 15, 8, 3 };

                //Drop rates : monster - standard
                int[] monsterProbConsumableGold = new int[] { 55, 20, 2, 8, 0, 4, 3, 1, 1 };

                //Drop rates : monster - leader
                int[] monsterLeaderProbConsumableGold = new int[] { 5, 28, 2, 12, 0, 18, 10, 8, 4 };

                //Drop rates : monster - miniboss
                int[] monsterMiniBossProbConsumableGold = new int[] { 5, 23, 2, 12, 0, 12, 15, 14, 7 };

                //Drop rates : monster - boss
                int[] monsterBossProbConsumableGold = new int[] { 0, 18, 0, 12, 0, 12, 18, 16, 12 };

                //Number of items to drop
                int numItemsFunded = 0;
                // numItemsFunded and numArcanesFunded count guaranteed gold and arcane drops added
                // after the random rolls, while numItemsToDrop and numItemsToDropMax bound the
                // number of random rolls.
                int numArcanesFunded = 0;
                int numItemsToDrop = 0;
                int numItemsToDropMax = 0;

                //Indexes
                int[] probs = null;
                // Each table lists relative weights, not percentages, in the order read below:
                // nothing, gold, gem, two consumable slots, then equipment classes 1 to 4. For
                // example, the area table sums to 107.
                if (source == XQConsts.DropItemsSource.Breakable)
                {
                    //Area objects
                    numItemsToDrop = numItemsToDropMax = 1;
                    probs = areaProbConsumableGold;
                }
                else if (source == XQConsts.DropItemsSource.Treasure)
                {
                    //Treasure chest
                    numItemsToDrop = 1;
                    // A chest rolls one to three times and always adds one extra gold drop, giving
                    // two to four results.
                    numItemsToDropMax = 3;
                    probs = treasureProbConsumableGold;
                    numItemsFunded = 1;
                }
                else if (source == XQConsts.DropItemsSource.MonsterKill && enemy != null)
                {
                    //Monster kill
                    if (enemy.EnemyGrade == XQConsts.EnemiesGrades.normal)
                    {
                        // A normal enemy gets a single roll and no guaranteed extras.
                        numItemsToDrop = numItemsToDropMax = 1;
                        probs = monsterProbConsumableGold;
                    }
                    else if (enemy.EnemyGrade == XQConsts.EnemiesGrades.leader)
                    {
                        numItemsToDrop = 1;
                        numItemsToDropMax = 2;
                        probs = monsterLeaderProbConsumableGold;
                        // A leader rolls once or twice and adds two gold drops, giving three or
                        // four results.
                        numItemsFunded = 2;
                    }
                    else if (enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss)
                    {
                        numItemsToDrop = 2;
                        numItemsToDropMax = 3;
                        probs = monsterMiniBossProbConsumableGold;
                        // A miniboss rolls two or three times and adds three gold drops, giving
                        // five or six results.
                        numItemsFunded = 3;
                    }
                    else if (enemy.EnemyGrade == XQConsts.EnemiesGrades.boss)
                    {
                        numItemsToDrop = 4;
                        numItemsToDropMax = 5;
                        probs = monsterBossProbConsumableGold;
                        numItemsFunded = 3;
                        // A boss rolls four or five times and adds three gold drops and one arcane
                        // stone, giving eight or nine results.
                        numArcanesFunded = 1;
                    }
                }

                // Every roll appends an entry, including rolls that land on nothing, so the list
                // length is the roll count plus the guaranteed drops.
                if (probs != null)
                {
                    int i = 0;
                    // Reading with i++ needs at least nine entries per table, and every table here
                    // has exactly nine.
                    int probNothing = probs[i++];       //nothing
                    int probGold = probs[i++];          //gold
                    int probGem = probs[i++];           //gem
                    int probConsumable1 = probs[i++];   //Consumable
                    int probConsumable2 = probs[i++];   //Consumable #2
                    int probEquipClass1 = probs[i++];   //Equipment Class 1
                    int probEquipClass2 = probs[i++];   //Equipment Class 2
                    int probEquipClass3 = probs[i++];   //Equipment Class 3
                    int probEquipClass4 = probs[i++];   //Equipment Class 4

                    //player magic find factor
                    if (character != null)
                    {
                        // Luck above zero scales every weight except nothing, truncating each
                        // product, so the relative chance of nothing falls. With a factor of 1.5
                        // on the area table, gold goes from 40 to 60, consumable from 25 to 37,
                        // class 2 from 3 to 4, and class 4 stays at 1, while nothing stays at 30.
                        float magicFindFactor = 1.0f + character.GetCurrentLuckFactor();
                        if (magicFindFactor > 1)
                        {
                            probGold = (int)(probGold * magicFindFactor);
                            probGem = (int)(probGem * magicFindFactor);
                            probConsumable1 = (int)(probConsumable1 * magicFindFactor);
                            probConsumable2 = (int)(probConsumable2 * magicFindFactor);
                            probEquipClass1 = (int)(probEquipClass1 * magicFindFactor);
                            probEquipClass2 = (int)(probEquipClass2 * magicFindFactor);
                            probEquipClass3 = (int)(probEquipClass3 * magicFindFactor);
                            probEquipClass4 = (int)(probEquipClass4 * magicFindFactor);
                        }
                    }

                    //#TUTORIAL
                    if (XQContext.IsTutorial)
                    {
                        // Moves the second consumable slot and all equipment weight into nothing,
                        // so the total is unchanged and only gold, gems and the first consumable
                        // slot can drop. For a leader, nothing becomes 45 while gold 28, gem 2 and
                        // consumable 12 keep the sum at 87.
                        probNothing += probConsumable2 + probEquipClass1 + probEquipClass2 + probEquipClass3 + probEquipClass4;
                        probConsumable2 = 0;
                        probEquipClass1 = 0;
                        probEquipClass2 = 0;
                        probEquipClass3 = 0;
                        probEquipClass4 = 0;
                    }
                    //#TUTORIAL

                    //Drop items
                    for (int dropIndex = 0, dropCount = XQGameContext.Rnd.Next(numItemsToDrop, numItemsToDropMax + 1); dropIndex < dropCount; dropIndex++)
                    {
                        // The roll count is drawn once, when the loop starts, from numItemsToDrop
                        // and numItemsToDropMax + 1: a chest passes 1 and 4.
                        ItemDropResult dropResult = new ItemDropResult();

                        // Recomputed on each pass because the anti-abuse decrements below move
                        // weight from an equipment class into probNothing. The total stays the
                        // same, but later rolls land in that class less often.
                        int sumOfAllProbabilities = probNothing + probGold + probGem + probConsumable1 + probConsumable2 + probEquipClass1 + probEquipClass2 + probEquipClass3 + probEquipClass4;
                        // The roll is compared against running thresholds with <=. For a normal
                        // enemy (sum 94): 1 to 20 is gold, 21 to 22 a gem, 23 to 30 a consumable,
                        // 31 to 34 class 1, 35 to 37 class 2, 38 class 3, 39 class 4, and 40 to 94
                        // nothing.
                        int probIndex = XQGameContext.Rnd.Next(1, (sumOfAllProbabilities + 1));
                        int probAccumulated = probGold;
                        if (probIndex <= probAccumulated)
                        {
                            //gold !
                            dropResult.ResultType = ItemDropResult.ResultTypes.Consumable;
                            dropResult.FoundConsumableType = XQConsts.ItemCardTypes.GoldCoins;
                            // The gold amount comes from the area level, then gold find above 1
                            // scales and truncates it, so 115 with a factor of 1.25 becomes 143.
                            dropResult.FoundGoldAmount = GetDropGoldAmount(locationId);

                            //#GOLD_FIND - Golden Find effect
                            float goldFindFactor = character != null ? character.GetCurrentGoldFactor() : 1.0f;
                            if (goldFindFactor > 1)
                            {
                                dropResult.FoundGoldAmount = (int)(dropResult.FoundGoldAmount * goldFindFactor);
                            }
                            //#GOLD_FIND
                        }
                        else
                        {
                            probAccumulated += probGem;
                            if (probIndex <= probAccumulated)
                            {
                                //arcane stone !
                                dropResult.ResultType = ItemDropResult.ResultTypes.Consumable;
                                dropResult.FoundConsumableType = XQConsts.ItemCardTypes.ArcaneStone;
                                // Rolled gems always give a single arcane stone.
                                dropResult.FoundArcanesAmount = 1;
                            }
                            else
                            {
                                probAccumulated += probConsumable1;
                                if (probIndex <= probAccumulated)
                                {
                                    //consumable !
                                    dropResult.ResultType = ItemDropResult.ResultTypes.Consumable;
                                    // false selects the first consumable slot from
                                    // GetDropConsumable.
                                    dropResult.FoundConsumableType = GetDropConsumable(locationId, false);
                                }
                                else
                                {
                                    probAccumulated += probConsumable2;
                                    if (probIndex <= probAccumulated)
                                    {
                                        //consumable !
                                        dropResult.ResultType = ItemDropResult.ResultTypes.Consumable;
                                        // true selects the second consumable slot, which has its
                                        // own weight in the tables.
                                        dropResult.FoundConsumableType = GetDropConsumable(locationId, true);
                                    }
                                    else
                                    {
                                        probAccumulated += probEquipClass1;
                                        if (probIndex <= probAccumulated)
                                        {
                                            //equipment class 1 !
                                            dropResult.ResultType = ItemDropResult.ResultTypes.Equipment;
                                            int equipAffixesSlots = 0;
                                            int equipAffixesAssigned = 0;
                                            int equipSetNumber = 0;
                                            XQConsts.EquipRarities equipRarity = XQConsts.EquipRarities.A_Common;
                                            bool equipIsUnidentified = false;
                                            // Exactly one class flag is true in each of the four
                                            // equipment branches. The helper fills the ref locals,
                                            // which are then copied onto the result.
                                            dropResult.FoundEquipmentType = GetDropEquipment(locationId, true, false, false, false, ref equipSetNumber, ref equipAffixesSlots, ref equipAffixesAssigned, ref equipRarity, ref equipIsUnidentified);
                                            dropResult.FoundEquipmentAffixesSlots = equipAffixesSlots;
                                            dropResult.FoundEquipmentAffixesCount = equipAffixesAssigned;
                                            dropResult.FoundEquipmentRarity = equipRarity;
                                            dropResult.FoundEquipmentSetNumber = equipSetNumber;
                                            dropResult.FoundEquipmentIsUnidentified = equipIsUnidentified;

                                            //Decrease prob to avoid abuse
                                            int probDecrement = (int)(probEquipClass1 * 0.30f);
                                            probEquipClass1 -= probDecrement;
                                            probNothing += probDecrement;
                                            if (probEquipClass1 < 0)
                                            {
                                                probEquipClass1 = 0;
                                            }
                                        }
                                        else
                                        {
                                            probAccumulated += probEquipClass2;
                                            if (probIndex <= probAccumulated)
                                            {
                                                //equipment class 2 !
                                                dropResult.ResultType = ItemDropResult.ResultTypes.Equipment;
                                                int equipAffixesSlots = 0;
                                                int equipAffixesAssigned = 0;
                                                int equipSetNumber = 0;
                                                XQConsts.EquipRarities equipRarity = XQConsts.EquipRarities.A_Common;
                                                bool equipIsUnidentified = false;
                                                dropResult.FoundEquipmentType = GetDropEquipment(locationId, false, true, false, false, ref equipSetNumber, ref equipAffixesSlots, ref equipAffixesAssigned, ref equipRarity, ref equipIsUnidentified);
                                                dropResult.FoundEquipmentAffixesSlots = equipAffixesSlots;
                                                dropResult.FoundEquipmentAffixesCount = equipAffixesAssigned;
                                                dropResult.FoundEquipmentRarity = equipRarity;
                                                dropResult.FoundEquipmentSetNumber = equipSetNumber;
                                                dropResult.FoundEquipmentIsUnidentified = equipIsUnidentified;

                                                //Decrease prob to avoid abuse
                                                int probDecrement = (int)(probEquipClass2 * 0.40f);
                                                probEquipClass2 -= probDecrement;
                                                probNothing += probDecrement;
                                                if (probEquipClass2 < 0)
                                                {
                                                    probEquipClass2 = 0;
                                                }
                                            }
                                            else
                                            {
                                                probAccumulated += probEquipClass3;
                                                if (probIndex <= probAccumulated)
                                                {
                                                    //equipment class 3 !
                                                    dropResult.ResultType = ItemDropResult.ResultTypes.Equipment;
                                                    int equipAffixesSlots = 0;
                                                    int equipAffixesAssigned = 0;
                                                    int equipSetNumber = 0;
                                                    XQConsts.EquipRarities equipRarity = XQConsts.EquipRarities.A_Common;
                                                    bool equipIsUnidentified = false;
                                                    dropResult.FoundEquipmentType = GetDropEquipment(locationId, false, false, true, false, ref equipSetNumber, ref equipAffixesSlots, ref equipAffixesAssigned, ref equipRarity, ref equipIsUnidentified);
                                                    dropResult.FoundEquipmentAffixesSlots = equipAffixesSlots;
                                                    dropResult.FoundEquipmentAffixesCount = equipAffixesAssigned;
                                                    dropResult.FoundEquipmentRarity = equipRarity;
                                                    dropResult.FoundEquipmentSetNumber = equipSetNumber;
                                                    dropResult.FoundEquipmentIsUnidentified = equipIsUnidentified;

                                                    //Decrease prob to avoid abuse
                                                    int probDecrement = (int)(probEquipClass3 * 0.50f);
                                                    probEquipClass3 -= probDecrement;
                                                    probNothing += probDecrement;
                                                    if (probEquipClass3 < 0)
                                                    {
                                                        probEquipClass3 = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    probAccumulated += probEquipClass4;
                                                    if (probIndex <= probAccumulated)
                                                    {
                                                        //equipment class 4 !
                                                        dropResult.ResultType = ItemDropResult.ResultTypes.Equipment;
                                                        int equipAffixesSlots = 0;
                                                        int equipAffixesAssigned = 0;
                                                        int equipSetNumber = 0;
                                                        XQConsts.EquipRarities equipRarity = XQConsts.EquipRarities.A_Common;
                                                        bool equipIsUnidentified = false;
                                                        // The class 4 flag is passed, and the class 4 weight
                                                        // is left as it was after this roll.
                                                        dropResult.FoundEquipmentType = GetDropEquipment(locationId, false, false, false, true, ref equipSetNumber, ref equipAffixesSlots, ref equipAffixesAssigned, ref equipRarity, ref equipIsUnidentified);
                                                        dropResult.FoundEquipmentAffixesSlots = equipAffixesSlots;
                                                        dropResult.FoundEquipmentAffixesCount = equipAffixesAssigned;
                                                        dropResult.FoundEquipmentRarity = equipRarity;
                                                        dropResult.FoundEquipmentSetNumber = equipSetNumber;
                                                        dropResult.FoundEquipmentIsUnidentified = equipIsUnidentified;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }

                        // A roll above every item threshold leaves dropResult with its default
                        // fields, yet it is still added to the list.
                        dropResults.Add(dropResult);
                    }

                    //Drop Gold
                    for (int goldIndex = 0; goldIndex < numItemsFunded; goldIndex++)
                    {
                        // Guaranteed gold uses the same amount and gold-find scaling as rolled
                        // gold, but it is drawn independently per drop.
                        ItemDropResult goldDrop = new ItemDropResult();
                        goldDrop.ResultType = ItemDropResult.ResultTypes.Consumable;

                        //gold !
                        goldDrop.FoundConsumableType = XQConsts.ItemCardTypes.GoldCoins;
                        goldDrop.FoundGoldAmount = GetDropGoldAmount(locationId);

                        //#GOLD_FIND - Golden Find effect
                        float goldFindFactor = character != null ? character.GetCurrentGoldFactor() : 1.0f;
                        if (goldFindFactor > 1)
                        {
                            goldDrop.FoundGoldAmount = (int)(goldDrop.FoundGoldAmount * goldFindFactor);
                        }
                        //#GOLD_FIND

                        dropResults.Add(goldDrop);
                    }
                    
                    //Drop Arcanes
                    for (int gemIndex = 0; gemIndex < numArcanesFunded; gemIndex++)
                    {
                        // Each guaranteed arcane drop is a single stone, added after all gold
                        // entries.
                        ItemDropResult gemDrop = new ItemDropResult();
                        gemDrop.ResultType = ItemDropResult.ResultTypes.Consumable;

                        //arcane stone !
                        gemDrop.FoundConsumableType = XQConsts.ItemCardTypes.ArcaneStone;
                        gemDrop.FoundArcanesAmount = 1;

                        dropResults.Add(gemDrop);
                    }
                }
            }

            // The list is ordered as rolled results, then guaranteed gold, then arcane stones.
            return dropResults;
        }

        /// <summary>
        /// Wraps CardsHelper.GetRandomDropEquipment using XQContext.Hero rather than the character
        /// passed to GetDroppedItem. Set number, affix slots, assigned affixes, rarity and the
        /// unidentified flag are returned through the ref parameters.
        /// </summary>
        private static XQConsts.EquipCardTypes GetDropEquipment(string locationId, bool isClass1, bool isClass2, bool isClass3, bool isClass4, ref int setNumber, ref int numOfAffixesSlots, ref int numOfAffixesAssigned, ref XQConsts.EquipRarities rarity, ref bool isUnidentified)
        {
            return CardsHelper.GetRandomDropEquipment(XQContext.Hero, locationId, isClass1, isClass2, isClass3, isClass4, ref setNumber, ref numOfAffixesSlots, ref numOfAffixesAssigned, ref rarity, ref isUnidentified);
        }

        /// <summary>
        /// Chooses a consumable type for the reward area level of the location, using the hero's
        /// context; isType2 picks the second consumable slot.
        /// </summary>
        private static XQConsts.ItemCardTypes GetDropConsumable(string locationId, bool isType2)
        {
            //determine level based on the explored area
            int areaLevel = LevelHelper.GetRewardAreaLevel(XQContext.Hero, locationId);

            return CardsHelper.GetRandomConsumable(areaLevel, isType2);
        }

        /// <summary>
        /// Builds a base amount from the reward area level, then returns a random value within 15%
        /// of it either way. Level 1 or below skips the loop, so the base is 100 and the range is
        /// 85 to 115.
        /// </summary>
        public static int GetDropGoldAmount(string locationId)
        {
            int goldAmount = 0;

            //determine level based on the explored area
            int areaLevel = LevelHelper.GetRewardAreaLevel(XQContext.Hero, locationId);

            goldAmount = 100;
            // Each level from 2 adds level × 7 up to 10, level × 3 from 11 to 20, and level × 1
            // above 20. At level 12 the base is 100 + 378 + 69 = 547.
            for (int i = 2; i <= areaLevel; i++)
            {
                float factor = 7.0f;
                if (i > 30)
                {
                    factor = 1.0f;
                }
                else if (i > 20)
                {
                    factor = 1.0f;
                }
                else if (i > 10)
                {
                    factor = 3.0f;
                }

                goldAmount += Convert.ToInt32(i * factor);
            }

            // Both bounds use the same rounded 15% of the base: 547 gives 82, so the range is 465
            // to 629.
            int amountMin = goldAmount - Convert.ToInt32(goldAmount * 0.15f);
            int amountMax = goldAmount + Convert.ToInt32(goldAmount * 0.15f);
            // amountMax + 1 is passed as the upper argument, so the level 12 call asks for a value
            // from 465 with an upper argument of 630.
            return XQGameContext.Rnd.Next(amountMin, (amountMax + 1));
        }
    }
}
