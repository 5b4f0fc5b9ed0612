/*
 * Sends gameplay, monetisation and tutorial events to Unity Analytics as custom events. Each
 * public method builds an optional dictionary of parameters and passes it to one of the two
 * LogEvent overloads, which make the actual Analytics.CustomEvent call. Game-state parameters are
 * read from the static XQContext at the moment of the call: active quest and task, slot, hero and
 * stats. A sentinel value stands in when a piece is missing. Exceptions thrown while building or
 * sending an event are caught. Some methods write them to the debug log and others drop them
 * silently.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Every member is static, so the class keeps no state and needs no instance or setup order.
    /// </summary>
    public class AnalyticsHelper
    {
        /// <summary>
        /// Evento que indica que se pide al usuario que escriba una review
        /// </summary>
        public static void LogReviewAsked()
        {
            try
            {
                // The event has no parameters. This try/catch is a second layer, since LogEvent
                // already catches errors from the Analytics call itself.
                LogEvent("ReviewAsked");
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Analytics error: " + ex);
            }
        }

        /// <summary>
        /// Evento que indica la respuesta del usuario a la petición de review
        /// </summary>
        public static void LogReviewAnwswered(string answer)
        {
            try
            {
                // The answer string is forwarded unchanged as the single Answer parameter.
                LogEvent("ReviewAnswered", new Dictionary<string, object>() {
                    { "Answer", answer }
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Analytics error: " + ex);
            }
        }

        /// <summary>
        /// Evento que indica que el jugador ha muerto
        /// </summary>
        public static void LogGameOver()
        {
            // HeroDps goes through Convert.ToInt32, which rounds a fractional value to the nearest
            // integer with ties to even instead of truncating. For example, 152.5 becomes 152 and
            // 153.5 becomes 154.
            try
            {
                // Each parameter falls back when its source is absent: "???" for quest and task,
                // -1 for gold when there is no slot, and 0 for hero stats when there is no hero.
                // The -1 keeps a missing slot apart from a slot that really holds 0 gold.
                LogEvent("GameOver", new Dictionary<string, object>() {
                { "QuestId", XQContext.ActiveQuest == null ? "???" : XQContext.ActiveQuest.QuestId },
                { "TaskCode", XQContext.ActiveTask == null ? "???" : XQContext.ActiveTask.TaskCode },
                { "PlayerGold", XQContext.Slot == null ? -1 : XQContext.Slot.PlayerGold },
                { "HeroLevel", XQContext.Hero == null ? 0 : XQContext.Hero.CharLevel },
                { "HeroDps", XQContext.Hero == null ? 0 : Convert.ToInt32(XQContext.Hero.GetCurrentDamagePerSecond(true)) },
                { "HeroHp", XQContext.Hero == null ? 0 : XQContext.Hero.GetMaxHealthPoints() }
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Analytics error: " + ex);
            }
        }

        /// <summary>
        /// Evento que indica que un jugador ha completado una misión
        /// </summary>
        public static void LogQuestCompleted(string questId)
        {
            try
            {
                // When the per-quest stats lookup yields null, DeathsCount is reported as -1. Any
                // exception in this block falls into the empty catch, and then no event is sent at
                // all.
                var gameStatQuest = XQContext.Stats.GetQuest(questId);

                // QuestId is taken from the argument, not the active quest, while TaskCode still
                // comes from the active task. RewardVid and IAP carry the slot's watched-video and
                // purchase counters, or -1 without a slot.
                LogEvent("QuestCompleted", new Dictionary<string, object>() {
                    { "QuestId", questId },
                    { "TaskCode", XQContext.ActiveTask == null ? "???" : XQContext.ActiveTask.TaskCode },
                    { "PlayerGold", XQContext.Slot == null ? -1 : XQContext.Slot.PlayerGold },
                    { "DeathsCount", gameStatQuest == null ? -1 : gameStatQuest.DeathsCount },
                    { "HeroLevel", XQContext.Hero == null ? 0 : XQContext.Hero.CharLevel },
                    { "HeroDps", XQContext.Hero == null ? 0 : Convert.ToInt32(XQContext.Hero.GetCurrentDamagePerSecond(true)) },
                    { "HeroHp", XQContext.Hero == null ? 0 : XQContext.Hero.GetMaxHealthPoints() },
                    { "RewardVid", XQContext.Slot == null ? -1 : XQContext.Slot.GetStatsWatchedRewardedVideos() },
                    { "IAP", XQContext.Slot == null ? -1 : XQContext.Slot.GetStatsPurchasedIAPs() }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento que indica que un jugador ha empezado una misión
        /// </summary>
        public static void LogQuestStarted(string questId)
        {
            try
            {
                // This is the same hero snapshot as GameOver, minus the task code, taken when the
                // quest begins.
                LogEvent("QuestStarted", new Dictionary<string, object>() {
                    { "QuestId", questId },
                    { "PlayerGold", XQContext.Slot == null ? -1 : XQContext.Slot.PlayerGold },
                    { "HeroLevel", XQContext.Hero == null ? 0 : XQContext.Hero.CharLevel },
                    { "HeroDps", XQContext.Hero == null ? 0 : Convert.ToInt32(XQContext.Hero.GetCurrentDamagePerSecond(true)) },
                    { "HeroHp", XQContext.Hero == null ? 0 : XQContext.Hero.GetMaxHealthPoints() }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento que indica que un jugador ha terminado un acto
        /// </summary>
        public static void LogActCompleted(int actNumber)
        {
            try
            {
                // ActNumber is sent as text, so act 2 is reported as "ACT 2" rather than the
                // number 2.
                LogEvent("ActCompleted", new Dictionary<string, object>() {
                    { "ActNumber", "ACT " + actNumber },
                    { "PlayerGold", XQContext.Slot == null ? -1 : XQContext.Slot.PlayerGold },
                    { "HeroLevel", XQContext.Hero == null ? 0 : XQContext.Hero.CharLevel },
                    { "HeroDps", XQContext.Hero == null ? 0 : Convert.ToInt32(XQContext.Hero.GetCurrentDamagePerSecond(true)) },
                    { "HeroHp", XQContext.Hero == null ? 0 : XQContext.Hero.GetMaxHealthPoints() },
                    { "RewardVid", XQContext.Slot == null ? -1 : XQContext.Slot.GetStatsWatchedRewardedVideos() },
                    { "IAP", XQContext.Slot == null ? -1 : XQContext.Slot.GetStatsPurchasedIAPs() }
                });
            }
            catch
            {
            }
        }


        /// <summary>
        /// Evento que indica que se ha otorgado la recompansa por darle a Me gusta en Facebook
        /// </summary>
        public static void LogFacebookLikeReward()
        {
            try
            {
                // The event carries no data; it only records that the reward was granted.
                LogEvent("FBLikeReward");
            }
            catch
            {
            }
        }

        #region RewardedVideos

        /// <summary>
        /// Evento que indica que se ha ofrecido un vídeo de recompensa
        /// </summary>
        public static void LogVideoRewardOffered(string placementId, bool isRewarded)
        {
            try
            {
                // Offer, skip and start events share one payload: the caller's Rewarded flag, a
                // fixed Network literal and the placement identifier.
                LogEvent("AdOffer", new Dictionary<string, object>() {
                    { "Rewarded", isRewarded },
                    { "Network", "UN" },
                    { "PlacementID", placementId }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento que indica que se ha cancelado un vídeo de recompensa
        /// </summary>
        public static void LogVideoRewardSkipped(string placementId, bool isRewarded)
        {
            try
            {
                LogEvent("AdSkip", new Dictionary<string, object>() {
                    { "Rewarded", isRewarded },
                    { "Network", "UN" },
                    { "PlacementID", placementId }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento que indica que se ha iniciado un vídeo de recompensa
        /// </summary>
        public static void LogVideoRewardStarted(string placementId, bool isRewarded)
        {
            try
            {
                LogEvent("AdStart", new Dictionary<string, object>() {
                    { "Rewarded", isRewarded },
                    { "Network", "UN" },
                    { "PlacementID", placementId }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento que indica que se ha visto completo un vídeo de recompensa
        /// </summary>
        public static void LogVideoRewardCompeled(string placementId, string category, string itemId, int bonusGold, int bonusArcanes)
        {
            try
            {
                // Unlike the other ad events, Rewarded is fixed to true. The payload adds what was
                // granted: category, item, bonus gold and bonus arcanes.
                LogEvent("AdComplete", new Dictionary<string, object>() {
                    { "Rewarded", true },
                    { "Network", "UN" },
                    { "PlacementID", placementId },
                    { "AdCategory", category },
                    { "AdItem", itemId },
                    { "BonusGold", bonusGold },
                    { "BonusArcanes", bonusArcanes }
                });
            }
            catch
            {
            }
        }

        #endregion

        #region TutorialEvents

        /// <summary>
        /// Parameterless marker, paired with LogTutorialComplete to bracket the tutorial.
        /// </summary>
        public static void LogTutorialStart()
        {
            try
            {
                LogEvent("TutorialStart");
            }
            catch
            {
            }
        }

        public static void LogTutorialComplete()
        {
            try
            {
                LogEvent("TutorialComplete");
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// This is one of the two places that reach Unity Analytics. Any exception from CustomEvent
        /// is written to the debug log and not rethrown. The AnalyticsResult returned by
        /// CustomEvent is discarded, so a rejected event goes unnoticed by callers.
        /// </summary>
        public static void LogEvent(string eventName, IDictionary<string, object> eventData)
        {
            try
            {
                Analytics.CustomEvent(eventName, eventData);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Analytics error:" + ex);
            }
        }

        public static void LogEvent(string eventName)
        {
            try
            {
                // Null is passed as the parameter dictionary for events that carry no data.
                Analytics.CustomEvent(eventName, null);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Analytics error:" + ex);
            }
        }
    }
}
