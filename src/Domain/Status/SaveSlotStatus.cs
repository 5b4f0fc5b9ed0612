/*
 * Holds the full save data for one slot and the file I/O around it. Load reads and deserializes
 * the file named by a SaveSlotInfo from the svs storage folder, Save serializes the whole object
 * back, and Delete removes the file. After Load, InitAfterLoad must run before the object is used:
 * it replaces null lists, initializes the hero, ally and cards, relinks equipment and reattaches
 * quest definitions. The other methods answer gameplay queries over the loaded data, such as
 * picking the best-fitting potion and totalling ad and purchase statistics.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Common.Storage;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Domain.Status
{
    public class SaveSlotStatus
    {
        /// <summary>
        /// Starts with empty lists and fresh stats, so a new slot has its collections without
        /// InitAfterLoad; Hero, Ally, the quest fields, Teleport and SavedGameStatus stay null.
        /// </summary>
        public SaveSlotStatus()
        {
            this.Equipments = new List<GameCardEquipment>();
            this.Items = new List<GameCardItem>();
            this.Affixes = new List<EquipmentAffix>();
            this.CompletedQuests = new List<CompletedQuestStatus>();
            this.CompletedActs = new List<CompletedActStatus>();
            this.Merchants = new List<MerchantStatus>();
            this.HiredAllies = new List<HiredAllyStatus>();
            this.VideoRewards = new List<VideoRewardStatus>();

            this.Stats = new SlotStats();
        }

        /// <summary>
        /// Does nothing when the file is absent, so deleting twice does not throw here.
        /// </summary>
        public static void Delete(SaveSlotInfo slotInfo)
        {
            if(StorageEngine.FileExists("svs", slotInfo.FileName))
            {
                StorageEngine.DeleteFile("svs", slotInfo.FileName);
            }
        }

        /// <summary>
        /// Returns null when no file exists for the slot. Otherwise it returns the deserialized
        /// object without calling InitAfterLoad, which the caller has to run.
        /// </summary>
        public static SaveSlotStatus Load(SaveSlotInfo slotInfo)
        {
            SaveSlotStatus result = null;
            
            if(StorageEngine.FileExists("svs", slotInfo.FileName))
            {
                string serializeData = StorageEngine.ReadFile("svs", slotInfo.FileName);
                result = ObjectHelper<SaveSlotStatus>.JSonDeserialize(serializeData);
            }
            
            return result;
        }

        /// <summary>
        /// Any serialization or write exception is logged and swallowed, so callers get no signal
        /// that a save failed.
        /// </summary>
        public virtual void Save(SaveSlotInfo slotInfo)
        { 
            try
            {
                string serializeData = ObjectHelper<SaveSlotStatus>.JSonSerialize(this);
                StorageEngine.WriteFile("svs", slotInfo.FileName, serializeData);
            }
            catch(Exception e)
            {
                Debug.LogError("--> Error saving slot: " + e.ToString());
            }
        }

        /// <summary>
        /// Order matters here. Lists are made non-null before the loops walk them, cards are
        /// initialized before Hero.RestoreEquipmentLink receives the equipment list, and quest Info
        /// is resolved before the active task is looked up. Hero must be non-null; Ally may be
        /// missing.
        /// </summary>
        public void InitAfterLoad()
        {
            if (this.Equipments == null)
            {
                this.Equipments = new List<GameCardEquipment>();
            }
            if (this.Items == null)
            {
                this.Items = new List<GameCardItem>();
            }
            if (this.Affixes == null)
            {
                this.Affixes = new List<EquipmentAffix>();
            }
            if (this.Merchants == null)
            {
                this.Merchants = new List<MerchantStatus>();
            }
            if (this.HiredAllies == null)
            {
                this.HiredAllies = new List<HiredAllyStatus>();
            }
            if (this.VideoRewards == null)
            {
                this.VideoRewards = new List<VideoRewardStatus>();
            }
            if (this.Stats == null)
            {
                this.Stats = new SlotStats();
            }
            this.Hero.Init();
            if (this.Ally != null)
            {
                this.Ally.Init();
            }
            // Null entries inside the card lists are skipped, not removed.
            foreach (GameCardEquipment equipment in this.Equipments)
            {
                if(equipment != null)
                {
                    equipment.Init();
                }
            }
            foreach (GameCardItem item in this.Items)
            {
                if(item != null)
                {
                    item.Init();
                }
            }
            foreach (EquipmentAffix affix in this.Affixes)
            {
                if(affix != null)
                {
                    affix.Init();
                }
            }
            this.Hero.RestoreEquipmentLink(this.Equipments);

            if (this.CompletedQuests == null)
            {
                this.CompletedQuests = new List<CompletedQuestStatus>();
            }
            if (this.CompletedActs == null)
            {
                this.CompletedActs = new List<CompletedActStatus>();
            }
            // Info is not stored, so the quest definition is looked up again by id on every load.
            if (this.CurrentPrimaryQuest != null)
            {
                this.CurrentPrimaryQuest.Info = QuestsHelper.GetQuestInfo(this.CurrentPrimaryQuest.QuestId);
            }
            if (this.ActiveQuest != null)
            {
                this.ActiveQuest.Info = QuestsHelper.GetQuestInfo(this.ActiveQuest.QuestId);
                // A missing task defaults to the first task of the active quest, which requires
                // the looked-up quest to have at least one task.
                if(this.ActiveTask == null)
                {
                    this.ActiveTask = new QuestTaskStatus()
                    {
                        TaskId = this.ActiveQuest.Info.Tasks[0].Id
                    };
                }
                // Resolves the definition by TaskId; the result is null when no task in the quest
                // has that id.
                this.ActiveTask.Info = this.ActiveQuest.Info.Tasks.FirstOrDefault(x => x.Id == this.ActiveTask.TaskId);
            }
        }

        /// <summary>
        /// Picks the potion that restores closest to the missing HP or MP without overshooting, and
        /// takes the one that overshoots least only if every candidate overshoots. Returns null
        /// when Items is null or holds no potion of that kind.
        /// </summary>
        public GameCardItem GetPotionToUse(LevelCharacter hero, bool isHP)
        {
            if(this.Items != null)
            {                
                if(isHP)
                {                    
                    int maxAmount = hero.GetMaxHealthPoints();
                    int missingAmount = maxAmount - hero.HPCurrent;
                    // Each restore amount is the maximum times the item's percentage, rounded by
                    // Convert.ToInt32. The sort key is the shortfall left after drinking, or 5000
                    // plus the overshoot, which ranks overshooting potions after the others.
                    // Example: max 200 and current 120 leave 80 missing; 25% leaves 30, 30% leaves
                    // 20, and 50% overshoots by 20 for key 5020, so the 30% potion wins.
                    var cards = this.Items.Where(
                        x => x.IncreaseLifePointsPct > 0).Select(x => new { AssignedCardId = x.AssignedCardId, 
                        StillMissing = missingAmount - Convert.ToInt32(maxAmount * x.IncreaseLifePointsPct / 100f) }).OrderBy(
                        x => (x.StillMissing >= 0) ? (x.StillMissing) : (5000 - x.StillMissing)).ToList();
                    
                    if(cards.Count > 0)
                    {
                        // The winner is fetched again by AssignedCardId, so if several items share
                        // that id, the first one in Items is returned.
                        return this.Items.Where(x => x.AssignedCardId == cards[0].AssignedCardId)
                                         .FirstOrDefault();               
                    }                    
                }
                else
                {
                    int maxAmount = hero.GetMaxMagicPoints();
                    int missingAmount = maxAmount - hero.MPCurrent;
                    // Same ranking as the HP branch, applied to magic points and
                    // IncreaseMagicPointsPct.
                    var cards = this.Items.Where( 
                        x => x.IncreaseMagicPointsPct > 0).Select(x => new { AssignedCardId = x.AssignedCardId, 
                        StillMissing = missingAmount - Convert.ToInt32(maxAmount * x.IncreaseMagicPointsPct / 100f) }).OrderBy(
                        x => (x.StillMissing >= 0) ? (x.StillMissing) : (5000 - x.StillMissing)).ToList();
                    
                    if(cards.Count > 0)
                    {
                        return this.Items.Where(x => x.AssignedCardId == cards[0].AssignedCardId)
                                         .FirstOrDefault();               
                    }
                }                
            }
            return null;
        }

        /// <summary>
        /// Counts individual potion items of the requested kind, or 0 when Items is null.
        /// </summary>
        public int GetPotionsCount(bool isHP)
        {
            if(this.Items != null)
            {                
                if(isHP)
                {                    
                    return this.Items.Where(x => x.IncreaseLifePointsPct > 0).Count();
                }
                else
                {
                    return this.Items.Where(x => x.IncreaseMagicPointsPct > 0).Count();
                }                
            }
            return 0;
        }

        /// <summary>
        /// True when any reward entry carries this QuestId, compared with ordinary string equality;
        /// a null or empty list gives false.
        /// </summary>
        public bool HasVideoReward(string questId)
        {
            if(this.VideoRewards != null && this.VideoRewards.Count > 0)
            {
                VideoRewardStatus videoRewardStatus = this.VideoRewards.Where(x => x.QuestId == questId).FirstOrDefault();    
                return videoRewardStatus != null;
            }
            return false;
        }

        /// <summary>
        /// Sums the quest, act and in-game ad counters; WatchedStandardAds is not included.
        /// </summary>
        public int GetStatsWatchedRewardedVideos()
        {
            if(this.Stats != null)
            {
                return this.Stats.WatchedQuestCompletedAds + this.Stats.WatchedActCompletedAds + this.Stats.WatchedInGameCompletedAds;
            }
            return 0;
        }

        /// <summary>
        /// Total purchased quantity across all products, or 0 without stats.
        /// </summary>
        public int GetStatsPurchasedIAPs()
        {
            if(this.Stats != null)
            {
                return this.Stats.GetIapTotalCount();
            }
            return 0;
        }

        public const string PREF_NAME_PREFIX = "xvss";

        /// <summary>
        /// IsNewSlot and LoadTime are runtime-only; neither serializer stores them, so they hold
        /// default values after deserialization.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsNewSlot;

        [XmlIgnore]
        [JsonIgnore]
        public DateTime LoadTime;

        [JsonProperty("tsk")]
        public bool IsTutorialSkipped;

        [JsonProperty("gdd")]
        public int GameDifficulty;

        [JsonProperty("sd")]
        public string SlotId;

        [JsonProperty("sgms")]
        public bool IsGameCompletedAct4;

        /// <summary>
        /// StringEnumConverter stores the enum by member name, so renaming a member breaks reading
        /// this field from older saves.
        /// </summary>
        [JsonProperty("sst")]
        [JsonConverter(typeof(StringEnumConverter))]
        public XQConsts.SlotSaveTypes SaveType;

        [JsonProperty("ppgfd")]
        public int PlayerGold;

        [JsonProperty("ppffa")]
        public int PlayerArcanes;

        [JsonProperty("qldd")]
        public string LocationId;

        [JsonProperty("qawl")]
        public string ReturnFromSideQuestId;

        [JsonProperty("scid")]
        public int SaveCheckpointId;

        [JsonProperty("cass")]
        public List<CompletedActStatus> CompletedActs;

        [JsonProperty("cqqs")]
        public List<CompletedQuestStatus> CompletedQuests;

        /// <summary>
        /// CurrentPrimaryQuest and ActiveQuest are separate objects, and InitAfterLoad attaches
        /// Info to each.
        /// </summary>
        [JsonProperty("cccqq")]
        public QuestStatus CurrentPrimaryQuest;

        [JsonProperty("catt")]
        public ActStatus ActiveAct;

        [JsonProperty("ccaq")]
        public QuestStatus ActiveQuest;

        /// <summary>
        /// When absent, InitAfterLoad creates it from the active quest's first task.
        /// </summary>
        [JsonProperty("ccat")]
        public QuestTaskStatus ActiveTask;

        [JsonProperty("hs")]
        public Hero Hero;

        [JsonProperty("al")]
        public Ally Ally;

        /// <summary>
        /// Hero.RestoreEquipmentLink is given this list after load.
        /// </summary>
        [JsonProperty("es")]
        public List<GameCardEquipment> Equipments;

        [JsonProperty("eit")]
        public List<GameCardItem> Items;

        [JsonProperty("egg")]
        public List<EquipmentAffix> Affixes;

        [JsonProperty("mtt")]
        public List<MerchantStatus> Merchants;

        [JsonProperty("tts")]
        public TeleportStatus Teleport;

        [JsonProperty("hals")]
        public List<HiredAllyStatus> HiredAllies;

        [JsonProperty("vlsa")]
        public List<VideoRewardStatus> VideoRewards;

        [JsonProperty("ggs")]
        public SaveGameStatus SavedGameStatus;

        /// <summary>
        /// Created by the constructor, and by InitAfterLoad when null.
        /// </summary>
        [JsonProperty("dts")]
        public SlotStats Stats;
    }
}
