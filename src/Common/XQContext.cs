/*
 * Holds the game's global state in static members and runs the save-slot lifecycle: loading
 * settings and saves, creating and saving slots, and moving through acts, quests and tasks. Most
 * state lives in Slot, the active SaveSlotStatus, and the read-only properties forward to it,
 * returning null or false when no slot is loaded. Initialize must run first so that Settings,
 * Slots, PurchasedItems and Stats are loaded before other methods read them. Quest flow starts
 * with BeginNewAct or BeginPrimaryQuest and continues with one ActiveTaskCompleted call per task.
 * Side and mercenary quests park the primary quest in CurrentPrimaryQuest until SideQuestCompleted
 * restores it. Further helpers cover shop trades, respec, auto-play decisions for an automated
 * hero, and the physics layer masks in the nested Layers class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Monetization;

using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Common
{
    /// <summary>
    /// Every member is static, so all scenes read and write one shared copy of this state.
    /// </summary>
    public class XQContext
    {
        /// <summary>
        /// Guards Initialize so LoadAll runs once. It is set only after LoadAll returns, so an
        /// exception during loading leaves it false and a later Initialize call tries again.
        /// </summary>
        public static bool IsInitialized = false;
        /// <summary>
        /// Copied from Settings.AppLanguage by InitLanguage, or forced to "en" by
        /// LoadTestEnvironment. In both cases it is assigned before CultureChanged is called.
        /// </summary>
        public static string CurrentCulture;
        /// <summary>
        /// True unless an owned product is one of the remove-ads products. CheckAdsEnabled
        /// recomputes it at startup and again after each purchase.
        /// </summary>
        public static bool IsAdsEnabled;

        public static GameSettings Settings;
        public static HelpMessages HelpMsgs;
        public static GameStats Stats;
        public static string MusicFilePlaying;
        public static string TmpGameScene;
        public static bool TmpEnableCancelFinalScene;
        public static string MovingFromLocationId;
        public static bool RequestShowProgressSaved;
        public static bool RequestActSelectionPromoVideo;
        public static bool RequestRestartQuestVideo;
        public static bool RequestStandardInterstitial;

        /// <summary>
        /// Index of saved slots. ReloadSlots replaces it from storage, and SaveCurrentSlot adds
        /// entries to it and saves it on every save.
        /// </summary>
        public static GameSlots Slots;
        /// <summary>
        /// The slot being played. It is null until CreateNewGameSlot or LoadSavedSlot runs, and the
        /// Hero, Ally, quest and inventory properties below read through it.
        /// </summary>
        public static SaveSlotStatus Slot;
        /// <summary>
        /// Read by IsProductPurchased to decide ad removal. LoadTestEnvironment replaces it with an
        /// empty instance.
        /// </summary>
        public static GamePurchasedItems PurchasedItems;

        /// <summary>
        /// Created once when the type is first used. No method in this class pushes to it or pops
        /// from it.
        /// </summary>
        public static StackList<string> ScenesStack = new StackList<string>();
        public static bool IsEscKeyConsumed = false;
        public static XQConsts.ManagementModes HeroManagementMode;
        public static XQConsts.ManagementModes ShopMode;
        public static QuestTaskStatus CutsceneDialogueTask;
        public static XQConsts.GameRespecResults HeroManagementRespec;
        public static XQConsts.TaskCompletedResult ActCompletedResult;
        /// <summary>
        /// Logger used by the auto-play methods for stat, purchase, equip and sell lines. Those
        /// methods call it without a null check, so it must be assigned before they run.
        /// </summary>
        public static AutoLogEngine X;
        public static int TestEnvCurrentSceneIdx;
        public static int RecordQuestIdx;

        /// <summary>
        /// Each forwarder here returns null, or false for the bool ones, when Slot is null instead
        /// of throwing.
        /// </summary>
        public static Hero Hero { get { return Slot == null ? null : Slot.Hero; } }
        public static Ally Ally { get { return Slot == null ? null : Slot.Ally; } }
        /// <summary>
        /// True only when the slot has an ally object whose IsPlaying flag is set.
        /// </summary>
        public static bool IsAllyAlive { get { return Slot != null && Slot.Ally != null && Slot.Ally.IsPlaying; } }
        /// <summary>
        /// True whenever the slot holds an ally object, whatever its IsPlaying state.
        /// </summary>
        public static bool IsAllyPlaying { get { return Slot != null && Slot.Ally != null; } }
        public static List<GameCardEquipment> Equipments { get { return Slot == null ? null : Slot.Equipments; } }
        public static List<GameCardItem> Items { get { return Slot == null ? null : Slot.Items; } }
        public static List<EquipmentAffix> Affixes { get { return Slot == null ? null : Slot.Affixes; } }
        public static string LocationId { get { return Slot == null ? null : Slot.LocationId; } }
        public static QuestStatus CurrentPrimaryQuest { get { return Slot == null ? null : Slot.CurrentPrimaryQuest; } }
        public static ActStatus ActiveAct { get { return Slot == null ? null : Slot.ActiveAct; } }
        public static QuestStatus ActiveQuest { get { return Slot == null ? null : Slot.ActiveQuest; } }
        public static QuestTaskStatus ActiveTask { get { return Slot == null ? null : Slot.ActiveTask; } }
        public static TeleportStatus Teleport { get { return Slot == null ? null : Slot.Teleport; } }
        public static bool IsGameCompletedAct4 { get { return Slot != null && Slot.IsGameCompletedAct4; } }
        
        /// <summary>
        /// Fills an empty AppLanguage from the device language, mirrors it into CurrentCulture and
        /// resets the resource classes. The language is only assigned on the Settings object here,
        /// not saved. Any exception is logged and swallowed. If the failure happens before the
        /// assignment, CurrentCulture keeps its previous value. The loadOrigCulture argument is not
        /// read.
        /// </summary>
        public static void InitLanguage(bool loadOrigCulture)
        {
            try
            {
                // This branch runs only when AppLanguage is null or the empty string.
                if (string.IsNullOrEmpty(Settings.AppLanguage))
                {
                    Settings.AppLanguage = XQHelper.GetApplicationLanguage();
                }

                CurrentCulture = Settings.AppLanguage;
                
                //Initializes the language resources helper classes
                CultureChanged();

                LogHelper.LogDebug("Loaded culture: " + CurrentCulture);
            }
            catch (Exception error)
            {
                Debug.Log("Error loading language: " + error);
            }
        }

        /// <summary>
        /// True only while the slot's location is A0BASE, the tutorial base set by
        /// CreateNewGameSlot(true). It is false when no slot is loaded, because LocationId is then
        /// null. Moving to any other location id makes it false, which switches on analytics, stats
        /// and kill XP in the methods that test it.
        /// </summary>
        public static bool IsTutorial
        {
            get
            {
                return LocationId == "A0BASE"; 
            }
        }

        #region HELPER METHODS

        /// <summary>
        /// Always returns true; no store or platform check is made.
        /// </summary>
        public static bool IsIAPEnabled()
        {
            return true;
        }
        
        /// <summary>
        /// Gives a hero the starting weapon, stats and first spell of one class. It discards any
        /// stats points left over and replaces the spell list. The three flags are tested in a
        /// fixed order rather than being required to be exclusive.
        /// </summary>
        public static void InitNewHeroClass(Hero hero, bool warrior, bool ranger, bool mage)
        {
            // The weapon starts as the sword, and ranger is checked before mage. If both of those
            // flags are true, the hero gets a bow.
            var weapon = XQConsts.EquipCardTypes.Sword01;
            if (ranger)
                weapon = XQConsts.EquipCardTypes.Bow01;
            else if (mage)
                weapon = XQConsts.EquipCardTypes.Staff01;

            hero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, new GameCardEquipment(weapon, XQConsts.EquipRarities.A_Common));
            hero.Spells = new List<GameCardSpell>();
            // Zeroes the points that CreateNewHero grants. Each class below presets exactly 10
            // points: warrior 5+2+0+3, ranger 2+6+0+2, mage 0+1+6+3. This matches the 10
            // unassigned points a new hero starts with.
            hero.AvailableStatsPoints = 0;
            
            // Stats are checked warrior first, while the weapon was checked ranger first. So with
            // warrior and ranger both true, the hero gets a bow, warrior stats and ChargedHit.
            // With no flag set, the stats stay as they were, and only the sword and the empty
            // spell list apply.
            if (warrior)
            {
                hero.Stats.UserStr = 5;
                hero.Stats.UserDex = 2;
                hero.Stats.UserInt = 0;
                hero.Stats.UserCon = 3;

                hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.ChargedHit, 1));
            }
            else if (ranger)
            {
                hero.Stats.UserStr = 2;
                hero.Stats.UserDex = 6;
                hero.Stats.UserInt = 0;
                hero.Stats.UserCon = 2;

                hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.Multishot, 1));
            }
            else if (mage)
            {
                hero.Stats.UserStr = 0;
                hero.Stats.UserDex = 1;
                hero.Stats.UserInt = 6;
                hero.Stats.UserCon = 3;

                hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.Fireball, 1));
            }
        }

        /// <summary>
        /// Builds a hero that is not attached to any slot. It gets a random name, 10 unassigned
        /// stat points, a common sword, and poor lower, body and boots gear. LoadTestEnvironment
        /// passes such a hero to TutorialCompleted, which calls InitStats and stores it in Slot.
        /// </summary>
        public static Hero CreateNewHero()
        {
            var newHero = new Hero();
            newHero.Name = GetRandomHeroName();
            newHero.AvailableStatsPoints = 10;
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, new GameCardEquipment(XQConsts.EquipCardTypes.Sword01, XQConsts.EquipRarities.A_Common));
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Lower, new GameCardEquipment(XQConsts.EquipCardTypes.LowerPoor1, XQConsts.EquipRarities.A_Common));
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Body, new GameCardEquipment(XQConsts.EquipCardTypes.BodyPoor1, XQConsts.EquipRarities.A_Common));
            newHero.EquipmentSlots.Set(XQConsts.EquipSlots.Boots, new GameCardEquipment(XQConsts.EquipCardTypes.BootsPoor1, XQConsts.EquipRarities.A_Common));

            // A fresh StdStats object goes in EditStats. RespecHero resets it the same way after
            // refunding stats.
            newHero.EditStats = new Domain.Character.StdStats();

            return newHero;
        }
        #endregion

        #region DOMAIN METHODS

        /// <summary>
        /// Safe to call repeatedly: after the first successful run it returns without reloading
        /// anything.
        /// </summary>
        public static void Initialize()
        {
            if (!IsInitialized)
            {
                LoadAll();
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Loads the five persisted stores, then applies settings-dependent setup. The order
        /// matters: ApplyQualitySettings and InitLanguage read Settings, and CheckAdsEnabled reads
        /// PurchasedItems. All of these must therefore come after the loads above them.
        /// </summary>
        private static void LoadAll()
        {
            Settings = GameSettings.Load();
            HelpMsgs = HelpMessages.Load();
            Slots = GameSlots.Load();
            PurchasedItems = GamePurchasedItems.Load();
            Stats = GameStats.Load();

            ApplyQualitySettings();
            InitLanguage(true);
            // Ads are initialized whatever CheckAdsEnabled decides. IsAdsEnabled only records
            // whether ads should be shown.
            CheckAdsEnabled();
            InitAds();
        }

        /// <summary>
        /// Recomputes IsAdsEnabled from scratch. It turns ads off as soon as any product returned
        /// by IAPHelper.GetProductsRemovingAds is found among the durable purchases.
        /// </summary>
        public static void CheckAdsEnabled()
        {
            try
            {
                // Defaults to true. With no remove-ads product owned, or an empty product list,
                // ads stay enabled. If GetProductsRemovingAds throws, the flag also stays true and
                // the error is only logged.
                IsAdsEnabled = true;
                var removeAdsIds = IAPHelper.GetProductsRemovingAds();
                foreach (var productId in removeAdsIds)
                {
                    if (IsProductPurchased(productId))
                    {
                        IsAdsEnabled = false;
                        break;
                    }
                }
            }
            catch (Exception edd)
            {
                LogHelper.LogDebug("Error: " + edd);
            }
        }

        /// <summary>
        /// The product id is not read; the whole remove-ads list is checked again. Ads turn off
        /// only if PurchasedItems already contains the purchased id when this runs.
        /// </summary>
        public static void IAPPurchased(string productId)
        {
            CheckAdsEnabled();
        }

        /// <summary>
        /// Replaces the slot index from storage without touching Slot, the slot in play.
        /// </summary>
        public static void ReloadSlots()
        {
            Slots = GameSlots.Load();
        }
        #endregion
        
        #region LOADING / SAVING

        /// <summary>
        /// Builds a fully equipped test save. It deletes all stored slots and creates a tutorial
        /// slot, then jumps to act 4's quest Q4_01P and advances five tasks. Finally it overrides
        /// hero level, stats, spells, gold, items and gear, and saves.
        /// </summary>
        private static void LoadTestEnvironment()
        {
            Settings.IsSoundOn = true;
            Settings.IsMusicOn = true;
            CurrentCulture = "en";
            CultureChanged();

            // Every stored slot is removed before the test slot is created.
            Slots.DeleteAll();
            // CreateNewGameSlot(true) already saves once, which sets IsNewSlot to false. Every
            // later save here, including the final NewSlot save, therefore updates that same index
            // entry instead of adding another.
            CreateNewGameSlot(true);

            // Initialize Hero            
            var hero = CreateNewHero();
            // TutorialCompleted installs this hero, gives the starter inventory and ally, and
            // saves. Much of that is overwritten further down.
            TutorialCompleted(hero, 0);

            PurchasedItems = new GamePurchasedItems();
            
            // BeginNewAct starts act 4's first listed primary quest. The next line then replaces
            // the active quest with Q4_01P.
            BeginNewAct(QuestsHelper.GetActInfo(4));
            BeginPrimaryQuest("Q4_01P");
            // Each call records the current task as completed and saves. If a final task is
            // reached, the quest rewards and next-quest logic of ActiveTaskCompleted apply.
            for (int x = 0; x < 5; x++)
                ActiveTaskCompleted();

            Slot.Ally = new Ally(XQConsts.AllyTypes.wizard1, 1);
            Slot.PlayerGold = 750000;
            Slot.PlayerArcanes = 250;
            Slot.GameDifficulty = 0; 
            Slot.Hero.SetFemale(false);
            // Applies the warrior setup. It replaces the primary weapon, clears the spells, zeroes
            // the free points and sets stats, all of which are changed again just below.
            InitNewHeroClass(hero, true, false, false);
            
            Slot.Hero.CharLevel = 30;
            // One spell point and five stat points per level, so level 30 gives 30 spell points
            // and 150 stat points.
            Slot.Hero.AvailableSpellPoints = Slot.Hero.CharLevel;
            Slot.Hero.AvailableStatsPoints = 5 * Slot.Hero.CharLevel;
            Slot.Hero.NextLevelRequiredXP = Int32.MaxValue;
            Slot.Hero.Stats.UserStr = 1000;
            Slot.Hero.Stats.UserInt = 1000;
            Slot.Hero.Stats.UserCon = 1000;
            Slot.Hero.Stats.UserDex = 1000;
            Slot.Hero.InitForNewGame();
            Slot.Hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.Stomp, 1));
            Slot.Hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.Fireball, 250));
            
            // Seven items are added on top of the five from TutorialCompleted, for twelve in
            // total: two HP04, one HP02, one HP03, two MP04, one MP05 and one teleport scroll.
            for (int x = 0; x < 2; x++)
                Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionHP04));
            Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionHP02));
            Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionHP03));

            for (int x = 0; x < 2; x++)
                Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionMP04));
            Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionMP05));
            Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.ScrollOfTeleportation));

            // Replaces the list built by TutorialCompleted, so the starter gear the hero wore is
            // no longer in the inventory. The equipment slots are refilled from this new list
            // below.
            Slot.Equipments = new List<GameCardEquipment>();
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword09, XQConsts.EquipRarities.A_Common));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH12, XQConsts.EquipRarities.D_Heroic));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff07, XQConsts.EquipRarities.C_Rare));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.MaceTH06, XQConsts.EquipRarities.F_Unique));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.SwordTH07, XQConsts.EquipRarities.F_Unique));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Mace11, XQConsts.EquipRarities.F_Unique));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Sword07, XQConsts.EquipRarities.C_Rare));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Staff09, XQConsts.EquipRarities.F_Unique));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Bow05, XQConsts.EquipRarities.C_Rare));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyWolfArmor, XQConsts.EquipRarities.C_Rare, 0));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyFighter, XQConsts.EquipRarities.C_Rare, 1));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyHighElf, XQConsts.EquipRarities.C_Rare, 0) { Durability = 4 });
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyRanger, XQConsts.EquipRarities.B_Uncommon, 0) { Durability = 4 });
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyDarkElf, XQConsts.EquipRarities.D_Heroic, XQGameContext.Rnd.Next(3)) { Durability = 4 });
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BodyFighter, XQConsts.EquipRarities.C_Rare, XQGameContext.Rnd.Next(3)) { Durability = 5 });
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerWolfArmor, XQConsts.EquipRarities.D_Heroic, 0));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.LowerDarkElf, XQConsts.EquipRarities.D_Heroic, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWolfArmor, XQConsts.EquipRarities.E_Legendary, 0));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsLeather, XQConsts.EquipRarities.E_Legendary, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWanderer, XQConsts.EquipRarities.E_Legendary, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsDarkElf, XQConsts.EquipRarities.E_Legendary, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.BootsChainmail, XQConsts.EquipRarities.E_Legendary, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesWolfArmor, XQConsts.EquipRarities.F_Unique, 0));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesDarkElf, XQConsts.EquipRarities.F_Unique, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadWolfArmor, XQConsts.EquipRarities.A_Common, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.HeadDarkElf, XQConsts.EquipRarities.A_Common, XQGameContext.Rnd.Next(3)));
            Slot.Equipments.Add(new GameCardEquipment(XQConsts.EquipCardTypes.Belt1, XQConsts.EquipRarities.A_Common, 0));
            Slot.Equipments.AddRange(CardsHelper.GetAllEquipmentCards(XQConsts.EquipCategories.Accessories));
            Slot.Equipments.AddRange(CardsHelper.GetAllEquipmentCards(XQConsts.EquipCategories.Belt));

            // Each equipment slot gets the first card of the matching category, or null if there
            // is none. For example, WeaponPrimary gets Sword09, the first weapon added above.
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponPrimary, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Weapon).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.WeaponSecondary, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Shield).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Head, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Head).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Body, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Body).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Lower, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Lower).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Boots, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Boots).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Gloves, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Gloves).FirstOrDefault());
            Slot.Hero.EquipmentSlots.Set(XQConsts.EquipSlots.Belt, Slot.Equipments.Where(x => x.EquipmentCategory == XQConsts.EquipCategories.Belt).FirstOrDefault());

            // ToList materialises the filtered cards so that List.ForEach can run over them. Belts
            // are left out of the affix initialisation.
            Slot.Equipments.Where(x => x.EquipmentCategory != XQConsts.EquipCategories.Belt)
                .ToList().ForEach(x => { x.InitAffixes(5, 2); });

            Slot.Hero.InitForNewGame();

            SaveCurrentSlot(XQConsts.SlotSaveTypes.NewSlot);
        }

        /// <summary>
        /// Adds a completion record for questId, with its info looked up and a completion time one
        /// day before now. The record goes straight into CompletedQuests, with no rewards, no
        /// analytics and no save.
        /// </summary>
        private static void AddCompletedQuest(string questId)
        {
            var fightQuest = new QuestStatus() 
            { 
                QuestId = questId,
            };
            fightQuest.Info = QuestsHelper.GetQuestInfo(fightQuest.QuestId);

            var completedFight = new CompletedQuestStatus(fightQuest);
            completedFight.CompletedTime = DateTime.Now.AddDays(-1);
            Slot.CompletedQuests.Add(completedFight);
        }
        
        /// <summary>
        /// Initializes Unity Monetization only on supported platforms and only if it is not already
        /// initialized. The false argument is the test-mode flag.
        /// </summary>
        public static void InitAds()
        {
            if (Monetization.isSupported && !Monetization.isInitialized)
            {
                Monetization.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            }
        }

        /// <summary>
        /// Pushes the stored frame-rate limit and quality level into Unity. A negative stored level
        /// is corrected in Settings but not saved here.
        /// </summary>
        public static void ApplyQualitySettings()
        {
            // 30 fps when the limit is enabled, otherwise 60.
            Application.targetFrameRate = Settings.IsFPSLimitEnabled ? 30 : 60;
            // A negative level falls back to 2. That is also the only level at which
            // IsRealTimeLightsEnabled and IsFogEnabled return true.
            if (Settings.QualityLevel < 0)
                Settings.QualityLevel = 2;
            
            // The true argument lets Unity apply expensive changes. Anti-aliasing is then forced
            // off, whatever the chosen quality level defines.
            QualitySettings.SetQualityLevel(Settings.QualityLevel, true);
            QualitySettings.antiAliasing = 0;
        }

        /// <summary>
        /// Replaces Slot with a fresh slot: a new hero, empty inventories and no completed quests.
        /// It starts either in the tutorial act 0 or directly in act 1.
        /// </summary>
        public static void CreateNewGameSlot(bool playTutorial)
        {
            // Any slot already in memory is dropped without being saved here.
            Slot = new SaveSlotStatus();
            Slot.IsNewSlot = true;
            // A new GUID becomes the slot id. SaveCurrentSlot builds the file name from it.
            Slot.SlotId = Guid.NewGuid().ToString();
            Slot.IsTutorialSkipped = !playTutorial;
            // LoadTime opens the play-time interval that SaveCurrentSlot and UpdateActPlayTime
            // measure from.
            Slot.LoadTime = DateTime.Now;

            // Initialize Hero            
            Slot.Hero = new Hero();
            Slot.Hero.InitForNewGame();
            Slot.Hero.Name = XQContext.GetRandomHeroName();
            Slot.GameDifficulty = 0;

            // Initialize Inventories
            Slot.Equipments = new List<GameCardEquipment>();
            Slot.Items = new List<GameCardItem>();

            // Initialize Completed Quests
            Slot.CompletedActs = new List<CompletedActStatus>();
            Slot.CompletedQuests = new List<CompletedQuestStatus>();

            // Only the tutorial path saves now. The act 1 path leaves IsNewSlot true and nothing
            // stored until SaveCurrentSlot is called. Unlike TutorialCompleted, neither path
            // creates an ally or any items.
            if (playTutorial)
            {
                Slot.ActiveAct = new ActStatus() { ActNumber = 0 };
                Slot.LocationId = "A0BASE";
                Slot.ActiveQuest = null;

                SaveCurrentSlot(XQConsts.SlotSaveTypes.NewSlot);
            }
            else
            {
                Slot.ActiveAct = new ActStatus() { ActNumber = 1 };
                Slot.LocationId = "A1BASE";
                Slot.ActiveQuest = null;
            }
        }

        /// <summary>
        /// Moves the slot from the tutorial into act 1. It installs the given hero, resets gold,
        /// ally, inventory and completed quests, and saves. It then marks the tutorial as played in
        /// the settings.
        /// </summary>
        public static void TutorialCompleted(Hero hero, int gameDifficulty)
        {
            hero.InitStats();
            Slot.Hero = hero;
            Slot.Hero.InitForNewGame();
            Slot.GameDifficulty = gameDifficulty;

            // Initialize Inventories
            Slot.PlayerGold = 0;
            Slot.Ally = new Ally(XQConsts.AllyTypes.default_knight, 1);
            Slot.Equipments = new List<GameCardEquipment>();
            // The equipment inventory starts with the cards the hero is wearing, so worn gear also
            // appears in the list.
            Slot.Equipments.AddRange(hero.EquipmentSlots.GetAsList());
            Slot.Items = new List<GameCardItem>();
            // Two passes plus the scroll give five items: two HP01, two MP01 and one teleport
            // scroll.
            for (int x = 0; x < 2; x++)
            {
                Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionHP01));
                Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.PotionMP01));
            }
            Slot.Items.Add(new GameCardItem(XQConsts.ItemCardTypes.ScrollOfTeleportation));

            // Initialize Completed Quests
            Slot.CompletedActs = new List<CompletedActStatus>();
            Slot.CompletedQuests = new List<CompletedQuestStatus>();

            // Go to the Act 1 base (first official act)
            Slot.ActiveAct = new ActStatus() { ActNumber = 1 };
            Slot.LocationId = "A1BASE";
            Slot.ActiveQuest = null;

            // Saved with the same save type that ActiveTaskCompleted uses when moving to a new
            // act.
            SaveCurrentSlot(XQConsts.SlotSaveTypes.ActCompleted);

            // The settings are saved right away. The tutorial-complete analytics event therefore
            // fires only on the first completion across all slots.
            bool firstTimePlayed = !XQContext.Settings.IsTutorialPlayed;
            XQContext.Settings.IsTutorialPlayed = true;
            XQContext.Settings.Save();

            // It's firts time that the Tutorial is completed from the Game
            if (firstTimePlayed)
            {
                AnalyticsHelper.LogTutorialComplete();
            }
        }

        /// <summary>
        /// Only a dead ally is revived: it gets a full reset, then half its HP removed through
        /// RemoveHalfHP. A living ally, or no ally, is left unchanged.
        /// </summary>
        public static void ResetAllyIfDead()
        {
            if (Slot.Ally != null && Slot.Ally.Status == XQConsts.CharStatuses.Dead)
            {
                Slot.Ally.InitForNewGame();
                Slot.Ally.RemoveHalfHP();
            }
        }

        /// <summary>
        /// Resets the ally whatever its status, optionally at half HP. It does nothing when the
        /// slot has no ally.
        /// </summary>
        public static void ResetAllyStatus(bool halfHp)
        {
            if (Slot.Ally != null)
            {
                Slot.Ally.InitForNewGame();

                if (halfHp)
                    Slot.Ally.RemoveHalfHP();
            }
        }
        
        /// <summary>
        /// Begins the new act.
        /// </summary>
        /// <param name="act">The act.</param>
        public static void BeginNewAct(GameActInfo act)
        {
            // A new ActStatus replaces the old one, so the play time and kill count of the
            // previous act are not carried over.
            Slot.ActiveAct = new ActStatus() { ActNumber = act.Number };

            // PrimaryQuestIds must hold at least one id; the first entry starts the act.
            var questId = act.PrimaryQuestIds[0];
            BeginPrimaryQuest(questId);
        }

        /// <summary>
        /// Begins the new quest.
        /// </summary>
        /// <param name="questId">The quest Id.</param>
        public static void BeginPrimaryQuest(string questId)
        {
            // Starts a primary quest at its first task and moves the slot to that task's location.
            // It does not save; the caller decides when the new state is stored.
            Slot.ActiveQuest = new QuestStatus() { QuestId = questId };
            Slot.ActiveQuest.Info = QuestsHelper.GetQuestInfo(Slot.ActiveQuest.QuestId);
            
            // Starts at the first task in the list, even if it is a start task.
            // RestartPrimaryQuest, by contrast, skips such a task.
            Slot.ActiveTask = new QuestTaskStatus() { TaskId = Slot.ActiveQuest.Info.Tasks[0].Id };
            Slot.ActiveTask.Info = Slot.ActiveQuest.Info.Tasks.Where(x => x.Id == Slot.ActiveTask.TaskId).FirstOrDefault();
            // LocationId is set before the IsTutorial checks below, so those checks test the new
            // quest's first location, not the previous one.
            Slot.LocationId = Slot.ActiveTask.Info.TaskLocationId;

            ResetAllyStatus(false);
            // Clears any parked primary quest, since a primary quest is now the active one.
            Slot.CurrentPrimaryQuest = null;

            // Log starting of the new quest but avoid doing this on Tutorial
            if (!IsTutorial)
            {
                AnalyticsHelper.LogQuestStarted(questId);
            }

            if (!IsTutorial)
            {
                Stats.StoreQuestStarted();
            }
        }

        /// <summary>
        /// Runs a side quest from a given task while the primary quest waits in
        /// CurrentPrimaryQuest.
        /// </summary>
        public static void BeginSideQuest(QuestInfo questInfo, QuestTaskInfo taskInfo)
        {
            // Side quests may start only from a primary quest. Otherwise CurrentPrimaryQuest would
            // be overwritten and the parked primary quest lost.
            if (Slot.ActiveQuest.Info.QuestType != XQConsts.QuestTypes.Primary)
            {
                throw new Exception("WARNING! Starting side quest from a NON PRIMARY quest!!!");
            }

            Slot.CurrentPrimaryQuest = Slot.ActiveQuest;
            Slot.ActiveQuest = new QuestStatus() { QuestId = questInfo.Id };
            Slot.ActiveQuest.Info = QuestsHelper.GetQuestInfo(Slot.ActiveQuest.QuestId);
            
            // The task comes from the caller rather than from the quest's first task, so the side
            // quest can begin at any task.
            Slot.ActiveTask = new QuestTaskStatus() { TaskId = taskInfo.Id };
            Slot.ActiveTask.Info = taskInfo;
            Slot.LocationId = taskInfo.TaskLocationId;

            // The given task is completed at once, which also saves the slot. If that task is
            // final, the side quest ends immediately and the primary quest is restored. If not,
            // play continues at the task whose id is one higher.
            ActiveTaskCompleted();

            // Analytics and stats are recorded after the save made by ActiveTaskCompleted.
            if (!IsTutorial)
            {
                AnalyticsHelper.LogQuestStarted(questInfo.Id);
            }

            if (!IsTutorial)
            {
                Stats.StoreQuestStarted();
            }
        }

        /// <summary>
        /// Same flow as BeginSideQuest, but the quest and its starting task, the first in its list,
        /// come from the MercenaryQuestInfo.
        /// </summary>
        public static void BeginMercenaryQuest(MercenaryQuestInfo quest)
        {
            // Same rule as for side quests: only a primary quest can be parked.
            if (Slot.ActiveQuest.Info.QuestType != XQConsts.QuestTypes.Primary)
            {
                throw new Exception("WARNING! Starting mercenary quest from a NON PRIMARY quest!!!");
            }

            Slot.CurrentPrimaryQuest = Slot.ActiveQuest;

            var questInfo = quest.Info;
            var taskInfo = quest.Info.Tasks[0];

            Slot.ActiveQuest = new QuestStatus() { QuestId = questInfo.Id };
            // The quest Info is looked up again by id, while the task Info is taken directly from
            // quest.Info.
            Slot.ActiveQuest.Info = QuestsHelper.GetQuestInfo(Slot.ActiveQuest.QuestId);

            Slot.ActiveTask = new QuestTaskStatus() { TaskId = taskInfo.Id };
            Slot.ActiveTask.Info = taskInfo;
            Slot.LocationId = taskInfo.TaskLocationId;

            ActiveTaskCompleted();

            if (!IsTutorial)
            {
                AnalyticsHelper.LogQuestStarted(questInfo.Id);
            }

            if (!IsTutorial)
            {
                Stats.StoreQuestStarted();
            }
        }

        /// <summary>
        /// Records a return point and moves the hero to the base of the current act, then saves.
        /// Only the non-manual case resets the hero and ally.
        /// </summary>
        public static void TeleportHeroBackToBase(bool isManualTeleportation, string locationId, Vector3 heroPosition)
        {
            // The base location depends only on the active act number.
            string baseLocationId = QuestsHelper.GetBaseLocationByAct(Slot.ActiveAct.ActNumber);
            // The return point stores the given location, the active quest and task, and the hero
            // position. UseTeleport later decides from UseCustomPosition whether to keep or drop
            // it.
            Slot.Teleport = new TeleportStatus()
            {
                LocationId = locationId,
                UseCustomPosition = isManualTeleportation,
                QuestId = ActiveQuest.QuestId,
                TaskId = ActiveTask.TaskId,
                PosX = heroPosition.x,
                PosY = heroPosition.y,
                PosZ = heroPosition.z
            };

            // The non-manual case, saved as DeadReturnedToBase, restores the hero and the ally at
            // full HP. A manual teleport keeps their current state.
            if (!isManualTeleportation)
            {
                Hero.InitForNewGame();
                ResetAllyStatus(false);
            }
            
            Slot.LocationId = baseLocationId;
            SaveCurrentSlot(isManualTeleportation ? 
                            XQConsts.SlotSaveTypes.TeleportToCustomPosition :
                            XQConsts.SlotSaveTypes.DeadReturnedToBase);
        }

        /// <summary>
        /// Stores a location and checkpoint id and saves at once as a GameCheckpoint.
        /// </summary>
        public static void SaveGameCheckpoint(string locationId, int checkpointId)
        {
            Slot.LocationId = locationId;
            Slot.SaveCheckpointId = checkpointId;
            SaveCurrentSlot(XQConsts.SlotSaveTypes.GameCheckpoint);
        }

        /// <summary>
        /// Moves the slot to the teleport's location and saves. There are three cases, described
        /// next.
        /// </summary>
        public static void UseTeleport(GameTeleport gameTeleport)
        {
            Slot.LocationId = gameTeleport.LocationId;
            // A slot teleport with a stored return point either clears a non-custom point and
            // saves as TaskCompleted, or keeps a custom point and saves as
            // TeleportToCustomPosition. Any other teleport only saves the new location as
            // TaskCompleted.
            if (gameTeleport.IsSlotTeleport && Slot.Teleport != null)
            {
                // Normal teleport, hero goes back to his last position
                if (!Slot.Teleport.UseCustomPosition)
                {
                    // Removes previous teleport position
                    Slot.Teleport = null;
                    SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
                }
                // Correct teleport, saves to indicate that we've used the teleport and must restore the 
                // Hero position, but the game continues where is left
                else
                {
                    SaveCurrentSlot(XQConsts.SlotSaveTypes.TeleportToCustomPosition);
                }
            }
            else
            {
                SaveCurrentSlot(XQConsts.SlotSaveTypes.TaskCompleted);
            }        
        }

        /// <summary>
        /// Closes the active task and moves the slot to what comes next: the next task, the next
        /// primary quest, a new act, game completion, or back to the parked primary quest. It saves
        /// once at the end and returns the rewards and flags for the completion dialog.
        /// </summary>
        public static XQConsts.TaskCompletedResult ActiveTaskCompleted()
        {
            // The save type starts as TaskCompleted and is upgraded below when a quest or act
            // ends.
            XQConsts.TaskCompletedResult result = new XQConsts.TaskCompletedResult();
            var saveType = XQConsts.SlotSaveTypes.TaskCompleted;

            // Save Slot
            Slot.ActiveQuest.CompletedTasks.Add(new CompletedQuestTaskStatus(Slot.ActiveTask));

            // A non-final task only advances to the next task id. A final task grants rewards,
            // records the quest and decides what comes next.
            if (Slot.ActiveTask.Info.IsFinal)
            {
                // Save completed quest name in order to get its name in the completed dialog
                result.CompletedQuestId = Slot.ActiveQuest.QuestId;

                // Gets XP and Gold Rewards
                if (Slot.ActiveQuest.Info.QuestType != XQConsts.QuestTypes.HorseRiding)
                {
                    // Reward arrays hold XP, gold and arcanes at indexes 0, 1 and 2. Horse-riding
                    // quests skip this block and get none of them.
                    var reward = new long[3];
                    if (Slot.ActiveQuest.Info.QuestType == XQConsts.QuestTypes.Mercenary)
                    {
                        var mercenaryQuest = QuestsHelper.GetMercenaryQuestById(ActiveQuest.QuestId);
                        reward = QuestsHelper.GetMercenaryQuestReward(Slot.Hero, mercenaryQuest);
                    }
                    else
                    {
                        reward = QuestsHelper.GetQuestReward(Slot.Hero, Slot.ActiveQuest.Info);
                    }

                    result.RewardXP = reward[0];
                    // Gold and arcanes are cast from long to int before being added to the slot.
                    result.RewardGold = (int)reward[1];
                    result.RewardArcanes = (int)reward[2];

                    // Only the quest XP sets HasIncreasedHeroLevel. A level gained from the act
                    // reward below is not reported in the result.
                    result.HasIncreasedHeroLevel = Slot.Hero.IncreaseCurrentXP(result.RewardXP);
                    Slot.PlayerGold += result.RewardGold;
                    Slot.PlayerArcanes += result.RewardArcanes;
                }

                // The completed quest is recorded before the branching below, which may replace
                // ActiveQuest.
                Slot.CompletedQuests.Add(new CompletedQuestStatus(Slot.ActiveQuest));
                AnalyticsHelper.LogQuestCompleted(result.CompletedQuestId);

                if (!IsTutorial)
                {
                    Stats.StoreQuestCompleted();
                }

                // Go to the next quest
                if (Slot.ActiveQuest.Info.QuestType == XQConsts.QuestTypes.Primary || 
                    Slot.ActiveQuest.Info.QuestType == XQConsts.QuestTypes.HorseRiding)
                {
                    // Primary and horse-riding quests continue the main line. Every other type
                    // returns to the parked primary quest.
                    saveType = XQConsts.SlotSaveTypes.PrimaryQuestCompleted;
                    result.IsPrimaryQuestCompleted = true;

                    // Gets next quest to play primary quest line
                    var nextActNumber = Slot.ActiveQuest.Info.ActNumber;
                    // An empty NextQuestId marks the last quest of the act.
                    var nextQuestId = Slot.ActiveQuest.Info.NextQuestId;

                    // no more quests in the act, then finish Act and play next
                    if (String.IsNullOrEmpty(nextQuestId))
                    {
                        // Save completed act
                        result.CompletedActNumber = nextActNumber;
                        result.IsActCompleted = true;
                        // For example, ending the last quest of act 4 makes nextActNumber 5, which
                        // is above 4 and completes the game. Ending act 2 makes it 3, and a new
                        // act starts.
                        nextActNumber++;

                        // Gets Act reward
                        var actReward = QuestsHelper.GetActReward(Slot.Hero, Slot.ActiveQuest.Info);
                        // The act reward uses the same index layout as the quest reward: XP, gold,
                        // arcanes.
                        result.ActRewardXP = actReward[0];
                        result.ActRewardGold = (int)actReward[1];
                        result.ActRewardArcanes = (int)actReward[2];

                        Slot.Hero.IncreaseCurrentXP(result.ActRewardXP);
                        Slot.PlayerGold += result.ActRewardGold;
                        Slot.PlayerArcanes += result.ActRewardArcanes;

                        if (nextActNumber > 4)
                        {
                            result.IsGameCompleted = true;
                        }
                    }
                    
                    if (result.IsActCompleted)
                    {
                        // Act play time is added before the act is copied into CompletedActs, so
                        // the record includes time since the last save.
                        UpdateActPlayTime();
                        Slot.CompletedActs.Add(new CompletedActStatus(Slot.ActiveAct));
                        AnalyticsHelper.LogActCompleted(Slot.ActiveQuest.Info.ActNumber);
                    }

                    if (!result.IsGameCompleted)
                    {
                        // Go to a new act
                        if (result.IsActCompleted)
                        {
                            // The new act starts with no quest, no parked quest and no location.
                            // BeginNewAct must run before quest code reads ActiveQuest.
                            saveType = XQConsts.SlotSaveTypes.ActCompleted;

                            // Start next act
                            Slot.ActiveAct = new ActStatus() { ActNumber = nextActNumber };
                            Slot.ActiveQuest = null;
                            Slot.CurrentPrimaryQuest = null;
                            Slot.LocationId = null;
                        }
                        // Move to next quest
                        else if (!String.IsNullOrEmpty(nextQuestId))
                        {
                            // BeginPrimaryQuest does not save, so the save at the end of this
                            // method stores the new quest.
                            BeginPrimaryQuest(nextQuestId);
                        }
                        else
                        {
                            throw new Exception("Could not find first quest for act number: " + nextActNumber);
                        }
                    }
                    else
                    {
                        // Game completion sets the flag behind IsGameCompletedAct4 and clears the
                        // act, quest and location.
                        saveType = XQConsts.SlotSaveTypes.ActCompleted;

                        Slot.IsGameCompletedAct4 = true;
                        Slot.ActiveAct = null;
                        Slot.ActiveQuest = null;
                        Slot.CurrentPrimaryQuest = null;
                        Slot.LocationId = null;
                    }
                }
                // Return to primary quest
                else
                {
                    // SideQuestCompleted restores the primary quest without saving; the save below
                    // stores it under SideQuestCompleted.
                    saveType = XQConsts.SlotSaveTypes.SideQuestCompleted;
                    result.IsSideQuestCompleted = true;
                    SideQuestCompleted(false);
                }
            }
            else
            { 
                // Go to the next task
                int nextTaskId = Slot.ActiveTask.TaskId + 1;
                // Task ids are expected to be consecutive. The next task is the one whose id is
                // one higher, so task 3 is followed by task 4. The location then follows that
                // task.
                Slot.ActiveTask = new QuestTaskStatus() { TaskId = nextTaskId };
                Slot.ActiveTask.Info = Slot.ActiveQuest.Info.Tasks.Where(x => x.Id == Slot.ActiveTask.TaskId).FirstOrDefault();
                Slot.LocationId = Slot.ActiveTask.Info.TaskLocationId;
            }

            // Save Slot
            SaveCurrentSlot(saveType);

            // The result carries every reward and flag set above; fields for branches not taken
            // keep their defaults.
            return result;
        }

        /// <summary>
        /// Leaves the active side, fight or mercenary quest and resumes the parked primary quest at
        /// its first incomplete task. It does not save. The isAbandoned argument is not read.
        /// </summary>
        public static void SideQuestCompleted(bool isAbandoned)
        {
            // ReturnFromSideQuestId keeps the id of the quest being left.
            Slot.ReturnFromSideQuestId = Slot.ActiveQuest.QuestId;
            // lastTaskLocationId takes the location of the side quest's first task (index 0), when
            // that task exists.
            string lastTaskLocationId = null;
            if (Slot.ActiveQuest != null && Slot.ActiveQuest.Info != null && Slot.ActiveQuest.Info.Tasks != null && Slot.ActiveQuest.Info.Tasks.Count > 0)
            {
                lastTaskLocationId = Slot.ActiveQuest.Info.Tasks[0].TaskLocationId;
            }

            Slot.ActiveQuest = Slot.CurrentPrimaryQuest;
            // GetFirstIncompleteTaskId picks the primary quest's resume point.
            Slot.ActiveTask = new QuestTaskStatus() { TaskId = Slot.ActiveQuest.GetFirstIncompleteTaskId() };
            Slot.ActiveTask.Info = Slot.ActiveQuest.Info.Tasks.Where(x => x.Id == Slot.ActiveTask.TaskId).FirstOrDefault();

            // Forces Last task if the abandoned task is the first one
            if (String.IsNullOrEmpty(lastTaskLocationId))
            {
                // Fallback when the side quest has no tasks, or its first task has no location:
                // use the resumed primary task's location.
                lastTaskLocationId = Slot.ActiveTask.Info.TaskLocationId;
            }

            Slot.LocationId = lastTaskLocationId;
            // Clearing CurrentPrimaryQuest ends the side-quest state, so IsPlayingSideQuest
            // becomes false.
            Slot.CurrentPrimaryQuest = null;
        }

        /// <summary>
        /// Returns to the primary quest, optionally restores hero and ally, and saves as
        /// SideQuestAbandoned.
        /// </summary>
        public static void AbandonSideQuest(bool restoreHero)
        {
            SideQuestCompleted(true);

            if (restoreHero)
            {
                Hero.InitForNewGame();
                ResetAllyStatus(false);
            }

            SaveCurrentSlot(XQConsts.SlotSaveTypes.SideQuestAbandoned);
        }

        /// <summary>
        /// Rewinds the active quest to its first playable task, restores hero and ally, and saves
        /// as QuestRestarted. Completed tasks and location lists already recorded on the quest are
        /// not cleared here.
        /// </summary>
        public static void RestartPrimaryQuest()
        {
            int taskIndex = 0;
            // A start task is skipped when other tasks follow. For example, tasks [1 start, 2, 3]
            // restart at task 2, while a quest whose only task is a start task restarts at that
            // task.
            if (Slot.ActiveQuest.Info.Tasks[taskIndex].IsStartTask && Slot.ActiveQuest.Info.Tasks.Count > 1)
            {
                taskIndex++;
            }

            Slot.ActiveTask = new QuestTaskStatus() { TaskId = Slot.ActiveQuest.Info.Tasks[taskIndex].Id };
            Slot.ActiveTask.Info = Slot.ActiveQuest.Info.Tasks.Where(x => x.Id == Slot.ActiveTask.TaskId).FirstOrDefault();
            Slot.LocationId = Slot.ActiveTask.Info.TaskLocationId;

            // Only a primary active quest clears CurrentPrimaryQuest. Restarting a side quest
            // keeps the parked primary quest so it can still be restored.
            if (Slot.ActiveQuest.Info.QuestType == XQConsts.QuestTypes.Primary)
            {
                Slot.CurrentPrimaryQuest = null;
            }

            ResetAllyStatus(false);
            Hero.InitForNewGame();
            SaveCurrentSlot(XQConsts.SlotSaveTypes.QuestRestarted);
        }

        /// <summary>
        /// Applies the difficulty-based death penalty to gold and current-level XP, restores hero
        /// and ally, and saves with the slot's previous save type.
        /// </summary>
        public static void SaveGameOver()
        {
            // Removes gold and XP
            float removeXPGoldDecimal = 0f;
            // Difficulty 0 has no penalty, 1 removes 10 percent and 2 removes 20 percent.
            if (Slot.GameDifficulty == 1)
            {
                removeXPGoldDecimal = 0.1f;
            }
            else if (Slot.GameDifficulty == 2)
            {
                removeXPGoldDecimal = 0.2f;
            }

            if (removeXPGoldDecimal > 0)
            {
                // Example at difficulty 2: 1000 gold loses 200 and keeps 800.
                var removeGold = Convert.ToInt32((Slot.PlayerGold * removeXPGoldDecimal));
                Slot.PlayerGold -= removeGold;

                // Only XP earned within the current level is cut. Example at difficulty 2:
                // CurrentXP 5000 with StartLevelRequiredXP 4000 loses 20 percent of 1000, so 200,
                // leaving 4800. The hero therefore does not drop below the level's starting XP.
                var removeXp = Convert.ToInt64(((Slot.Hero.CurrentXP - Slot.Hero.StartLevelRequiredXP) * removeXPGoldDecimal));
                Slot.Hero.CurrentXP -= removeXp;
            }

            // After the reset, the save passes Slot.SaveType, so the stored save type stays what
            // the last save set.
            ResetAllyStatus(false);
            Hero.InitForNewGame();

            // Save Slot
            SaveCurrentSlot(Slot.SaveType);
        }

        /// <summary>
        /// Writes Slot to storage and updates its entry in the slot index. It does nothing when no
        /// slot is loaded.
        /// </summary>
        public static void SaveCurrentSlot(XQConsts.SlotSaveTypes saveType)
        {
            if (Slot != null)
            {
                var slotInfo = default(SaveSlotInfo);
                // A new slot's first save creates its index entry, with a file name built from the
                // slot id. Later saves find the entry by id.
                if (Slot.IsNewSlot)
                {
                    slotInfo = new SaveSlotInfo();
                    slotInfo.SlotId = Slot.SlotId;
                    slotInfo.FileName = "xvss_" + slotInfo.SlotId + ".xqss";
                    slotInfo.GameDifficulty = Slot.GameDifficulty;
                    Slots.SavedSlotsInfos.Add(slotInfo);
                }
                else
                {
                    // A slot that is not new is expected to have an index entry from an earlier
                    // save.
                    slotInfo = Slots.GetSlotById(Slot.SlotId);
                }

                slotInfo.Hero = Slot.Hero;
                slotInfo.ActiveQuest = Slot.ActiveQuest;
                slotInfo.LocationId = Slot.LocationId;
                slotInfo.SaveType = saveType;

                // Store only if it's played less than 10 days
                var currPlayTime = DateTime.Now.Subtract(Slot.LoadTime);
                // Example: 2 hours since LoadTime adds 2 hours of ticks to the slot total. A gap
                // of 10 days or more adds nothing.
                if (currPlayTime.TotalDays < 10)
                {
                    slotInfo.TotalPlayTimeTicks += currPlayTime.Ticks;
                }

                // UpdateActPlayTime must run before LoadTime is reset below, because both measure
                // from it.
                UpdateActPlayTime();
                slotInfo.SaveTime = DateTime.Now;
                Slot.SaveType = saveType;
                Slot.IsNewSlot = false;
                // Resetting LoadTime starts the next interval, so each stretch of play is counted
                // once.
                Slot.LoadTime = DateTime.Now;

                // The index is saved before the slot's own file.
                Slots.Save();
                Slot.Save(slotInfo);
                // Set on every successful save for UI code to read.
                RequestShowProgressSaved = true;
            }
        }

        /// <summary>
        /// Adds the time since LoadTime to the active act's play time. It does not reset LoadTime;
        /// SaveCurrentSlot does that after calling this.
        /// </summary>
        private static void UpdateActPlayTime()
        {
            if (Slot.ActiveAct != null)
            {
                var currPlayTime = DateTime.Now.Subtract(Slot.LoadTime);

                // We just store if the time increased is less tan 10 days. This way we avoid huge play times
                // when the application saves its game slot each time it goes to pause mode
                if (currPlayTime.TotalDays < 10)
                {
                    Slot.ActiveAct.TotalPlayTimeTicks += currPlayTime.Ticks;
                }
            }
        }

        /// <summary>
        /// Removes the slot only through the Slots index; the in-memory Slot is not touched, even
        /// if it has that id.
        /// </summary>
        public static void DeleteGameSlot(string slotId)
        {
            Slots.DeleteSlotById(slotId);
        }

        /// <summary>
        /// Replaces Slot with the stored slot. LoadTime is set after InitAfterLoad, so play time
        /// counts from the end of loading.
        /// </summary>
        public static void LoadSavedSlot(SaveSlotInfo slotInfo)
        {
            Slot = SaveSlotStatus.Load(slotInfo);
            Slot.InitAfterLoad();
            Slot.LoadTime = DateTime.Now;
        }
        #endregion

        #region COMMON METHODS

        /// <summary>
        /// True for a width-to-height ratio below 1.45. A 4:3 screen at about 1.33 qualifies, while
        /// 16:9 at about 1.78 does not.
        /// </summary>
        public static bool IsScreen43
        {
            get
            {
                var sRatio = (float)Screen.width / (float)Screen.height;
                return sRatio < 1.45f;
            }
        }

        /// <summary>
        /// True for a ratio above 2.0. For example, 19.5:9 at about 2.17 qualifies, while 16:9 at
        /// about 1.78 does not.
        /// </summary>
        public static bool IsScreenHighRatio
        {
            get
            {
                var sRatio = (float)Screen.width / (float)Screen.height;
                return sRatio > 2f;
            }
        }

        /// <summary>
        /// Counts one unit of progress on the active task. A nonzero itemCounterId is also
        /// recorded, and the list is created on first use. An id of 0 counts without being
        /// recorded. Nothing happens without an active task.
        /// </summary>
        public static void IncreaseTaskQuantity(int itemCounterId)
        {
            if (ActiveTask != null)
            {
                ActiveTask.CurrentQuantity++;

                if (itemCounterId != 0)
                {
                    if (ActiveTask.TaskCounterItemIds == null)
                    {
                        ActiveTask.TaskCounterItemIds = new List<int>();
                    }

                    ActiveTask.TaskCounterItemIds.Add(itemCounterId);
                }
            }
        }
        
        /// <summary>
        /// True once the count reaches the task's target. For example, ValueQuantity 5 is met after
        /// five IncreaseTaskQuantity calls. It is false when there is no task or task info.
        /// </summary>
        public static bool IsTaskCompleted()
        {
            return ActiveTask != null && ActiveTask.Info != null && ActiveTask.CurrentQuantity >= ActiveTask.Info.ValueQuantity;
        }

        /// <summary>
        /// True when any completion record carries this quest id, and false when the list is null.
        /// </summary>
        public static bool IsQuestCompleted(string questId)
        {
            var res = Slot.CompletedQuests == null ? null : Slot.CompletedQuests.Where(x => x.QuestId == questId).FirstOrDefault();
            return res != null;
        }

        public static bool IsActiveQuest(string questId)
        {
            // Null-safe: with no active quest the answer is false.
            return ActiveQuest != null && ActiveQuest.QuestId == questId;
        }

        /// <summary>
        /// Credits a kill to the active act and gives the hero the enemy's XP. It returns whether
        /// the hero levelled up.
        /// </summary>
        public static bool EnemyKilled(Enemy enemy)
        {
            // Do not gives benefits playing tutorial
            if (IsTutorial)
            {
                // Inside the tutorial location, kills give nothing and the act counter is not
                // touched.
                return false;
            }

            // ActiveAct must be set here; kills are counted per act.
            Slot.ActiveAct.EnemiesKilled++;

            // Hero gets XP
            var gainedXP = enemy.XPPerKill;
            var increasedLevel = Hero.IncreaseCurrentXP(gainedXP);

            return increasedLevel;
        }
        
        /// <summary>
        /// Pays SellCost only if the item is found in the inventory. An item that is not there
        /// changes nothing.
        /// </summary>
        public static void SellItem(GameCardItem item)
        {
            var itemIndex = Slot.Items.IndexOf(item);
            if (itemIndex >= 0)
            {
                Slot.Items.RemoveAt(itemIndex);
                Slot.PlayerGold += item.SellCost;
            }
        }

        /// <summary>
        /// There is no gold check here, so gold goes below zero if GoldCost exceeds it.
        /// AutoBuyPotions checks the gold before calling this.
        /// </summary>
        public static void BuyItem(GameCardItem item)
        {
            Slot.Items.Add(item);
            Slot.PlayerGold -= item.GoldCost;
        }

        /// <summary>
        /// Unequips the card first, so the hero does not keep wearing a card that has left the
        /// inventory. Payment happens only if the card is found.
        /// </summary>
        public static void SellEquipment(GameCardEquipment item)
        {
            var itemIndex = Slot.Equipments.IndexOf(item);
            if (itemIndex >= 0)
            {
                Hero.UnequipItem(item);
                Slot.Equipments.RemoveAt(itemIndex);
                Slot.PlayerGold += item.SellCost;
            }
        }

        /// <summary>
        /// Identifies an item.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void IdentifyEquipment(GameCardEquipment item)
        {
            int goldCost, arcanesCost = 0;
            LevelHelper.GetIdentifyItemCosts(item, out goldCost, out arcanesCost);
            item.IsUnidentified = false;
            Slot.PlayerGold -= goldCost;
            Slot.PlayerArcanes -= arcanesCost;

            // Example: 50 gold against a cost of 80 ends at 0, not -30.
            if (Slot.PlayerGold < 0)
            {
                Slot.PlayerGold = 0;
            }

            if (Slot.PlayerArcanes < 0)
            {
                Slot.PlayerArcanes = 0;
            }

            // Analytics failures are swallowed, so they cannot undo the identification already
            // applied.
            try { AnalyticsHelper.LogEvent("ItemIdentified", new Dictionary<string, object> { { "EquipRarity", item.Rarity.ToString() }, { "GoldCost", goldCost }, { "ArcanesCost", arcanesCost } }); }
            catch { };
        }

        /// <summary>
        /// Extracts an affix from a an equipment card and keeps it in DB
        /// </summary>
        /// <param name="equip">The equip.</param>
        /// <param name="affix">The affix.</param>
        /// <returns>true if it was done, false if there was a problem</returns>
        public static bool ExtractAffix(GameCardEquipment equip, EquipmentAffix affix)
        {
            int goldCost, arcanesCost = 0;
            LevelHelper.GetExtractSocketsCosts(affix, out goldCost, out arcanesCost);

            var affixIndex = equip.Suffixes.IndexOf(affix);
            if (affixIndex >= 0)
            {
                equip.Suffixes.RemoveAt(affixIndex);

                XQContext.Affixes.Add(affix);
                Slot.PlayerGold -= goldCost;
                Slot.PlayerArcanes -= arcanesCost;

                // Both currencies are clamped at zero, as in IdentifyEquipment.
                if (Slot.PlayerGold < 0)
                {
                    Slot.PlayerGold = 0;
                }

                if (Slot.PlayerArcanes < 0)
                {
                    Slot.PlayerArcanes = 0;
                }

                try { AnalyticsHelper.LogEvent("SocketExtracted", new Dictionary<string, object> { { "EquipRarity", equip.Rarity.ToString() }, { "GoldCost", goldCost }, { "ArcanesCost", arcanesCost } }); }
                catch { };
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enchants an equipment card sorcked and keeps it in DB
        /// </summary>
        /// <param name="equip">The equip.</param>
        /// <param name="affix">The affix.</param>
        /// <returns>true if it was done, false if there was a problem</returns>
        public static bool EnchantAffix(GameCardEquipment equip, EquipmentAffix affix)
        {
            // The reverse of ExtractAffix: takes the affix from the slot's pool and appends it to
            // the card's suffixes. If the affix is not in the pool, nothing is charged and false
            // is returned.
            int goldCost, arcanesCost = 0;
            LevelHelper.GetEnchantSocketsCosts(affix, out goldCost, out arcanesCost);

            var affixIndex = XQContext.Affixes.IndexOf(affix);
            if (affixIndex >= 0)
            {
                XQContext.Affixes.RemoveAt(affixIndex);
                equip.Suffixes.Add(affix);
                Slot.PlayerGold -= goldCost;
                Slot.PlayerArcanes -= arcanesCost;

                if (Slot.PlayerGold < 0)
                {
                    Slot.PlayerGold = 0;
                }

                if (Slot.PlayerArcanes < 0)
                {
                    Slot.PlayerArcanes = 0;
                }

                try { AnalyticsHelper.LogEvent("SocketEnchanted", new Dictionary<string, object> { { "EquipRarity", equip.Rarity.ToString() }, { "GoldCost", goldCost }, { "ArcanesCost", arcanesCost } }); }
                catch { };
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like BuyItem, there is no gold check.
        /// </summary>
        public static void BuyEquipment(GameCardEquipment item)
        {
            Slot.Equipments.Add(item);
            Slot.PlayerGold -= item.GoldCost;
        }

        /// <summary>
        /// A buyback costs the card's SellCost, the same amount that selling it paid out.
        /// </summary>
        public static void BuyBackEquipment(GameCardEquipment item)
        {
            Slot.Equipments.Add(item);
            Slot.PlayerGold -= item.SellCost;
        }
        

        /// <summary>
        /// Counts the completed quests whose ids belong to the act's list for the requested quest
        /// type. It returns 0 when nothing has been recorded.
        /// </summary>
        public static int GetCompletedQuestsCount(GameActInfo act, XQConsts.QuestTypes questType)
        {
            if (Slot.CompletedQuests != null)
            {
                // Primary, and any type not matched below, uses the act's primary quest ids.
                List<string> actQuests = act.PrimaryQuestIds;
                if (questType == XQConsts.QuestTypes.Side)
                {
                    actQuests = act.SideQuestIds;
                }
                else if (questType == XQConsts.QuestTypes.Fight)
                {
                    actQuests = act.FightQuestIds;
                }
                else if (questType == XQConsts.QuestTypes.HorseRiding)
                {
                    actQuests = act.HorseQuestIds;
                }
                else if (questType == XQConsts.QuestTypes.Mercenary)
                {
                    actQuests = act.MercenaryQuestIds;
                }

                // A quest id that was completed more than once is counted once per distinct record
                // object.
                return Slot.CompletedQuests.Where(x => actQuests.Contains(x.QuestId)).Distinct().Count();
            }

            return 0;
        }        

        /// <summary>
        /// Returns True if the actual quest is a fight quest. False otherwise
        /// </summary>
        public static bool IsPlayingFightQuest()
        {
            return ActiveQuest != null && ActiveQuest.Info != null &&
                   ActiveQuest.Info.QuestType == XQConsts.QuestTypes.Fight;
        }

        /// <summary>
        /// Returns True if the actual quest is a secondary quest. False if the quest is primary
        /// </summary>
        public static bool IsPlayingSideQuest()
        {
            // Any non-primary type counts, fight and mercenary included, as long as a primary
            // quest is parked.
            return ActiveQuest != null && ActiveQuest.Info != null && ActiveQuest.Info.QuestType != XQConsts.QuestTypes.Primary &&
                Slot.CurrentPrimaryQuest != null;
        }

        /// <summary>
        /// Returns True if the actual quest is a mercenary quest. False otherwise
        /// </summary>
        public static bool IsPlayingMercenaryQuest()
        {
            return ActiveQuest != null && ActiveQuest.Info != null &&
                   ActiveQuest.Info.QuestType == XQConsts.QuestTypes.Mercenary;
        }

        /// <summary>
        /// Gets the current primary quest.
        /// </summary>
        /// <returns></returns>
        public static QuestStatus GetCurrentPrimaryQuest()
        {
            // During a side quest the parked primary quest wins. Otherwise the active quest is
            // returned, which may be null.
            var result = Slot.ActiveQuest;
            if (Slot.CurrentPrimaryQuest != null)
            {
                result = Slot.CurrentPrimaryQuest;
            }

            return result;
        }

        /// <summary>
        /// Determines if the location is enabled.
        /// </summary>
        /// <param name="locationId">The locations Id</param>
        /// <returns></returns>
        public static bool IsLocationEnabled(string locationId)
        {
            // Completed locations live on the primary quest. They stay disabled through side
            // quests, and since BeginPrimaryQuest creates a new QuestStatus, they start empty for
            // each new primary quest.
            var primaryQuest = GetCurrentPrimaryQuest();

            if (primaryQuest != null && primaryQuest.CompletedLocations != null && primaryQuest.CompletedLocations.Contains(locationId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the location cannot be returned
        /// </summary>
        /// <param name="locationId">The locations Id</param>
        /// <returns></returns>
        public static bool IsNonRepetableLocation(string locationId)
        {
            // Exactly these two location ids are treated as non-repeatable.
            return locationId == "A1O1X1" || locationId == "A1O2X1";
        }
        
        /// <summary>
        /// Appends without a duplicate check. IsLocationEnabled only asks Contains, so repeats do
        /// not change its answer.
        /// </summary>
        public static void SetLocationCompleted(string locationId)
        {
            var primaryQuest = GetCurrentPrimaryQuest();
            if (primaryQuest != null)
            {
                // creates primary quest locations disabler if it is needed
                if (primaryQuest.CompletedLocations == null)
                {
                    primaryQuest.CompletedLocations = new List<string>();
                }

                primaryQuest.CompletedLocations.Add(locationId);
            }
        }

        /// <summary>
        /// Records a killed focus enemy on the primary quest; ids already present are not added
        /// again.
        /// </summary>
        public static void SetFocusEnemyKilled(string focusObjectId)
        {
            var primaryQuest = GetCurrentPrimaryQuest();
            if (primaryQuest != null)
            {
                // creates primary quest locations disabler if it is needed
                if (primaryQuest.FocusObjectsKilled == null)
                {
                    primaryQuest.FocusObjectsKilled = new List<string>();
                }

                if (!primaryQuest.FocusObjectsKilled.Contains(focusObjectId))
                {
                    primaryQuest.FocusObjectsKilled.Add(focusObjectId);
                }
            }
        }

        /// <summary>
        /// Returns false once the id is recorded, and true otherwise. It is also true when there is
        /// no primary quest or no list.
        /// </summary>
        public static bool IsFocusEnemyKilled(string focusObjectId)
        {
            var primaryQuest = GetCurrentPrimaryQuest();
            if (primaryQuest != null && primaryQuest.FocusObjectsKilled != null)
            {
                if (primaryQuest.FocusObjectsKilled.Contains(focusObjectId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if the object must be opened when you enter to the room
        /// </summary>
        public static void SetObjectOpened(string locationId, int objectId, bool isOpenable)
        {
            try
            {
                var activeQuest = ActiveQuest;

                if (activeQuest != null)
                {
                    // creates open list if it is needed
                    if (activeQuest.ObjectsOpened == null)
                    {
                        activeQuest.ObjectsOpened = new List<QuestOpenable>();
                    }

                    var newStatus = new QuestOpenable(locationId, objectId, isOpenable);
                    // Contains uses QuestOpenable's equality to skip entries already present.
                    if (!activeQuest.ObjectsOpened.Contains(newStatus))
                    {
                        activeQuest.ObjectsOpened.Add(newStatus);
                    }
                }
            }
            catch (Exception erd)
            {
                LogHelper.LogDebug("Error: " + erd);
            }
        }

        /// <summary>
        /// Determines if the teleport is disabled.
        /// </summary>
        /// <returns></returns>
        public static bool IsTeleportDisabled()
        {
            // True only when a slot with an active quest has an active task flagged
            // TeleportDisabled. Any missing link returns false.
            return Slot != null && Slot.ActiveQuest != null && Slot.ActiveTask != null && Slot.ActiveTask.Info != null && Slot.ActiveTask.Info.TaskSpecial == XQConsts.TaskSpecials.TeleportDisabled;
        }

        /// <summary>
        /// Called when the culture is changed
        /// </summary>
        public static void CultureChanged()
        {
            try
            {
                XAchievRes.Reset();
                XCardsRes.Reset();
                XHelpRes.Reset();
                XIAPRes.Reset();
                XRes.Reset();
                XUIRes.Reset();
                XMonstersRes.Reset();
                XSpellsRes.Reset();
                XQuestsRes.Reset();
                XLocationsRes.Reset();
            }
            catch (Exception erd)
            {
                LogHelper.LogDebug("Error: " + erd);
            }
        }
        
        public static string GetRandomHeroName()
        {
            var names = new string[] { "Gardann", "Hacas", "Venli", "Aja", "Elida", "Ralas", "Riemit", "Wiling",
                "Hesisen", "Claga", "Tonand", "Wilsean", "Guthord", "Anneegar", "Laftol", "Phercen", "Ferumni",
                "Seanwaru", "Sota", "Ferelf", "Don", "Maalett", "Dra", "Dara", "Ricriken", "Crowron", "Chard",
                "Ceobras", "Ferumris", "Lenroc", "Drytrob", "Joanclavid", "Wardelf", "Sanlewen" };

            // Picks one entry of the fixed array by an index drawn from XQGameContext.Rnd.
            return names[XQGameContext.Rnd.Next(names.Length)];
        }

        public static bool IsProductPurchased(string productId)
        {
            // False when purchases were not loaded or hold no durable product list.
            return PurchasedItems != null && PurchasedItems.IAPDurableProducts != null && PurchasedItems.IAPDurableProducts.Contains(productId);
        }

        public static bool IsRealTimeLightsEnabled()
        {
            // Real-time lights and fog both require quality level 2, the fallback level set by
            // ApplyQualitySettings.
            return XQContext.Settings.QualityLevel == 2;
        }

        public static bool IsFogEnabled()
        {
            return XQContext.Settings.QualityLevel == 2;
        }

        /// <summary>
        /// Respec hero points. Removes arcanes means the respec type was selected
        /// result contains the type of respec selected to remove arcane. If result == XQConsts.GameRespecResults.None
        /// no respec was executed, the method only increases character stats with automatic setting
        /// </summary>
        public static void RespecHero(XQConsts.GameRespecResults result)
        {
            if (result != XQConsts.GameRespecResults.None)
            {
                int statsArcanes, spellsArcanes, bothStatsAndSpellsArcanes = 0;
                // The three costs come from LevelHelper together; only the one matching the respec
                // type is charged.
                LevelHelper.GetRespectCosts(out statsArcanes, out spellsArcanes, out bothStatsAndSpellsArcanes);

                // Removes arcanes
                if (result == XQConsts.GameRespecResults.Stats)
                {
                    Slot.PlayerArcanes -= statsArcanes;
                }
                else if (result == XQConsts.GameRespecResults.Skills)
                {
                    Slot.PlayerArcanes -= spellsArcanes;
                }
                else if (result == XQConsts.GameRespecResults.StatsAndSkills)
                {
                    Slot.PlayerArcanes -= bothStatsAndSpellsArcanes;
                }
                // Arcanes are clamped at zero, so a respec still runs when the player cannot cover
                // the cost.
                if (Slot.PlayerArcanes < 0)
                {
                    Slot.PlayerArcanes = 0;
                }

                // Execute respec actions. Resetting stats and/or skills
                if (result == XQConsts.GameRespecResults.Stats || result == XQConsts.GameRespecResults.StatsAndSkills)
                {
                    // Respec stats
                    var totalStats = Hero.Stats.UserStr + Hero.Stats.UserInt + Hero.Stats.UserDex + Hero.Stats.UserCon;
                    // All allocated stats go back into AvailableStatsPoints. For example, Str 5,
                    // Dex 2, Int 0, Con 3 returns 10 points. EditStats is reset and
                    // CheckHeroesEquipment runs after the stats are zeroed.
                    Hero.Stats.UserStr = 0;
                    Hero.Stats.UserInt = 0;
                    Hero.Stats.UserDex = 0;
                    Hero.Stats.UserCon = 0;
                    Hero.AvailableStatsPoints += totalStats;
                    Hero.EditStats = new Domain.Character.StdStats();
                    Hero.CheckHeroesEquipment();
                }

                if (result == XQConsts.GameRespecResults.Skills || result == XQConsts.GameRespecResults.StatsAndSkills)
                {
                    // Respec skills
                    var totalSkills = Hero.Spells.Sum(x => x.SpellLevel);
                    // Every spell level is refunded and the spell list is emptied. For example,
                    // ChargedHit at level 3 and Stomp at level 2 return 5 spell points.
                    Hero.AvailableSpellPoints += totalSkills;
                    Hero.Spells.Clear();
                }
            }
        }
        
        /// <summary>
        /// Makes the ally the slot's ally and appends a hire record. Gold and arcanes are charged
        /// only for the first hire of that ally type.
        /// </summary>
        public static void HireAllyAndActivate(Ally ally)
        {
            // Charges gold and arcanes only if the ally type was not hired before
            if (!IsAllyAlreadyHired(ally.AllyType))
            {
                // These costs are not clamped at zero, unlike those in the identify and socket
                // methods.
                Slot.PlayerGold -= ally.HireGoldCost;
                Slot.PlayerArcanes -= ally.HireArcanesCost;
            }

            Slot.Ally = ally;
            if (Slot.HiredAllies == null)
            {
                Slot.HiredAllies = new List<HiredAllyStatus>();
            }

            // A record is appended on every hire, rehires included, so one type can appear several
            // times. IsAllyAlreadyHired needs only one match.
            Slot.HiredAllies.Add(new HiredAllyStatus()
                {
                    AllyType = ally.AllyType,
                    HireCharLevel = ally.CharLevel,
                    HireGoldCost = ally.HireGoldCost,
                    HireArcanesCost = ally.HireArcanesCost,
                    HireLocationId = Slot.LocationId,
                    HireQuestId = Slot.ActiveQuest == null ? String.Empty : Slot.ActiveQuest.QuestId
                });
        }

        public static bool IsAllyAlreadyHired(XQConsts.AllyTypes allyType)
        {
            // False when no hire list exists yet.
            if (Slot.HiredAllies != null && Slot.HiredAllies.Count(x => x.AllyType == allyType) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The revive cost grows with the act number and adds 10 on difficulty 1.
        /// </summary>
        public static int GetReviveArcanesCost()
        {
            // Acts 0 and 1 cost 10, act 2 costs 15, act 3 costs 20, act 4 costs 25, and act 5 and
            // above cost 30. For example, act 3 on difficulty 1 costs 20 + 10 = 30. Difficulty 2
            // adds nothing.
            int cost = 10;
            if (Slot.ActiveAct.ActNumber == 2)
            {
                cost = 15;
            }            
            else if (Slot.ActiveAct.ActNumber == 3)
            {
                cost = 20;
            }            
            else if (Slot.ActiveAct.ActNumber == 4)
            {
                cost = 25;
            }
            else if (Slot.ActiveAct.ActNumber >= 5)
            {
                cost = 30;
            }

            if (Slot.GameDifficulty == 1)
            {
                cost += 10;
            }

            return cost;
        }

        /// <summary>
        /// Returns a fixed store page address.
        /// </summary>
        public static string GetAppStoreUrl()
        {
            return "https://play.google.com/store/apps/details?id=com.zenvodor.xquestarpg1";
        }

        /// <summary>
        /// Autos the increase heroes stats.
        /// </summary>
        public static void AutoIncreaseHeroesStats(bool log)
        {
            var hero = Hero;
            if (hero.AvailableStatsPoints > 0)
            {
                while (hero.AvailableStatsPoints > 0)
                {
                    // Even levels add 1 each to Int, Dex and Con and 2 to Str. Odd levels add 2 to
                    // Con, 2 to Str and 1 to Dex. Either pattern adds 5 points.
                    if (hero.CharLevel % 2 == 0)
                    {
                        hero.Stats.UserInt++;
                        hero.Stats.UserDex++;
                        hero.Stats.UserCon++;
                        hero.Stats.UserStr += 2;
                    }
                    else
                    {
                        hero.Stats.UserCon += 2;
                        hero.Stats.UserStr += 2;
                        hero.Stats.UserDex++;
                    }

                    // Example: 10 points run two rounds and end at 0. The loop stops only at zero
                    // or below, so 7 points also run two rounds and end at -3.
                    hero.AvailableStatsPoints -= 5;
                    // HP and MP are refilled to the new maximums after every round.
                    hero.HPCurrent = hero.GetMaxHealthPoints();
                    hero.MPCurrent = hero.GetMaxMagicPoints();
                }

                if (log)
                {
                    X.LogHeroStats(hero);
                }
            }
        }

        /// <summary>
        /// Tops up potions when either the HP or MP stock is below 5. It buys at most 4 potions,
        /// limited further by free inventory space.
        /// </summary>
        public static void AutoBuyPotions()
        {
            // Example: 10 free spaces are capped to 4 purchase attempts, while 2 free spaces allow
            // 2.
            var space = Hero.GetInventorySpace();
            if (space > 4)
                space = 4;
            int hp = Slot.GetPotionsCount(true);
            int mp = Slot.GetPotionsCount(false);
            if (hp < 5 || mp < 5)
            {
                for (int x = 0; x < space; x++)
                {
                    // Each attempt first takes a random choice from XQGameContext.RndPct(30).
                    int pctHp = 30;
                    bool buyHp = XQGameContext.RndPct(pctHp);

                    // When only one kind is short, the random choice is overridden so that kind is
                    // bought.
                    if (hp >= 5 && mp < 5)
                        buyHp = true;
                    if (hp < 5 && mp >= 5)
                        buyHp = false;

                    List<XQConsts.ItemCardTypes> types = new List<XQConsts.ItemCardTypes>();
                    // A false buyHp fills the HP list and a true one the MP list. The overrides
                    // above therefore pick MP when only MP is short, and HP when only HP is short.
                    if (!buyHp)
                    {
                        types.AddRange(new XQConsts.ItemCardTypes[] {
                            XQConsts.ItemCardTypes.PotionHP01,
                            XQConsts.ItemCardTypes.PotionHP02,
                            XQConsts.ItemCardTypes.PotionHP03,
                            XQConsts.ItemCardTypes.PotionHP04,
                            XQConsts.ItemCardTypes.PotionHP05
                        });
                    }
                    else
                    {
                        types.AddRange(new XQConsts.ItemCardTypes[] {
                            XQConsts.ItemCardTypes.PotionMP01,
                            XQConsts.ItemCardTypes.PotionMP02,
                            XQConsts.ItemCardTypes.PotionMP03,
                            XQConsts.ItemCardTypes.PotionMP04,
                            XQConsts.ItemCardTypes.PotionMP05,
                        });
                    }

                    // Tries the strongest potion first, index 4 down to 0, and buys the first one
                    // whose cost is strictly below current gold. With too little gold, the attempt
                    // buys nothing.
                    for (int i = types.Count - 1; i >= 0; i--)
                    {
                        GameCardItem item = new GameCardItem(types[i]);
                        if (Slot.PlayerGold > item.GoldCost)
                        {
                            BuyItem(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Autos the buy equip.
        /// </summary>
        /// <returns>true if a is done action</returns>
        public static bool AutoBuyEquip()
        {
            bool done = false;

            var equips = CardsHelper.GetMerchantEquipments(Hero.CharLevel);
            XQConsts.EquipSubCategories[] excludeSubCategories = null;
            excludeSubCategories = new XQConsts.EquipSubCategories[] { XQConsts.EquipSubCategories.Bow };
            // Sorting by category and then by price puts the most expensive card of the highest
            // category at the end of the list.
            equips = equips.Where(x => !excludeSubCategories.Contains(x.EquipmentSubCategory))
                .OrderBy(x => (int)x.EquipmentCategory)
                .ThenBy(x => x.GoldCost)
                .ToList();

            // Walking from the end visits the priciest candidates first. Removing the current
            // element keeps the lower indices still to be visited valid.
            for (int i = equips.Count - 1; i >= 0; i--)
            {
                var equip = equips[i];
                // Gold must be strictly greater than the price, and both the card's own checks and
                // the shield and pants rules in IsEquippable must pass.
                if (Slot.PlayerGold > equip.GoldCost &&
                    CardsHelper.IsEquipmentEquippable(equip, Hero) &&
                    IsEquippable(equip, Hero))
                {
                    // The candidate is compared with the first worn card of the same category.
                    var currEquip = Hero.EquipmentSlots.GetAsList().Where(x => x.EquipmentCategory == equip.EquipmentCategory).FirstOrDefault();
                    if (currEquip != null)
                    {
                        if (IsBetterEquipment(Hero, currEquip, equip))
                        {
                            Slot.Equipments.Add(equip);
                            Slot.Equipments.Remove(currEquip);
                            Slot.PlayerGold -= equip.GoldCost;
                            // The net cost is GoldCost minus the old card's SellCost; for example,
                            // 500 - 120 = 380 gold.
                            Slot.PlayerGold += currEquip.SellCost;

                            Hero.EquipItem(equip, true);
                            equips.Remove(equip);
                            X.Log("SELL", currEquip.EquipmentType.ToString(), currEquip.SellCost.ToString("#,##0"), "SET " + currEquip.SetNumber, currEquip.Rarity.ToString(), "AFFIX: " + currEquip.Suffixes.Count);
                            X.Log("PURCHASE", equip.EquipmentType.ToString(), equip.GoldCost.ToString("#,##0"), "SET " + equip.SetNumber, equip.Rarity.ToString(), "AFFIX: " + equip.Suffixes.Count);
                            // done is set only for replacements; filling an empty category leaves
                            // it false.
                            done = true;
                        }
                    }
                    else
                    {
                        Slot.Equipments.Add(equip);
                        Slot.PlayerGold -= equip.GoldCost;
                        Hero.EquipItem(equip, true);
                        equips.Remove(equip);
                        X.Log("PURCHASE", equip.EquipmentType.ToString(), equip.GoldCost.ToString("#,##0"), "SET " + equip.SetNumber, equip.Rarity.ToString(), "AFFIX: " + equip.Suffixes.Count);
                    }
                }
            }

            return done;
        }

        /// <summary>
        /// Autos the equip best; sells unused equipment
        /// </summary>
        /// <returns>true if a is done action</returns>
        public static bool AutoEquipBest()
        {
            bool done = false;

            // Only cards not already worn and allowed for the hero are considered. An empty
            // category accepts the card without a comparison.
            foreach (var equip in Slot.Equipments)
            {
                bool isCurrEquip = Hero.EquipmentSlots.GetAsList().Contains(equip);
                if (!isCurrEquip &&
                        CardsHelper.IsEquipmentEquippable(equip, Hero) &&
                        IsEquippable(equip, Hero))
                {
                    var currEquip = Hero.EquipmentSlots.GetAsList().Where(x => x.EquipmentCategory == equip.EquipmentCategory).FirstOrDefault();

                    if (currEquip == null || IsBetterEquipment(Hero, currEquip, equip))
                    {
                        Hero.EquipItem(equip, true);
                        X.Log("EQUIP", equip.EquipmentType.ToString(), equip.GoldCost.ToString("#,##0"), "SET " + equip.SetNumber, equip.Rarity.ToString(), "AFFIX: " + equip.Suffixes.Count);
                        done = true;
                    }
                }
            }

            // Sells every card not currently worn, walking backwards so removals do not skip
            // entries. This second pass can change gold even when the method returns false.
            for (int x = Slot.Equipments.Count - 1; x >= 0; x--)
            {
                var equip = Slot.Equipments[x];
                bool isCurrEquip = Hero.EquipmentSlots.GetAsList().Contains(equip);
                if (!isCurrEquip)
                {
                    Slot.Equipments.Remove(equip);
                    Slot.PlayerGold += equip.SellCost;
                    X.Log("SELL", equip.EquipmentType.ToString(), equip.SellCost.ToString("#,##0"), "SET " + equip.SetNumber, equip.Rarity.ToString(), "AFFIX: " + equip.Suffixes.Count );                    
                }
            }

            return done;
        }

        /// <summary>
        /// Applies two slot-conflict rules on top of CardsHelper.IsEquipmentEquippable. Every other
        /// card is allowed.
        /// </summary>
        private static bool IsEquippable(GameCardEquipment equip, Hero hero)
        {
            // A shield is refused while the worn weapon is two-handed.
            if (equip.EquipmentCategory == XQConsts.EquipCategories.Shield && hero.Weapon.IsTwoHanded)
            {
                // Cannot equip shield while a two handed weapon is equipped
                return false;
            }

            if (equip.EquipmentCategory == XQConsts.EquipCategories.Lower)
            {
                // Pants are refused while the body armor also covers the lower slot.
                var body = hero.EquipmentSlots.Get(XQConsts.EquipSlots.Body);
                if (body != null && body.IsIncludingLower)
                {
                    // Cannot equip pants while a complete body armor is equipped
                    return false;
                }
            }

            // Allowed equipment
            return true;
        }
        
        /// <summary>
        /// Determines whether [is better equipment] [the specified hero].
        /// </summary>
        /// <param name="hero">The hero.</param>
        /// <param name="currEquip">The curr equip.</param>
        /// <param name="newEquip">The new equip.</param>
        /// <returns></returns>
        public static bool IsBetterEquipment(Hero hero, GameCardEquipment currEquip, GameCardEquipment newEquip)
        {
            // Stats for comparisson
            int curEquipStat = default(int);
            int newEquipStat = default(int);

            // Determines if it's better weapon
            if (currEquip.EquipmentCategory == XQConsts.EquipCategories.Weapon)
            {
                // Hero now where to put second hand weapon
                if (newEquip.EquipmentSubCategory == XQConsts.EquipSubCategories.Bow ||
                    newEquip.EquipmentSubCategory == XQConsts.EquipSubCategories.Staff ||
                    newEquip.EquipmentSubCategory == XQConsts.EquipSubCategories.StaffTH)
                    return false;
                // Past the bow and staff check above, weapons are compared by damage for this
                // hero, so bows and staves never replace a worn weapon.
                curEquipStat = currEquip.GetDamageForComparison(hero);
                newEquipStat = newEquip.GetDamageForComparison(hero);
            }
            else if (currEquip.EquipmentCategory != XQConsts.EquipCategories.Accessories &&
                    currEquip.EquipmentCategory != XQConsts.EquipCategories.Belt)
            {
                // Armor categories compare by armor class. Accessories and belts keep both stats
                // at 0 and fall through to the suffix and price rules.
                curEquipStat = currEquip.GetArmorClass();
                newEquipStat = newEquip.GetArmorClass();
            }
            // Example: armor 12 against 10 wins only if it has at least as many suffixes. With
            // fewer suffixes, the decision moves to the price rule at the end.
            if (newEquipStat > curEquipStat)
            {
                if (newEquip.Suffixes.Count >= currEquip.Suffixes.Count)
                {
                    return true;
                }
            }
            else if (newEquipStat < curEquipStat)
            {
                if (newEquip.Suffixes.Count <= currEquip.Suffixes.Count)
                {
                    return false;
                }
            }
            else // newEquipCA == currEquipCA
            {
                if (newEquip.Suffixes.Count > currEquip.Suffixes.Count)
                    return true;
                else if (newEquip.Suffixes.Count < currEquip.Suffixes.Count)
                    return false;
            }
            // Mixed cases and full ties end here: the pricier card wins, and equal gold keeps the
            // worn one.
            return newEquip.GoldCost > currEquip.GoldCost;
        }

        /// <summary>
        /// Autos the learn spells.
        /// </summary>
        /// <returns></returns>
        public static bool AutoLearnSpells()
        {
            var hero = Hero;
            bool result = false;
            if (hero.AvailableSpellPoints > 0)
            {
                // Fresh cards are built for each preferred spell, then overlaid with the hero's
                // current level, cooldown and binding where the spell is already learned.
                var heroSpells = AutoGetHeroPreferredSpells();

                // order by pct spell to cast
                var spells = new List<GameCardSpell>();
                foreach (var heroSpell in heroSpells)
                {
                    spells.Add(new GameCardSpell(heroSpell.SpellType));
                }

                if (hero.Spells != null)
                {
                    foreach (var spell in spells)
                    {
                        var equippedSpell = hero.Spells.Where(x => x.SpellType == spell.SpellType).FirstOrDefault();
                        if (equippedSpell != null)
                        {
                            spell.SpellLevel = equippedSpell.SpellLevel;
                            spell.CurrentCooldown = equippedSpell.CurrentCooldown;
                            spell.ButtonBinding = equippedSpell.ButtonBinding;
                            spell.IsEquipped = true;
                            spell.Init();
                        }
                    }
                }

                // Spells are tried in the order of the preferred list, and each learnable spell
                // gets at most one point per call.
                foreach (var spell in spells)
                {
                    if (AutoIsSpellLearnEnabled(hero, spell))
                    {
                        var nextSpellLevel = spell;
                        if (spell.IsEquipped)
                        {
                            // A learned spell is replaced by its next-level card; an unlearned
                            // spell is learned at its base card.
                            nextSpellLevel = CardsHelper.GetSpellNextLevel(spell);
                        }

                        hero.EquipSpell(nextSpellLevel);
                        hero.AvailableSpellPoints--;
                        result = true;

                        if (hero.AvailableSpellPoints <= 0)
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decides whether a spell can take a point now, by level requirement and by the tree
        /// prerequisite.
        /// </summary>
        private static bool AutoIsSpellLearnEnabled(Hero hero, GameCardSpell spell)
        {
            bool result = false;

            if (spell.IsEquipped)
            {
                var nextLevel = CardsHelper.GetSpellNextLevel(spell);
                if (nextLevel != null)
                {
                    if (hero.CharLevel >= nextLevel.MinHeroLevel)
                    {
                        result = true;
                    }
                }
                else
                {
                    // Returns false when a learned spell has no next level.
                    return false;
                }
            }
            else
            {
                if (hero.CharLevel >= spell.MinHeroLevel)
                {
                    result = true;
                }
            }

            // Verifies that skill has dependency with previos one
            if (result && !spell.IgnoreDependency)
            {
                // Row 1 has no prerequisite. A higher row needs a learned spell in the same
                // category and column one row up; for example, row 3, column 2 needs row 2, column
                // 2.
                if (spell.TreeRow > 1)
                {
                    var prev = hero.Spells.Where(x => x.SpellCategory == spell.SpellCategory &&
                        x.TreeCol == spell.TreeCol && x.TreeRow == spell.TreeRow - 1).Count();
                    if (prev <= 0)
                    {
                        var tree = CardsHelper.GetHeroSpellTree(hero, spell.SpellCategory);
                        var prevSpell = tree.Where(x => x.TreeCol == spell.TreeCol && x.TreeRow == spell.TreeRow - 1).FirstOrDefault();
                        return false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A fixed list of five spells with their cast percentages. Its order decides which spells
        /// AutoLearnSpells feeds first.
        /// </summary>
        public static List<AutoModeHeroSpell> AutoGetHeroPreferredSpells()
        {
            var list = new List<AutoModeHeroSpell>();

            // Not orderer one because we must train attributes!
            list = (new[]
            {
                new AutoModeHeroSpell()
                {
                    SpellType = XQConsts.SpellCardTypes.Berserker,
                    PctToCast = 60
                },
                new AutoModeHeroSpell()
                {
                    SpellType = XQConsts.SpellCardTypes.ChargedHit,
                    PctToCast = 70
                },
                new AutoModeHeroSpell()
                {
                    SpellType = XQConsts.SpellCardTypes.BladeGuard,
                    PctToCast = 70
                },
                new AutoModeHeroSpell()
                {
                    SpellType = XQConsts.SpellCardTypes.Stomp,
                    PctToCast = 45
                },
                new AutoModeHeroSpell()
                {
                    SpellType = XQConsts.SpellCardTypes.SwordMaster,
                    PctToCast = 0
                }
            }).ToList();

            return list;
        }

        /// <summary>
        /// Returns the listed cast percentage, or 0 for a spell not in the list. SwordMaster is
        /// also listed with 0.
        /// </summary>
        public static int GetAutoSpellPct(XQConsts.SpellCardTypes spellType)
        {
            var heroSpells = AutoGetHeroPreferredSpells();
            var res = heroSpells.Where(x => x.SpellType == spellType).FirstOrDefault();
            if (res != null)
                return res.PctToCast;
            return 0;
        }
        #endregion

        #region HeroRange Mask Collision
        /// <summary>
        /// The static constructor runs on first use of any member. It resolves each layer index
        /// from its name once, then builds every mask from those indices.
        /// </summary>
        public static class Layers
        {
            static Layers()
            {
                // The names must match the layer names in the project settings for the indices to
                // be meaningful.
                Hero = LayerMask.NameToLayer("Hero");
                Ally = LayerMask.NameToLayer("Ally");
                Npc = LayerMask.NameToLayer("NPC");
                Enemy = LayerMask.NameToLayer("Enemy");
                Environment = LayerMask.NameToLayer("Environment");
                IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
                Default = LayerMask.NameToLayer("Default");
                Projectile = LayerMask.NameToLayer("Projectile");
                Weapon = LayerMask.NameToLayer("Weapon");
                EnemyWeapon = LayerMask.NameToLayer("EnemyWeapon");
                Breakable = LayerMask.NameToLayer("Breakable");
                Pickable = LayerMask.NameToLayer("Pickable");
                BreakablesOpened = LayerMask.NameToLayer("BreakablesOpened");
                EnvMenu = LayerMask.NameToLayer("EnvMenu");
                DMMap = LayerMask.NameToLayer("DMMap");

                // Hero
                HeroVisibilyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Hero, Projectile, Ally, Npc);   // Hero visibility raycast mask
                HeroAttackIgnoreMask = HeroVisibilyIgnoreMask;                                                // Hero attack raycast ignore mask
                HeroAttackTargetMask = (LayerMask)GetLayerMask(Enemy, Breakable);                             // Hero attack raycast target mask

                HeroSpellEnemyTargetMask = (LayerMask)GetLayerMask(Enemy);                                    // Hero spell enemy raycast target mask
                HeroSpellEnemyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Hero, Ally, Npc);  // Hero spell enemy raycast ignore mask

                HeroSpellAllyTargetMask = (LayerMask)GetLayerMask(Ally);                                      // Hero spell ally raycast target mask
                HeroSpellAllyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Hero, Npc, Enemy);  // Hero spell ally raycast ignore mask

                // Enemy
                EnemyVisibilyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Enemy, Projectile);   // Enemy visibility raycast mask
                EnemyAttackIgnoreMask = EnemyVisibilyIgnoreMask;                                                // Enemy attack raycast ignore mask
                // Enemy attacks and spells target the hero and ally layers. The enemies' friendly
                // spells target the enemy layer itself.
                EnemyAttackTargetMask = (LayerMask)GetLayerMask(Hero, Ally);                                    // Enemy attack raycast target mask

                EnemySpellEnemyTargetMask = (LayerMask)GetLayerMask(Hero, Ally);                                     // Enemy spell enemy raycast target mask
                EnemySpellEnemyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Enemy);      // Enemy spell enemy raycast ignore mask

                EnemySpellAllyTargetMask = (LayerMask)GetLayerMask(Enemy);                                    // Enemy spell ally raycast target mask
                EnemySpellAllyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Hero, Ally);      // Enemy spell ally raycast ignore mask
                EnemyCollisionMask = (LayerMask)GetLayerMask(Environment);                                              // Collision with environment

                // Ally
                AllyVisibilyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Hero, Projectile, Ally, Npc);   // Ally visibility raycast mask
                AllyAttackIgnoreMask = AllyVisibilyIgnoreMask;                                                // Ally attack raycast ignore mask
                AllyAttackTargetMask = (LayerMask)GetLayerMask(Enemy);                                        // Ally attack raycast target mask

                AllySpellEnemyTargetMask = (LayerMask)GetLayerMask(Enemy);                                          // Ally spell enemy raycast target mask
                AllySpellEnemyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Hero, Ally, Npc); // Ally spell enemy raycast ignore mask

                // For an ally, the friendly spell target is the hero layer, while its enemy target
                // is the enemy layer.
                AllySpellAllyTargetMask = (LayerMask)GetLayerMask(Hero);                                               // Ally spell ally raycast target mask
                AllySpellAllyIgnoreMask = (LayerMask)GetLayerMask(Default, IgnoreRaycast, Projectile, Ally, Npc, Enemy); // Ally spell ally raycast ignore mask

                // Just Units
                HeroMask = (LayerMask)GetLayerMask(Hero);
                EnemyMask = (LayerMask)GetLayerMask(Enemy);
                AllyMask = (LayerMask)GetLayerMask(Ally);
                NpcMask = (LayerMask)GetLayerMask(Npc);
                HeroAllyMask = (LayerMask)GetLayerMask(Hero, Ally);

                // Env
                EnvironmentMask = (LayerMask)GetLayerMask(Environment);
            }

            public static int
                Hero,
                Ally,
                Npc,
                Enemy,
                Environment,
                IgnoreRaycast,
                Default,
                Projectile,
                Weapon,
                EnemyWeapon,
                Breakable,
                Pickable,
                BreakablesOpened,
                EnvMenu,
                DMMap;

            /* COLLISION MASKS */
            public static LayerMask
                // Hero
                HeroMask,
                EnemyMask,
                AllyMask,
                NpcMask,
                HeroAllyMask,
                HeroVisibilyIgnoreMask,
                HeroAttackIgnoreMask,
                HeroAttackTargetMask,
                HeroSpellEnemyIgnoreMask,
                HeroSpellEnemyTargetMask,
                HeroSpellAllyIgnoreMask,
                HeroSpellAllyTargetMask,
                // Enemy    
                EnemyVisibilyIgnoreMask,
                EnemyAttackIgnoreMask,
                EnemyAttackTargetMask,
                EnemySpellEnemyIgnoreMask,
                EnemySpellEnemyTargetMask,
                EnemySpellAllyIgnoreMask,
                EnemySpellAllyTargetMask,
                EnemyCollisionMask,
                // Ally    
                AllyVisibilyIgnoreMask,
                AllyAttackIgnoreMask,
                AllyAttackTargetMask,
                AllySpellEnemyIgnoreMask,
                AllySpellEnemyTargetMask,
                AllySpellAllyIgnoreMask,
                AllySpellAllyTargetMask,
                // Env
                EnvironmentMask;

            /// <summary>
            /// Gets the collision masks.
            /// </summary>        
            /// <param name="layerNumbers">The layer numbers.</param>
            /// <returns></returns>
            public static int GetLayerMask(params int[] layerNumbers)
            {
                int mask = 0;
                foreach (var layerNumber in layerNumbers)
                {
                    mask |= (1 << layerNumber);
                }
                return mask;
            }

            /// <summary>
            /// Same bit setting as GetLayerMask, applied on top of an existing mask. Layers already
            /// set stay set.
            /// </summary>
            public static int AddToMask(int mask, params int[] layerNumbers)
            {
                foreach (var layerNumber in layerNumbers)
                {
                    mask |= (1 << layerNumber);
                }
                return mask;
            }
        }
        #endregion
    }
}
