/*
 * Computes rewards for quests, mercenary quests, the horse quest, acts and the in-game video, and
 * selects which mercenary quests are currently available. Amounts scale with a reward area level
 * obtained from LevelHelper. A throwaway Hero is set to that level so HeroStatsHelper can fill in
 * its XP thresholds, and the span between them drives the first reward value. Gold grows linearly
 * with each level above 1. The long[] results are ordered as healthPotions, gold, arcanes.
 * Mercenary selection reads the active act and quest from XQContext and filters the act's list by
 * sequence, completion and dependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine.Stats;

namespace Zenvodor.XQuestARPG1.Engine
{
    public partial class QuestsHelper
    {
        /// <summary>
        /// The quest type sets the XP-span share, base gold, multiplier and arcanes. Primary gets
        /// 100%, 1500, ×1.4 and 3. Fight gets 30%, 200, ×1.4 and 1. Any other type gets 50%, 500,
        /// ×1.2 and 1.
        /// </summary>
        public static long[] GetQuestReward(Hero hero, QuestInfo quest)
        {
            var healthPotions = 0L;
            var healthPotionsPct = 0.5F;

            if (quest.QuestType == XQConsts.QuestTypes.Primary)
            {
                healthPotionsPct = 1F;
            }
            else if (quest.QuestType == XQConsts.QuestTypes.Fight)
            {
                healthPotionsPct = 0.3F;
            }

            var rewardAreaLevel = LevelHelper.GetRewardAreaLevel(hero, quest.LocationId);

            // A separate Hero is used so the XP thresholds for rewardAreaLevel can be read without
            // touching the player's hero.
            Hero dummyHero = new Hero(true);
            dummyHero.CharLevel = rewardAreaLevel;
            HeroStatsHelper.InitHeroXP(dummyHero);

            var nextLevelXp = dummyHero.NextLevelRequiredXP - dummyHero.StartLevelRequiredXP;

            // The cast truncates toward zero; for example, a 1000 XP span at 0.3 gives 300.
            healthPotions = (long)(nextLevelXp * healthPotionsPct);

            var questGold = 500;
            var increment = 1.2F;

            var arcanes = 1;

            if (quest.QuestType == XQConsts.QuestTypes.Primary)
            {
                questGold = 1500;
                increment = 1.4F;

                arcanes = 3;
            }
            else if (quest.QuestType == XQConsts.QuestTypes.Fight)
            {
                questGold = 200;
                increment = 1.4F;

                arcanes = 1;
            }

            ///Incremento del oro que se obtiene por quest segun area
            var goldReward = (long)questGold;
            // At level 1 or below the flat base is kept. Above that, gold is increment × base ×
            // (level − 1), truncated. For an ordinary quest at level 3 that is 1.2 × 500 × 2 =
            // 1200.
            if (rewardAreaLevel > 1)
            {
                goldReward = (long)(increment * questGold * (rewardAreaLevel - 1));
            }

            var arcanesReward = arcanes;

            return new long[] { healthPotions, goldReward, arcanesReward };
        }


        /// <summary>
        /// Uses the same scheme as GetQuestReward, with fixed values for every mercenary quest: 25%
        /// of the XP span, 300 base gold, ×1.4 and 2 arcanes, at the mercenary-specific area level.
        /// At level 2, gold is 1.4 × 300 × 1 = 420.
        /// </summary>
        public static long[] GetMercenaryQuestReward(Hero hero, MercenaryQuestInfo quest)
        {
            var healthPotions = 0L;
            var healthPotionsPct = 0.25F;

            var rewardAreaLevel = LevelHelper.GetMercenaryRewardAreaLevel(hero, quest);

            Hero dummyHero = new Hero(true);
            dummyHero.CharLevel = rewardAreaLevel;
            HeroStatsHelper.InitHeroXP(dummyHero);

            var nextLevelXp = dummyHero.NextLevelRequiredXP - dummyHero.StartLevelRequiredXP;

            healthPotions = (long)(nextLevelXp * healthPotionsPct);

            var questGold = 300;
            var increment = 1.4F;

            var arcanes = 2;

            ///Incremento del oro que se obtiene por quest segun area
            var goldReward = (long)questGold;
            if (rewardAreaLevel > 1)
            {
                goldReward = (long)(increment * questGold * (rewardAreaLevel - 1));
            }

            var arcanesReward = arcanes;

            return new long[] { healthPotions, goldReward, arcanesReward };
        }

        /// <summary>
        /// Devuelve el premio en oro por completar la quest del caballo
        /// </summary>
        public static int GetHorseQuestReward(Hero hero, QuestInfo quest, float pctComplete)
        {
            int rewardAreaLevel = LevelHelper.GetRewardAreaLevel(hero, quest.LocationId);

            // Full gold is 400 at level 1, then 560 per level above 1; level 3 gives 1120.
            int questGold = 400;
            if (rewardAreaLevel > 1)
            {
                questGold = (int)(560 * (rewardAreaLevel - 1));
            }

            ///Calculo del oro ganado segun el porcentaje de progreso
            float pctGold = 0;
            // pctComplete is on a 0–100 scale. Below 10 pays nothing, above 90 pays in full, and
            // values in between pay proportionally. For example, 50 at level 3 gives 1120 × 0.5 =
            // 560.
            if (pctComplete < 10)
            {
                pctGold = 0;
            }
            else if (pctComplete > 90)
            {
                pctGold = 1;
            }
            else
            {
                pctGold = (float)pctComplete / 100;
            }

            var goldReward = Convert.ToInt32((float)questGold * (float)pctGold);

            //Llevar al decenal más cercano inferior
            if (goldReward > 10)
            {
                // Rounds down to a multiple of ten, so 1127 becomes 1120. Amounts of 10 or less
                // are left unchanged.
                goldReward = goldReward - goldReward % 10;
            }

            return goldReward;
        }


        /// <summary>
        /// Act completion uses the quest's area level with 50% of the XP span, 1500 base gold, ×2
        /// and 5 arcanes. At level 3, gold is 2 × 1500 × 2 = 6000.
        /// </summary>
        public static long[] GetActReward(Hero hero, QuestInfo quest)
        {
            var healthPotions = 0L;
            var healthPotionsPct = 0.5F;

            var rewardAreaLevel = LevelHelper.GetRewardAreaLevel(hero, quest.LocationId);

            Hero dummyHero = new Hero(true);
            dummyHero.CharLevel = rewardAreaLevel;
            HeroStatsHelper.InitHeroXP(dummyHero);

            var nextLevelXp = dummyHero.NextLevelRequiredXP - dummyHero.StartLevelRequiredXP;

            healthPotions = (long)(nextLevelXp * healthPotionsPct);

            var questGold = 1500;
            var increment = 2F;

            var arcanes = 5;

            ///Incremento del oro que se obtiene por quest segun area
            var goldReward = (long)questGold;
            if (rewardAreaLevel > 1)
            {
                goldReward = (long)(increment * questGold * (rewardAreaLevel - 1));
            }

            var arcanesReward = arcanes;

            return new long[] { healthPotions, goldReward, arcanesReward };
        }

        /// <summary>
        /// Devuelve la recompensa de oro por ver el vídeo ingame (10% del total)
        /// </summary>
        /// <returns></returns>
        public static int GetInGameVideoRewardGold()
        {
            // Requires XQContext.Slot and its active quest to be set. Only the gold element (index
            // 1) of the active quest's reward is used.
            var questRewards = GetQuestReward(XQContext.Slot.Hero, XQContext.Slot.ActiveQuest.Info);
            var goldReward = Convert.ToInt32(questRewards[1] * 0.1F);

            // Applies a minimum of 300, then rounds down to a multiple of five. Quest gold 1200
            // gives 120, which is raised to 300; quest gold 4230 gives 423, which becomes 420.
            if (goldReward < 300)
            {
                goldReward = 300;
            }

            //Llevar al quinal más cercano inferior
            goldReward = goldReward - goldReward % 5;

            return goldReward;
        }

        /// <summary>
        /// Searches only the active act's mercenary quests and returns null when none has this id.
        /// XQContext.ActiveAct must be set.
        /// </summary>
        public static MercenaryQuestInfo GetMercenaryQuestById(string questId)
        {
            var actNumber = XQContext.ActiveAct.ActNumber;
            var activeQuests = MercenaryStatsHelper.GetMercenaryQuestsInfo(actNumber);

            return activeQuests.Where(x => x.QuestId == questId).FirstOrDefault();
        }

        public static List<MercenaryQuestInfo> GetEnabledMercenaryQuests()
        {
            // Without both an active act and an active quest, the result is null rather than an
            // empty list.
            if (XQContext.ActiveAct != null && XQContext.ActiveQuest != null)
            {
                var actNumber = XQContext.ActiveAct.ActNumber;
                var currentQuestSeq = XQContext.GetCurrentPrimaryQuest().Info.QuestSequence;

                var activeQuests = MercenaryStatsHelper.GetMercenaryQuestsInfo(actNumber);

                // A quest with MinQuestSeq 0 is always eligible. Otherwise the current primary
                // quest's sequence must reach that minimum: at sequence 4, a minimum of 4 passes
                // and 5 is dropped.
                List<MercenaryQuestInfo> enabledQuests = activeQuests.Where(x =>
                (
                    x.MinQuestSeq == 0 || currentQuestSeq >= x.MinQuestSeq
                )).ToList();

                //Remove completed quests
                for (var i = enabledQuests.Count - 1; i >= 0; i--)
                {
                    // Walking backwards keeps RemoveAt from shifting entries not yet visited. A
                    // quest is removed if it is already completed, or if it names a
                    // DependOnQuestId that is not yet completed.
                    var quest = enabledQuests[i];

                    if (XQContext.IsQuestCompleted(quest.QuestId))
                    {
                        enabledQuests.RemoveAt(i);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(quest.DependOnQuestId))
                        {
                            if (!XQContext.IsQuestCompleted(quest.DependOnQuestId))
                            {
                                enabledQuests.RemoveAt(i);
                            }
                        }
                    }
                }

                //Set info obtaining primary dependancy quest info. 
                foreach (var quest in enabledQuests)
                {
                    // Sets Info on the objects obtained from MercenaryStatsHelper, so the change
                    // is made on those same instances.
                    quest.Info = GetQuestInfo(quest.QuestId);
                }

                return enabledQuests;
            }

            return null;
        }

    }
}
