/*
 * Holds the game's shared tuning numbers, string keys and enumerated codes as consts, static
 * fields and enums nested in one class, so every system reads them by qualified name from one
 * place. Only GameLanguages has methods; every other member is a value. Quest progress is keyed by
 * pairs of consts declared side by side: a string id with an int sequence for each quest, and a
 * string with an int Id for each task. The bool switches at the top are const, so they fix debug
 * and automated-play behaviour when the code is built. The few static fields (time scale, offsets,
 * blood colours) are ordinary mutable statics.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Common
{
    /// <summary>
    /// Every member is a const, a static field, a nested type or a static method, so nothing needs
    /// an instance. The class is not marked static, so new XQConsts() still compiles but carries no
    /// data. Nested classes group values by subsystem and are reached by qualified names such as
    /// XQConsts.Quests.Q1_01P.
    /// </summary>
    public class XQConsts
    {
        // Mode
        public const bool DEBUG_MODE = false; 
        // -------------------
        // testing for automode + track details
        public const bool AUTOMODE = false; 
        /// <summary>
        /// Unlike the const switches around it, this is a plain static field, so any code may
        /// reassign it at run time and every later reader sees the new value. If handed to Unity's
        /// Time.timeScale, 2.0 makes scaled time advance twice as fast as real time.
        /// </summary>
        public static float AUTOMODE_TIME_SCALE = 2.0f;
        /// <summary>
        /// Each automated-play switch below is its own const bool. Setting one to true changes only
        /// that const; it does not turn on AUTOMODE or any other switch in this block.
        /// </summary>
        public const bool AUTOMODE_DELETE_ALL_SLOTS = false;
        public const bool AUTOMODE_EXTRA_SCENES = false;
        /// <summary>
        /// The delay is a float const, so a fractional value such as 2.5 is allowed.
        /// </summary>
        public const float AUTOMODE_DELAY = 4.0f;
        public const bool AUTOMODE_PLAY_TUTORIAL = false;
        public const bool AUTOMODE_PLAY_SIDE_QUESTS = false;
        public const bool AUTOMODE_PLAY_NON_QUESTS = false;
        public const bool AUTOMODE_PLAY_MERC_QUESTS = false;
        public const bool AUTOMODE_IS_FEMALE = false;
        /// <summary>
        /// GameDifficulties is a class of int consts, not an enum, so this (int) cast changes
        /// nothing and the value is 0, the NORMAL code. The only difficulty codes defined are 0, 1
        /// and 2.
        /// </summary>
        public const int AUTOMODE_DIFFICULTY = (int)GameDifficulties.NORMAL;
        public const bool AUTOMODE_LOG_DETAILS = false;
        /// <summary>
        /// Two separate hero-class switches, both false here.
        /// </summary>
        public const bool AUTOMODE_HERO_RANGER = false;
        public const bool AUTOMODE_HERO_WIZARD = false;
        public const bool AUTOMODE_AUTO_KILL = false;
        public const bool AUTOMODE_AUTO_REFILL = false;
        /// <summary>
        /// AllyTypes is declared near the end of this class. C# lets a const refer to a type
        /// declared later in the same class. The chosen member has the value 3.
        /// </summary>
        public const AllyTypes AUTOMODE_ALLY = AllyTypes.barbarian1;
        // -------------------
        // Monitoring
        public const bool DEBUG_FPS = false;
        /// <summary>
        /// Monitoring switches, each an independent const bool, and all false here.
        /// </summary>
        public const bool DEBUG_TEST_CONTROLLER = false;
        public const bool DEBUG_MODE_ADV_FPS_COUNTER = false;
        public const bool DEBUG_DISPLAY_SAFE_AREA = false;
        // -------------------
        public const bool LOG_ANALYTICS = true;
        /// <summary>
        /// Together with LOG_ANALYTICS just above, these are the last build switches. LOG_ANALYTICS
        /// is the only switch in the whole top block that is true.
        /// </summary>
        public const bool BETA_VERSION = false;
        public const bool VIDEO_RECORD_MODE = false;
        // -------------------
        public const string ZENVODOR_HERO_NAME = "zenvodor8825288xx";

        /// <summary>
        /// Addresses of external web pages, kept as string consts and read by name. Code that uses
        /// them receives the strings unchanged.
        /// </summary>
        public class Info
        {
            public const string FACEBOOK_URL = "https://www.facebook.com/examplegamepage";
            public const string TWITTER_URL = "https://twitter.com/ExampleGameStudio";
            public const string INSTAGRAM_URL = "https://www.instagram.com/examplegamestudio";
            public const string WEBSITE_URL = "https://www.game-studio.example";
            public const string RATING_URL = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
        }

        /// <summary>
        /// Base tuning numbers for stats, drops, gold, enemy death timing, armor and experience. A
        /// name ending in PerPoint is a rate per attribute point, so the total is the rate times
        /// the points spent: 20 strength points at STR_DmgPctPerPoint give 0.2.
        /// </summary>
        public class Defaults
        {
            public const float STR_DmgPctPerPoint = 0.01f;

            /// <summary>
            /// DEX feeds two absolute amounts and one fractional rate. Crit and dodge each add 0.08
            /// per point, so 25 points make 2.0. Speed adds 0.003 per point, so 100 points make
            /// 0.3.
            /// </summary>
            public const float DEX_CriticalAbsPerPoint = 0.08f;
            public const float DEX_DodgeAbsPerPoint = 0.08f;
            public const float DEX_SpeedIncreasePctPerPoint = 0.003f;

            /// <summary>
            /// INT feeds two values of different types: an int mana amount of 10 per point and a
            /// float regeneration factor of 0.03 per point. The Mage's DefaultInt of 6 multiplies
            /// out to 60 and 0.18.
            /// </summary>
            public const int INT_ManaAbsPerPoint = 10;
            public const float INT_ManaRegenFactorPerPoint = 0.03f;

            /// <summary>
            /// Whole hit points per CON point. Applied to the Warrior's DefaultCon of 3, this gives
            /// 30.
            /// </summary>
            public const int CON_HpPerPoint = 10;


            /// <summary>
            /// Both drop levels are ints. EquipmentDropHeroLevelMaxValue, at 25, is exactly half of
            /// the reference level of 50.
            /// </summary>
            public const int ItemsDropReferenceHeroLevel = 50;
            public const int EquipmentDropHeroLevelMaxValue = 25;

            /// <summary>
            /// Gold drops use a base of 100 and four per-level factors keyed at levels 1, 10, 20
            /// and 30. The factors fall from 7.0 to 3.0 and then to 1.0, and stay at 1.0 from level
            /// 20 to level 30.
            /// </summary>
            public const int GoldDropBaseValue = 100;
            public const float GoldDropFactorPerLevel1 = 7.0f;
            public const float GoldDropFactorPerLevel10 = 3.0f;
            public const float GoldDropFactorPerLevel20 = 1.0f;
            public const float GoldDropFactorPerLevel30 = 1.0f;


            /// <summary>
            /// Delays before a dead enemy dissolves. Towers use 2.0, one unit less than the 3.0
            /// used for other enemies.
            /// </summary>
            public const float EnemyTimeBeforeDissolveOnDeath = 3.0f;
            public const float EnemyTimeBeforeDissolveOnDeathTowers = 2.0f;

            /// <summary>
            /// Armor scales by 0.004 per point, so 100 armor gives 0.4 and 250 armor reaches 1.0.
            /// Any value built this way grows in a straight line with armor.
            /// </summary>
            public const float ArmorDamageReductionFactor = 0.004f;

            /// <summary>
            /// Float factor for the experience enemies give.
            /// </summary>
            public const float XpEnemyFactor = 10.0f;
        }


        /// <summary>
        /// Merchant stock numbers, all ints. Consumables use a level offset of 10. Equipment uses
        /// an upward offset of 4 and a downward offset of 10. The consumable count for sale ranges
        /// from 25 to 40.
        /// </summary>
        public class Merchant
        {
            /// <summary>
            /// Allowed gap of one level between the hero's level and merchant stock.
            /// </summary>
            public const int MaxHeroLevelDiff = 1;

            public const int ConsumablesCharLevelIncrese = 10;
            public const int ConsumablesForSaleMin = 25;
            public const int ConsumablesForSaleMax = 40;
            public const int EquipmentCharLevelIncrese = 4;
            public const int EquipmentCharLevelDecrease = 10;
        }

        /// <summary>
        /// Prices in arcanes and gold. Respec prices exist for acts 2 and 3. In both acts, stats
        /// plus skills costs more than stats alone: 5 against 8 in act 2, and 10 against 15 in act
        /// 3.
        /// </summary>
        public class Costs
        {
            public const int RespecArcanesStatsAct2 = 5;
            public const int RespecArcanesStatsAndSkillsAct2 = 8;

            public const int RespecArcanesStatsAct3 = 10;
            public const int RespecArcanesStatsAndSkillsAct3 = 15;

            /// <summary>
            /// Revive costs rise by 5 arcanes per act: 10, 15, 20 and 25. ActOther continues the
            /// step at 30. GameDifficulties.HARDCORE_REVIVE_COST_INCREASE is a separate 10.
            /// </summary>
            public const int ReviveCostArcanesAct1 = 10;
            public const int ReviveCostArcanesAct2 = 15;
            public const int ReviveCostArcanesAct3 = 20;
            public const int ReviveCostArcanesAct4 = 25;
            public const int ReviveCostArcanesActOther = 30;

            /// <summary>
            /// Identification has a base cost and a per-rarity cost, both 1 arcane. EquipRarities
            /// spans values 0 to 5. Socket extraction is priced per level, also at 1 arcane.
            /// </summary>
            public const int IdentifyItemBaseCostArcanes = 1;
            public const int IdentifyItemPerRarityCostArcanes = 1;
            public const int ExtractSocketsPerLevelCostArcanes = 1;

            /// <summary>
            /// Socket enchanting is priced in gold rather than arcanes: 1000 for level 1 and 5000
            /// per level.
            /// </summary>
            public const int EnchantSocketsLevel1CostGold = 1000;
            public const int EnchantSocketsPerLevelCostGold = 5000;
        }

        /// <summary>
        /// Rewards for watching reward videos and for the social-page like. The three gold factors
        /// are all 0.1. Only the in-game case pairs its factor with a minimum, which is 300 gold.
        /// </summary>
        public class Rewards
        {
            public const float RewardVideoQuestCompleteGoldFactor = 0.1f;
            public const float RewardVideoActCompleteGoldFactor = 0.1f;
            public const float RewardVideoInGameGoldFactor = 0.1f;
            public const int RewardVideoInGameGoldMinimum = 300;

            /// <summary>
            /// Arcanes for watching videos: an act completion gives 3, while quest completion and
            /// the in-game video give 1 each.
            /// </summary>
            public const int RewardVideoQuestCompleteArcanes = 1;
            public const int RewardVideoActCompleteArcanes = 3;
            public const int RewardVideoInGameArcanes = 1;

            /// <summary>
            /// The like reward grants both currencies: 1500 gold and 2 arcanes.
            /// </summary>
            public const int RewardFacebookLikeGold = 1500;
            public const int RewardFacebookLikeArcanes = 2;
        }

        /// <summary>
        /// Spell limits. DefaultMaxLevel is 10. The bounce pair shares its name with
        /// SpellSpecialEffects.Bounce: the distance is an int of 6, and the reduction is a float of
        /// 0.15.
        /// </summary>
        public class Spells
        {
            public const int DefaultMaxLevel = 10;


            public const int BounceDistance = 6;
            public const float BounceReduceFactor = 0.15f;
        }

        /// <summary>
        /// Inside XQConsts, the simple name QualitySettings means this nested class, not Unity's.
        /// Code within this class that needs the engine's settings must write
        /// UnityEngine.QualitySettings. The three levels are 0, 1 and 2.
        /// </summary>
        public class QualitySettings
        {
            public const int Low = 0;
            public const int Medium = 1;
            public const int High = 2;
        }
        /// <summary>
        /// The values are the sample counts used by Unity's QualitySettings.antiAliasing, where 0
        /// turns anti-aliasing off. The gap between the numbers is deliberate: 1 and 3 are not
        /// valid counts.
        /// </summary>
        public class QualityAASettings
        {
            public const int AANone = 0;
            public const int AA2X = 2;
            public const int AA4X = 4;
        }
        /// <summary>
        /// Camera distance codes. Their numbers do not follow distance order. By name they match
        /// CameraZoomDistances: Far (1) is the longest at 11.5, Near (2) the shortest at 8.5, and
        /// Default (0) sits between at 9.3.
        /// </summary>
        public class CameraDistanceSettings
        {
            public const int Default  = 0;
            public const int Far  = 1;
            public const int Near  = 2;
        }


        /// <summary>
        /// Eleven consts but only nine distinct strings: Default, Axe1H and Sword1H all hold
        /// "Sword1H". A one-handed axe and the default therefore resolve to the same category as a
        /// one-handed sword.
        /// </summary>
        public class AnimationCategories
        {
            public const string Default = "Sword1H";
            public const string Axe1H = "Sword1H";
            public const string Axe2H = "Axe2H";
            public const string Mace1H = "Mace1H";
            public const string Mace2H = "Mace2H";
            public const string Sword1H = "Sword1H";
            public const string Sword2H = "Sword2H";
            public const string Staff1H = "Staff1H";
            public const string Staff2H = "Staff2H";
            public const string Bow = "Bow";
            public const string Shield = "Shield";
        }

        /// <summary>
        /// Lock factors are fractions below 1: 0.9 for melee and ranged, 0.95 for spells. The trail
        /// pair is a length of 0.15 and a delay factor of 0.25.
        /// </summary>
        public class AnimationParams
        {
            public const float LOCK_MELEE_FACTOR = 0.9f;
            public const float LOCK_RANGED_FACTOR = 0.9f;
            public const float LOCK_SPELLS_FACTOR = 0.95f;

            public const float TRAIL_ANIM_LENGTH = 0.15f;
            public const float TRAIL_DELAY_FACTOR = 0.25f;
        }

        /// <summary>
        /// Animation names compared as strings. RollForward's value has a hyphen ("Roll-Forward")
        /// that the identifier lacks, so a lookup must use the const, not the identifier spelled
        /// out. There are four melee attack names and three ranged ones.
        /// </summary>
        public class Animations
        {
            public const string Attack1 = "Attack1";
            public const string Attack2 = "Attack2";
            public const string Attack3 = "Attack3";
            public const string Attack4 = "Attack4";

            public const string AttackRange1 = "AttackRange1";
            public const string AttackRange2 = "AttackRange2";
            public const string AttackRange3 = "AttackRange3";

            public const string RollForward = "Roll-Forward";
            public const string Block = "Block";
        }

        /// <summary>
        /// Each trail direction string equals its identifier, so the const and a literal of the
        /// same spelling compare equal.
        /// </summary>
        public class TrailDirections
        {
            public const string LR = "LR";
            public const string RL = "RL";
            public const string LR_UD = "LR_UD";
            public const string LR_UD2 = "LR_UD2";
            public const string LR_DU2 = "LR_DU2";
            public const string RL_UD = "RL_UD";
            public const string UD_R = "UD_R";
            public const string UD_L = "UD_L";
            public const string UD_L2 = "UD_L2";
        }

        /// <summary>
        /// Quest identity, rewards and per-quest task tables. Each quest is a string id plus an int
        /// Seq, and each has a nested class of task consts named after it.
        /// </summary>
        public class Quests
        {
            /// <summary>
            /// ACTS_COUNT is 4, while quest id prefixes run from Q0 to Q4. That makes five prefixes
            /// against four counted acts.
            /// </summary>
            public const int ACTS_COUNT = 4;
            /// <summary>
            /// An int value of 10 for the mercenary auto-return timer.
            /// </summary>
            public const int MercenaryAutoReturnTimer = 10;

            /// <summary>
            /// Each quest kind has an int gold base and a float factor. Primary, fight, horse and
            /// mercenary use 1.4, and side uses 1.2. The act pair has the largest factor, 2.0, and
            /// shares the 1500 base with primary quests. Fight quests have the smallest base, 200.
            /// </summary>
            public const int GoldPerQuestPrimaryBase = 1500;
            public const float GoldPerQuestPrimaryFactor = 1.4f;
            public const int GoldPerQuestSideBase = 500;
            public const float GoldPerQuestSideFactor = 1.2f;
            public const int GoldPerQuestFightBase = 200;
            public const float GoldPerQuestFightFactor = 1.4f;
            public const int GoldPerQuestHorseBase = 400;
            public const float GoldPerQuestHorseFactor = 1.4f;
            public const int GoldPerQuestMercenaryBase = 300;
            public const float GoldPerQuestMercenaryFactor = 1.4f;
            public const int GoldPerActBase = 1500;
            public const float GoldPerActFactor = 2.0f;

            /// <summary>
            /// Flat arcanes per completed quest kind: primary 3, mercenary 2, side and fight 1
            /// each, and 5 per act.
            /// </summary>
            public const int ArcanesPerQuestPrimary = 3;
            public const int ArcanesPerQuestSide = 1;
            public const int ArcanesPerQuestFight = 1;
            public const int ArcanesPerQuestMercenary = 2;
            public const int ArcanesPerAct = 5;

            /// <summary>
            /// Each quest string equals its identifier. Across all acts, the Seq values run from 1
            /// to 45 with no gap or repeat, one per quest, so they can order quests. Id and Seq are
            /// separate consts, and both must be added together for a new quest.
            /// </summary>
            public const string Q0_01P = "Q0_01P";
            public const int Q0_01PSeq = 1;

            /// <summary>
            /// Act 1 has fifteen quests, Seq 2 to 16. Each id is a digit, an underscore, two digits
            /// and a letter, and the letters P, S, F, H and M each match one task-class shape
            /// below.
            /// </summary>
            public const string Q1_01P = "Q1_01P";
            public const int Q1_01PSeq = 2;
            public const string Q1_02S = "Q1_02S";
            public const int Q1_02SSeq = 3;
            public const string Q1_03S = "Q1_03S";
            public const int Q1_03SSeq = 4;
            /// <summary>
            /// Q1_03P shares the number 03 with Q1_03S; only the suffix letter keeps the ids
            /// distinct. Seq puts the S quest (4) before the P quest (5).
            /// </summary>
            public const string Q1_03P = "Q1_03P";
            public const int Q1_03PSeq = 5;
            public const string Q1_04S = "Q1_04S";
            public const int Q1_04SSeq = 6;
            public const string Q1_05P = "Q1_05P";
            public const int Q1_05PSeq = 7;
            public const string Q1_06F = "Q1_06F";
            public const int Q1_06FSeq = 8;
            public const string Q1_07P = "Q1_07P";
            public const int Q1_07PSeq = 9;
            public const string Q1_08H = "Q1_08H";
            public const int Q1_08HSeq = 10;
            public const string Q1_09M = "Q1_09M";
            public const int Q1_09MSeq = 11;
            public const string Q1_10M = "Q1_10M";
            public const int Q1_10MSeq = 12;
            public const string Q1_11M = "Q1_11M";
            public const int Q1_11MSeq = 13;
            public const string Q1_12M = "Q1_12M";
            public const int Q1_12MSeq = 14;
            public const string Q1_13M = "Q1_13M";
            public const int Q1_13MSeq = 15;
            public const string Q1_14M = "Q1_14M";
            public const int Q1_14MSeq = 16;

            /// <summary>
            /// Act 2 has twelve quests, Seq 17 to 28.
            /// </summary>
            public const string Q2_01P = "Q2_01P";
            public const int Q2_01PSeq = 17;
            public const string Q2_02P = "Q2_02P";
            public const int Q2_02PSeq = 18;
            public const string Q2_03S = "Q2_03S";
            public const int Q2_03SSeq = 19;
            public const string Q2_04F = "Q2_04F";
            public const int Q2_04FSeq = 20;
            public const string Q2_05F = "Q2_05F";
            public const int Q2_05FSeq = 21;
            public const string Q2_06F = "Q2_06F";
            public const int Q2_06FSeq = 22;
            public const string Q2_07S = "Q2_07S";
            public const int Q2_07SSeq = 23;
            public const string Q2_08P = "Q2_08P";
            public const int Q2_08PSeq = 24;
            public const string Q2_09H = "Q2_09H";
            public const int Q2_09HSeq = 25;
            public const string Q2_10M = "Q2_10M";
            public const int Q2_10MSeq = 26;
            public const string Q2_11M = "Q2_11M";
            public const int Q2_11MSeq = 27;
            public const string Q2_12M = "Q2_12M";
            public const int Q2_12MSeq = 28;

            /// <summary>
            /// Act 3 has twelve quests, Seq 29 to 40.
            /// </summary>
            public const string Q3_01P = "Q3_01P";
            public const int Q3_01PSeq = 29;
            public const string Q3_02P = "Q3_02P";
            public const int Q3_02PSeq = 30;
            public const string Q3_03P = "Q3_03P";
            public const int Q3_03PSeq = 31;
            public const string Q3_04F = "Q3_04F";
            public const int Q3_04FSeq = 32;
            public const string Q3_05S = "Q3_05S";
            public const int Q3_05SSeq = 33;
            /// <summary>
            /// The name numbering jumps from 05 to 09, but Seq goes straight from 33 to 34, so Seq
            /// order has no hole here.
            /// </summary>
            public const string Q3_09H = "Q3_09H";
            public const int Q3_09HSeq = 34;
            public const string Q3_10M = "Q3_10M";
            public const int Q3_10MSeq = 35;
            public const string Q3_11M = "Q3_11M";
            public const int Q3_11MSeq = 36;
            public const string Q3_12M = "Q3_12M";
            public const int Q3_12MSeq = 37;
            public const string Q3_13M = "Q3_13M";
            public const int Q3_13MSeq = 38;
            public const string Q3_14M = "Q3_14M";
            public const int Q3_14MSeq = 39;
            public const string Q3_15M = "Q3_15M";
            public const int Q3_15MSeq = 40;

            /// <summary>
            /// Q4_05F is declared first, and its Seq of 41 comes before Q4_01P's 42. Ordering by
            /// Seq therefore puts this fight first in act 4, even though its name number is 05.
            /// </summary>
            public const string Q4_05F = "Q4_05F";
            public const int Q4_05FSeq = 41;
            public const string Q4_01P = "Q4_01P";
            public const int Q4_01PSeq = 42;
            public const string Q4_02P = "Q4_02P";
            public const int Q4_02PSeq = 43;
            public const string Q4_03P = "Q4_03P";
            public const int Q4_03PSeq = 44;
            public const string Q4_04P = "Q4_04P";
            public const int Q4_04PSeq = 45;

            /// <summary>
            /// Each quest id has a nested class named after it with _Tasks added. Each task is a
            /// string equal to its identifier plus an int Id. In every class the Ids start at 0 and
            /// rise by 1 in declaration order with no gaps, so the last Id plus one is the task
            /// count. Here, five tasks give Ids 0 to 4.
            /// </summary>
            public class Q0_01P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string TalkWithDad = "TalkWithDad";
                public const int TalkWithDadId = 1;

                public const string PickupWeapon = "PickupWeapon";
                public const int PickupWeaponId = 2;

                public const string FindWood = "FindWood";
                public const int FindWoodId = 3;

                public const string ReturnHome = "ReturnHome";
                public const int ReturnHomeId = 4;
            }
            /// <summary>
            /// Six tasks, Ids 0 to 5, ending with ExitCave.
            /// </summary>
            public class Q1_01P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterTheForest = "EnterTheForest";
                public const int EnterTheForestId = 1;

                public const string FindCave = "FindCave";
                public const int FindCaveId = 2;

                public const string ExploreCave = "ExploreCave";
                public const int ExploreCaveId = 3;

                public const string KillSpider = "KillSpider";
                public const int KillSpiderId = 4;

                public const string ExitCave = "ExitCave";
                public const int ExitCaveId = 5;
            }

            /// <summary>
            /// The S classes of act 1 share a four-task shape: Start, one objective, Exit and
            /// Finish, with Finish at Id 3.
            /// </summary>
            public class Q1_02S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string KillCreatures = "KillCreatures";
                public const int KillCreaturesId = 1;

                public const string Exit = "Exit";
                public const int ExitId = 2;

                public const string Finish = "Finish";
                public const int FinishId = 3;
            }

            public class Q1_03S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string ClearHouse = "ClearHouse";
                public const int ClearHouseId = 1;

                public const string Exit = "Exit";
                public const int ExitId = 2;

                public const string Finish = "Finish";
                public const int FinishId = 3;
            }

            public class Q1_03P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterForest2 = "EnterForest2";
                public const int EnterForest2Id = 1;

                public const string FindDungeon = "FindDungeon";
                public const int FindDungeonId = 2;

                public const string ExploreDungeon = "ExploreDungeon";
                public const int ExploreDungeonId = 3;

                public const string KIllGhost = "KIllGhost";
                public const int KIllGhostId = 4;

                public const string PickupBomb = "PickupBomb";
                public const int PickupBombId = 5;

                public const string ExitDungeon = "ExitDungeon";
                public const int ExitDungeonId = 6;

                public const string FindGraveyard = "FindGraveyard";
                public const int FindGraveyardId = 7;

                public const string FindPlaceBomb = "FindPlaceBomb";
                public const int FindPlaceBombId = 8;

                public const string KillGuardian = "KillGuardian";
                public const int KillGuardianId = 9;

                public const string PlaceBomb = "PlaceBomb";
                public const int PlaceBombId = 10;

                public const string ExitGrave = "ExitGrave";
                public const int ExitGraveId = 11;
            }

            /// <summary>
            /// Same four-task side shape as Q1_02S, with FindZombie as the objective.
            /// </summary>
            public class Q1_04S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string FindZombie = "FindZombie";
                public const int FindZombieId = 1;

                public const string ExitTomb = "ExitTomb";
                public const int ExitTombId = 2;

                public const string Finish = "Finish";
                public const int FinishId = 3;
            }


            /// <summary>
            /// Seven tasks, Ids 0 to 6.
            /// </summary>
            public class Q1_05P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterForest3 = "EnterForest3";
                public const int EnterForest3Id = 1;

                public const string FindFortress = "FindFortress";
                public const int FindFortressId = 2;

                public const string ExploreFortress = "ExploreFortress";
                public const int ExploreFortressId = 3;

                public const string ExploreLower = "ExploreLower";
                public const int ExploreLowerId = 4;

                public const string KillFireDemon = "KillFireDemon";
                public const int KillFireDemonId = 5;

                public const string EscapeFortress = "EscapeFortress";
                public const int EscapeFortressId = 6;
            }

            /// <summary>
            /// Every F class has three tasks: Start at 0, a fight task at 1 and Finish at 2. Only
            /// the middle name varies across them (Fight, Fight1, Fight2 or Fight3).
            /// </summary>
            public class Q1_06F_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight = "Fight";
                public const int FightId = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            /// <summary>
            /// Five tasks, Ids 0 to 4.
            /// </summary>
            public class Q1_07P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterForest4 = "EnterForest4";
                public const int EnterForest4Id = 1;

                public const string CrossWoods = "CrossWoods";
                public const int CrossWoodsId = 2;

                public const string ProtectDaughter = "ProtectDaughter";
                public const int ProtectDaughterId = 3;

                public const string LeaveForest = "LeaveForest";
                public const int LeaveForestId = 4;
            }

            /// <summary>
            /// Every H class holds a single task, Start, with Id 0, so its task count is 1.
            /// </summary>
            public class Q1_08H_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;
            }


            /// <summary>
            /// Every M class has four tasks: Start at 0, Collect or Kill at 1, Return at 2 and
            /// Reward at 3. These strings repeat across all M classes, so a task string alone does
            /// not say which quest it came from.
            /// </summary>
            public class Q1_09M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Collect = "Collect";
                public const int CollectId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            /// <summary>
            /// Kill variant of the four-task M shape.
            /// </summary>
            public class Q1_10M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            public class Q1_11M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            /// <summary>
            /// Collect variant of the four-task M shape, as in Q1_09M.
            /// </summary>
            public class Q1_12M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Collect = "Collect";
                public const int CollectId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            public class Q1_13M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            public class Q1_14M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;

            }

            //------------------------------------------------------

            public class Q2_01P_Tasks
            {
                /// <summary>
                /// Ten tasks, Ids 0 to 9, starting and ending with the castle.
                /// </summary>
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterCastle = "EnterCastle";
                public const int EnterCastleId = 1;

                public const string SpeakBaron = "SpeakBaron";
                public const int SpeakBaronId = 2;

                public const string EnterUnderground = "EnterUnderground";
                public const int EnterUndergroundId = 3;

                public const string FreeMembers = "FreeMembers";
                public const int FreeMembersId = 4;

                public const string FindFinalGuardian = "FindFinalGuardian";
                public const int FindFinalGuardianId = 5;
                
                public const string KillFinalGuardian = "KillFinalGuardian";
                public const int KillFinalGuardianId = 6;

                public const string ExitLowerLevel = "ExitLowerLevel";
                public const int ExitLowerLevelId = 7;

                public const string ReportBaron = "ReportBaron";
                public const int ReportBaronId = 8;
                
                public const string ExitCastle = "ExitCastle";
                public const int ExitCastleId = 9;

            }

            /// <summary>
            /// Seventeen tasks, Ids 0 to 16, the longest list in act 2. Its strings use a lowercase
            /// b in Miniboss, so they differ from act 3's KillMiniBoss.
            /// </summary>
            public class Q2_02P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string EnterGrave = "EnterGrave";
                public const int EnterGraveId = 1;

                public const string EnterChurch = "EnterChurch";
                public const int EnterChurchId = 2;
                
                public const string SpeakFatTom = "SpeakFatTom";
                public const int SpeakFatTomId = 3;
                
                public const string EnterChurchDung = "EnterChurchDung";
                public const int EnterChurchDungId = 4;
                
                public const string ClearChurchDung1 = "ClearChurchDung1";
                public const int ClearChurchDung1Id = 5;
                
                public const string KillMiniboss1 = "KillMiniboss1";
                public const int KillMiniboss1Id = 6;

                public const string EnterChurchDungLevel2 = "EnterChurchDungLevel2";
                public const int EnterChurchDungLevel2Id = 7;

                public const string ClearChurchDung2 = "ClearChurchDung2";
                public const int ClearChurchDung2Id = 8;

                public const string KillMiniboss2 = "KillMiniboss2";
                public const int KillMiniboss2Id = 9;
   
                public const string ClearChurchDung3 = "ClearChurchDung3";
                public const int ClearChurchDung3Id = 10;

                public const string KillMiniboss3 = "KillMiniboss3";
                public const int KillMiniboss3Id = 11;

                public const string ClearChurchDung4 = "ClearChurchDung4";
                public const int ClearChurchDung4Id = 12;

                public const string KillChurchBoss = "KillChurchBoss";
                public const int KillChurchBossId = 13;

                public const string LeaveChurchDung = "LeaveChurchDung";
                public const int LeaveChurchDungId = 14;
                
                public const string ReportFatherTom = "ReportFatherTom";
                public const int ReportFatherTomId = 15;

                public const string ReturnTown = "ReturnTown";
                public const int ReturnTownId = 16;
            }

            /// <summary>
            /// Six tasks, Ids 0 to 5. Findparents has a lowercase p in both its identifier and its
            /// string.
            /// </summary>
            public class Q2_03S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Findparents = "Findparents";
                public const int FindparentsId = 1;

                public const string FindBoss = "FindBoss";
                public const int FindBossId = 2;

                public const string KillBoss = "KillBoss";
                public const int KillBossId = 3;

                public const string Exit = "Exit";
                public const int ExitId = 4;

                public const string Finish = "Finish";
                public const int FinishId = 5;
            }

            /// <summary>
            /// Fight shape: Start, Fight1 and Finish.
            /// </summary>
            public class Q2_04F_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight1 = "Fight1";
                public const int Fight1Id = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            public class Q2_05F_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight2 = "Fight2";
                public const int Fight2Id = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            public class Q2_06F_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight3 = "Fight3";
                public const int Fight3Id = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            /// <summary>
            /// Five tasks. Finish sits at Id 4 here, one later than in the four-task side quests.
            /// </summary>
            public class Q2_07S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string ExploreGrave = "ExploreGrave";
                public const int ExploreGraveId = 1;

                public const string KillBoss = "KillBoss";
                public const int KillBossId = 2;

                public const string Exit = "Exit";
                public const int ExitId = 3;

                public const string Finish = "Finish";
                public const int FinishId = 4;
            }

            /// <summary>
            /// Fifteen tasks, Ids 0 to 14. The tasks that revisit earlier places carry a 2 suffix
            /// (EnterGrave2, EnterChurch2, SpeakFatTom2, ReturnTown2), so their strings differ from
            /// Q2_02P's and do not collide.
            /// </summary>
            public class Q2_08P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string GoToFort = "GoToFort";
                public const int GoToFortId = 1;

                public const string EnterFort = "EnterFort";
                public const int EnterFortId = 2;

                public const string UnlockGate = "UnlockGate";
                public const int UnlockGateId = 3;

                public const string DescendFort = "DescendFort";
                public const int DescendFortId = 4;
                
                public const string SearchFort = "SearchFort";
                public const int SearchFortId = 5;

                public const string KillGhost = "KillGhost";
                public const int KillGhostId = 6;

                public const string KillDragon = "KillDragon";
                public const int KillDragonId = 7;

                public const string LeaveFort = "LeaveFort";
                public const int LeaveFortId = 8;

                public const string EnterGrave2 = "EnterGrave2";
                public const int EnterGrave2Id = 9;

                public const string EnterChurch2 = "EnterChurch2";
                public const int EnterChurch2Id = 10;

                public const string SpeakFatTom2 = "SpeakFatTom2";
                public const int SpeakFatTom2Id = 11;

                public const string ReturnTown2 = "ReturnTown2";
                public const int ReturnTown2Id = 12;

                public const string SpeakBaron2 = "SpeakBaron2";
                public const int SpeakBaron2Id = 13;

                public const string ReachKedho = "ReachKedho";
                public const int ReachKedhoId = 14;

            }
            
            /// <summary>
            /// A single Start task, as in every H class.
            /// </summary>
            public class Q2_09H_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;
            }
            
            /// <summary>
            /// Collect variant of the four-task M shape.
            /// </summary>
            public class Q2_10M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Collect = "Collect";
                public const int CollectId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q2_11M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q2_12M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            //------------------------------------------------------

            public class Q3_01P_Tasks
            {
                /// <summary>
                /// Nine tasks, Ids 0 to 8. InvestigateArea uses the same string as Q4_01P's task of
                /// that name.
                /// </summary>
                public const string Start = "Start";
                public const int StartId = 0;

                public const string FindSurvivors = "FindSurvivors";
                public const int FindSurvivorsId = 1;

                public const string EnterDesert1 = "EnterDesert1";
                public const int EnterDesert1Id = 2;

                public const string EnterTemple1a = "EnterTemple1a";
                public const int EnterTemple1aId = 3;

                public const string EnterTemple1b = "EnterTemple1b";
                public const int EnterTemple1bId = 4;

                public const string ExploreTemple1 = "ExploreTemple1";
                public const int ExploreTemple1Id = 5;

                public const string KillBoss1 = "KillBoss1";
                public const int KillBoss1Id = 6;
                
                public const string InvestigateArea = "InvestigateArea";
                public const int InvestigateAreaId = 7;
                
                public const string ReturnCity1 = "ReturnCity1";
                public const int ReturnCity1Id = 8;
            }

            /// <summary>
            /// This class has no Start task: TalkToVillagers holds Id 0, so a lookup by the "Start"
            /// string finds nothing here. KillBoss2 uses the same string as Q4_02P's KillBoss2.
            /// </summary>
            public class Q3_02P_Tasks
            {
                public const string TalkToVillagers = "TalkToVillagers";
                public const int TalkToVillagersId = 0;

                public const string EnterDesert2 = "EnterDesert2";
                public const int EnterDesert2Id = 1;

                public const string EnterFort1 = "EnterFort1";
                public const int EnterFort1Id = 2;

                public const string KillMiniBoss = "KillMiniBoss";
                public const int KillMiniBossId = 3;

                public const string EnterFort2 = "EnterFort2";
                public const int EnterFort2Id = 4;

                public const string FindWayStone = "FindWayStone";
                public const int FindWayStoneId = 5;

                public const string FindPieces = "FindPieces";
                public const int FindPiecesId = 6;

                public const string FindLastPiece = "FindLastPiece";
                public const int FindLastPieceId = 7;

                public const string KillBoss2 = "KillBoss2";
                public const int KillBoss2Id = 8;

                public const string PickFinalPiece = "PickFinalPiece";
                public const int PickFinalPieceId = 9;

                public const string ReturnCity2 = "ReturnCity2";
                public const int ReturnCity2Id = 10;
            }

            /// <summary>
            /// Ten tasks, Ids 0 to 9. It also begins without Start. KillMiniBoss uses the same
            /// string as Q3_02P's.
            /// </summary>
            public class Q3_03P_Tasks
            {
                public const string TalkToVillagers3 = "TalkToVillagers3";
                public const int TalkToVillagers3Id = 0;

                public const string EnterDesert3 = "EnterDesert3";
                public const int EnterDesert3Id = 1;

                public const string EnterTemple3A = "EnterTemple3A";
                public const int EnterTemple3AId = 2;

                public const string KillMiniBoss = "KillMiniBoss";
                public const int KillMiniBossId = 3;

                public const string EnterTemple3B = "EnterTemple3B";
                public const int EnterTemple3BId = 4;

                public const string ExploreTemple3 = "ExploreTemple3";
                public const int ExploreTemple3Id = 5;

                public const string KillBoss3 = "KillBoss3";
                public const int KillBoss3Id = 6;

                public const string EscapeTemple3 = "EscapeTemple3";
                public const int EscapeTemple3Id = 7;
                
                public const string SpeakToTemplar = "SpeakToTemplar";
                public const int SpeakToTemplarId = 8;

                public const string ReachAquinas = "ReachAquinas";
                public const int ReachAquinasId = 9;
            }

            /// <summary>
            /// Fight shape: Start, Fight1 and Finish.
            /// </summary>
            public class Q3_04F_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight1 = "Fight1";
                public const int Fight1Id = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            /// <summary>
            /// The last task's string is "Finish5", so it does not equal the "Finish" string of the
            /// other side quests.
            /// </summary>
            public class Q3_05S_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string ClearArea = "ClearArea";
                public const int ClearAreaId = 1;

                public const string ExitArea = "ExitArea";
                public const int ExitAreaId = 2;

                public const string Finish5 = "Finish5";
                public const int Finish5Id = 3;
            }

            /// <summary>
            /// A single Start task, as in every H class.
            /// </summary>
            public class Q3_09H_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;
            }
            
            /// <summary>
            /// Collect variant of the four-task M shape.
            /// </summary>
            public class Q3_10M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Collect = "Collect";
                public const int CollectId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            /// <summary>
            /// Kill variant of the four-task M shape.
            /// </summary>
            public class Q3_11M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q3_12M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q3_13M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Collect = "Collect";
                public const int CollectId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q3_14M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            public class Q3_15M_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Kill = "Kill";
                public const int KillId = 1;

                public const string Return = "Return";
                public const int ReturnId = 2;

                public const string Reward = "Reward";
                public const int RewardId = 3;
            }

            // -----------------

            public class Q4_05F_Tasks
            {
                /// <summary>
                /// Fight shape, the same as Q3_04F: Start, Fight1 and Finish.
                /// </summary>
                public const string Start = "Start";
                public const int StartId = 0;

                public const string Fight1 = "Fight1";
                public const int Fight1Id = 1;

                public const string Finish = "Finish";
                public const int FinishId = 2;
            }

            /// <summary>
            /// Nine tasks, Ids 0 to 8. KillBoss1 and InvestigateArea share their strings with the
            /// tasks of the same names in Q3_01P.
            /// </summary>
            public class Q4_01P_Tasks
            {
                public const string Start = "Start";
                public const int StartId = 0;

                public const string SpeakCustodian1 = "SpeakCustodian1";
                public const int SpeakCustodian1Id = 1;

                public const string SpeakPazora1 = "SpeakPazora1";
                public const int SpeakPazora1Id = 2;

                public const string EnterPortal1 = "EnterPortal1";
                public const int EnterPortal1Id = 3;

                public const string GoThalas = "GoThalas";
                public const int GoThalasId = 4;

                public const string FindAmulet1 = "FindAmulet1";
                public const int FindAmulet1Id = 5;

                public const string KillBoss1 = "KillBoss1";
                public const int KillBoss1Id = 6;

                public const string InvestigateArea = "InvestigateArea";
                public const int InvestigateAreaId = 7;

                public const string ReturnFort1 = "ReturnFort1";
                public const int ReturnFort1Id = 8;
            }

            /// <summary>
            /// Thirteen tasks, Ids 0 to 12, starting at SpeakCustodian2 with no Start. Several of
            /// its strings are re-exported by QuestTaskCodes.
            /// </summary>
            public class Q4_02P_Tasks
            {
                public const string SpeakCustodian2 = "SpeakCustodian2";
                public const int SpeakCustodian2Id = 0;

                public const string SpeakPazora2 = "SpeakPazora2";
                public const int SpeakPazora2Id = 1;

                public const string EnterPortal2 = "EnterPortal2";
                public const int EnterPortal2Id = 2;

                public const string FreeSoldiers = "FreeSoldiers";
                public const int FreeSoldiersId = 3;

                public const string MeetRovas1 = "MeetRovas1";
                public const int MeetRovas1Id = 4;

                public const string EnterGravePortal = "EnterGravePortal";
                public const int EnterGravePortalId = 5;

                public const string CrossGraveyard1 = "CrossGraveyard1";
                public const int CrossGraveyard1Id = 6;

                public const string ClearArea1 = "ClearArea1";
                public const int ClearArea1Id = 7;

                public const string KillMiniBoss2 = "KillMiniBoss2";
                public const int KillMiniBoss2Id = 8;

                public const string CrossGraveyard2 = "CrossGraveyard2";
                public const int CrossGraveyard2Id = 9;

                public const string KillBoss2 = "KillBoss2";
                public const int KillBoss2Id = 10;

                public const string InvestigateArea2 = "InvestigateArea2";
                public const int InvestigateArea2Id = 11;
                
                public const string ReturnFort2 = "ReturnFort2";
                public const int ReturnFort2Id = 12;
            }

            /// <summary>
            /// Fourteen tasks, Ids 0 to 13. There are three amulet-and-boss pairs, numbered 31 to
            /// 33, in Id order.
            /// </summary>
            public class Q4_03P_Tasks
            {
                public const string SpeakPazora3 = "SpeakPazora3";
                public const int SpeakPazora3Id = 0;

                public const string EnterPortal3 = "EnterPortal3";
                public const int EnterPortal3Id = 1;

                public const string Findway3 = "Findway3";
                public const int Findway3Id = 2;

                public const string Findkey3 = "Findkey3";
                public const int Findkey3Id = 3;

                public const string EnterNextLevel3 = "EnterNextLevel3";
                public const int EnterNextLevel3Id = 4;

                public const string FindAmulet31 = "FindAmulet31";
                public const int FindAmulet31Id = 5;

                public const string KillBoss31 = "KillBoss31";
                public const int KillBoss31Id = 6;

                public const string FindAmulet32 = "FindAmulet32";
                public const int FindAmulet32Id = 7;

                public const string KillBoss32 = "KillBoss32";
                public const int KillBoss32Id = 8;

                public const string FindAmulet33 = "FindAmulet33";
                public const int FindAmulet33Id = 9;

                public const string KillBoss33 = "KillBoss33";
                public const int KillBoss33Id = 10;

                public const string InvestigateArea3 = "InvestigateArea3";
                public const int InvestigateArea3Id = 11;
                
                public const string FaceDeath3 = "FaceDeath3";
                public const int FaceDeath3Id = 12;

                public const string ReturnFort3 = "ReturnFort3";
                public const int ReturnFort3Id = 13;
            }

            /// <summary>
            /// Twenty-seven tasks, Ids 0 to 26, the longest list here. Names with a letter suffix
            /// (A, B, C) each have their own Id. For example, KillBoss43A, B and C hold 11, 12 and
            /// 13.
            /// </summary>
            public class Q4_04P_Tasks
            {
                public const string SpeakSorceress4 = "SpeakSorceress4";
                public const int SpeakSorceress4Id = 0;

                public const string TalkLeader4 = "TalkLeader4";
                public const int TalkLeader4Id = 1;

                public const string EnterCity4 = "EnterCity4";
                public const int EnterCity4Id = 2;

                public const string PassCity4 = "PassCity4";
                public const int PassCity4Id = 3;

                public const string ReachBoss41 = "ReachBoss41";
                public const int ReachBoss41Id = 4;

                public const string KillBoss41 = "KillBoss41";
                public const int KillBoss41Id = 5;

                public const string EnterCitadel4 = "EnterCitadel4";
                public const int EnterCitadel4Id = 6;

                public const string GoNextLevel1A = "GoNextLevel1A";
                public const int GoNextLevel1AId = 7;

                public const string KillBoss42 = "KillBoss42";
                public const int KillBoss42Id = 8;

                public const string GoNextLevel1B = "GoNextLevel1B";
                public const int GoNextLevel1BId = 9;

                public const string GoNextLevel2A = "GoNextLevel2A";
                public const int GoNextLevel2AId = 10;

                public const string KillBoss43A = "KillBoss43A";
                public const int KillBoss43AId = 11;

                public const string KillBoss43B = "KillBoss43B";
                public const int KillBoss43BId = 12;

                public const string KillBoss43C = "KillBoss43C";
                public const int KillBoss43CId = 13;

                public const string GoNextLevel2B = "GoNextLevel2B";
                public const int GoNextLevel2BId = 14;

                public const string GoNextLevel3A = "GoNextLevel3A";
                public const int GoNextLevel3AId = 15;

                public const string GoNextLevel4A = "GoNextLevel4A";
                public const int GoNextLevel4AId = 16;

                public const string KillBoss44 = "KillBoss44";
                public const int KillBoss44Id = 17;

                public const string DestroyShield = "DestroyShield";
                public const int DestroyShieldId = 18;

                public const string ReturnHomeA = "ReturnHomeA";
                public const int ReturnHomeAId = 19;

                public const string ReturnHomeB = "ReturnHomeB";
                public const int ReturnHomeBId = 20;

                public const string ReturnHomeC = "ReturnHomeC";
                public const int ReturnHomeCId = 21;
                
                public const string ReturnHomeCutscene = "ReturnHomeCutscene";
                public const int ReturnHomeCutsceneId = 22;

                public const string KillGoddessA = "KillGoddessA";
                public const int KillGoddessAId = 23;

                public const string KillGoddessB = "KillGoddessB";
                public const int KillGoddessBId = 24;

                public const string KillGoddessFinal = "KillGoddessFinal";
                public const int KillGoddessFinalId = 25;
                
                public const string DialogueFinal = "DialogueFinal";
                public const int DialogueFinalId = 26;

            }
        }

        /// <summary>
        /// Each entry copies a task string from Q4_02P_Tasks or Q4_03P_Tasks, so editing the source
        /// const changes these as well. KillBoss2 equals Q3_02P_Tasks.KillBoss2 too, so matching on
        /// these strings alone cannot tell act 3 from act 4.
        /// </summary>
        public class QuestTaskCodes
        {
            public const string FreeSoldiers = Quests.Q4_02P_Tasks.FreeSoldiers;
            public const string MeetRovas1 = Quests.Q4_02P_Tasks.MeetRovas1;
            public const string ClearArea1 = Quests.Q4_02P_Tasks.ClearArea1;
            public const string KillMiniBoss2 = Quests.Q4_02P_Tasks.KillMiniBoss2;
            public const string KillBoss2 = Quests.Q4_02P_Tasks.KillBoss2;
            public const string InvestigateArea2 = Quests.Q4_02P_Tasks.InvestigateArea2;
            public const string ReturnFort2 = Quests.Q4_02P_Tasks.ReturnFort2;
            public const string FaceDeath3 = Quests.Q4_03P_Tasks.FaceDeath3;
        }

        /// <summary>
        /// String key for monster spawn points.
        /// </summary>
        public class GameCodes
        {
            public const string MonsterSpawnPoint = "MonsterSpawnPoint";
        }

        // Ids of the cutscene-completed triggers; Boss is 2 like the boss triggers of the other scenes (3 is their final trigger)
        public enum GameCutSceneTriggerCodes
        {
            /// <summary>
            /// No member has the value 0. The default value of this enum, 0, therefore does not
            /// match any named member.
            /// </summary>
            MiniBoss = 1,
            Boss = 2,
            Monsters = 4
        }

        /// <summary>
        /// Location codes, grouped by the digit after A from A0 to A4. Each group starts with a
        /// BASE entry. Each string equals its identifier, and suffixes such as _0, _1 or _FINAL add
        /// separate codes under one stem.
        /// </summary>
        public class QuestLocations
        {
            public const string A0BASE = "A0BASE";
            
            public const string A1BASE = "A1BASE";
            public const string A1O1 = "A1O1";
            public const string A1O1S1 = "A1O1S1";
            public const string A1O1X1 = "A1O1X1";
            public const string A1O1S2 = "A1O1S2";
            public const string A1O1P1 = "A1O1P1";
            public const string A1O2 = "A1O2";
            public const string A1O2X1 = "A1O2X1";
            public const string A1O2S1 = "A1O2S1";
            public const string A1O2P1_0 = "A1O2P1_0";
            public const string A1O2P1 = "A1O2P1";
            public const string A1O3 = "A1O3";
            public const string A1O3P1_0 = "A1O3P1_0";
            public const string A1O3P1 = "A1O3P1";
            public const string A1O4 = "A1O4";
            public const string A1O3F1 = "A1O3F1";
            public const string A1H1 = "A1H1";

            public const string A2BASE = "A2BASE";
            public const string A2O1 = "A2O1";
            public const string A2O1P1 = "A2O1P1";
            public const string A2O1S1 = "A2O1S1";
            public const string A2O1F1 = "A2O1F1";
            public const string A2O2 = "A2O2";
            public const string A2O2S1 = "A2O2S1";
            public const string A2O2P1_0 = "A2O2P1_0";
            public const string A2O2P1_1 = "A2O2P1_1";
            public const string A2O2P1 = "A2O2P1";
            public const string A2O3 = "A2O3";
            public const string A2O3P1_0 = "A2O3P1_0";
            public const string A2O3P1 = "A2O3P1";
            public const string A2H1 = "A2H1";

            public const string A3BASE = "A3BASE";
            public const string A3O1 = "A3O1";
            public const string A3F1 = "A3F1";
            public const string A3O1P1 = "A3O1P1";
            public const string A3O2 = "A3O2";
            public const string A3O2S1 = "A3O2S1";
            public const string A3O2P1 = "A3O2P1";
            public const string A3O3 = "A3O3";
            public const string A3O3P1 = "A3O3P1";
            public const string A3H1 = "A3H1";

            public const string A4BASE = "A4BASE";
            public const string A4O1 = "A4O1";
            public const string A4O1P1 = "A4O1P1";
            public const string A4F1 = "A4F1";
            public const string A4O2 = "A4O2";
            public const string A4O2P1 = "A4O2P1";
            public const string A4O3 = "A4O3";
            public const string A4O3P1 = "A4O3P1";
            public const string A4O3P1_DEATH = "A4O3P1_DEATH";
            public const string A4O4 = "A4O4";
            public const string A4O4P1_0 = "A4O4P1_0";
            public const string A4O4P1_1 = "A4O4P1_1";
            public const string A4O4P1_2 = "A4O4P1_2";
            public const string A4O4P1_3 = "A4O4P1_3";
            public const string A4O4P1_HOME = "A4O4P1_HOME";
            public const string A4O4P1 = "A4O4P1";
            public const string A4O4P1_FINAL = "A4O4P1_FINAL";
        }

        /// <summary>
        /// Fixed string ids for the hero and the ally.
        /// </summary>
        public class QuestCharsIds
        {
            public const string Hero = "CHS0";
            public const string Ally = "CHS1";
        }

        /// <summary>
        /// Layer names passed as strings. Unity's LayerMask.NameToLayer returns -1 for a name that
        /// is not defined in the project's layer settings, so each string must match a defined
        /// layer exactly.
        /// </summary>
        public class LayersNames
        {
            public const string Hero = "Hero";
            public const string Ally = "Ally";
            public const string NPC = "NPC";
            public const string Enemy = "Enemy";
            public const string Environment = "Environment";
            /// <summary>
            /// Unity's built-in layer name contains a space. "Ignore Raycast" and "Default" are the
            /// engine's built-in layers 2 and 0.
            /// </summary>
            public const string IgnoreRaycast = "Ignore Raycast";
            public const string Default = "Default";
            public const string Projectile = "Projectile";
            public const string Weapon = "Weapon";
            public const string EnemyWeapon = "EnemyWeapon";
            public const string Breakable = "Breakable";
            public const string Pickable = "Pickable";
            public const string BreakablesOpened = "BreakablesOpened";
            public const string EnvMenu = "EnvMenu";
            public const string DMMap = "DMMap";
        }


        /// <summary>
        /// Sources of dropped items, with explicit values 0 to 3. Breakable is 0, so it is this
        /// enum's default value.
        /// </summary>
        public enum DropItemsSource
        {
            Breakable = 0,
            Treasure = 1,
            MonsterKill = 2,
            InventoryDrop = 3
        }

        /// <summary>
        /// Difficulty codes as int consts, not an enum. Any int can be stored where a difficulty is
        /// expected, so only 0, 1 and 2 match a named code.
        /// </summary>
        public class GameDifficulties
        {
            public const int NORMAL = 0;
            public const int HARDCORE = 1;
            public const int NIGHTMARE = 2;

            /// <summary>
            /// Level increases as fractions: 0.2 for hardcore and 0.3 for nightmare. Applied to
            /// level 50, they give 10 and 15.
            /// </summary>
            public const float HARDCORE_LEVEL_INCREASE = 0.2f;
            public const float NIGHTMARE_LEVEL_INCREASE = 0.3f;

            /// <summary>
            /// An int increase of 10, for hardcore only.
            /// </summary>
            public const int HARDCORE_REVIVE_COST_INCREASE = 10;

            /// <summary>
            /// Fraction of gold and XP lost: 0.1 on hardcore and 0.2 on nightmare. Applied to 1000
            /// gold, they give 100 and 200.
            /// </summary>
            public const float HARDCORE_GOLD_XP_LOST = 0.1f;
            public const float NIGHTMARE_GOLD_XP_LOST = 0.2f;

        }

        /// <summary>
        /// Mount point names. The strings are shorter than the identifiers (RightHand is "RHand"),
        /// so any name lookup must use the strings.
        /// </summary>
        public class CharMountPoints
        {
            public const string RightHand = "RHand";
            public const string LeftHand = "LHand";
            public const string LeftShield = "LShield";
        }

        /// <summary>
        /// Message key string, shorter than its identifier.
        /// </summary>
        public class Messages
        {
            public const string HeroStatsUpdated = "hstats";
        }

        /// <summary>
        /// Particle effect names; each string equals its identifier.
        /// </summary>
        public class Particles
        {
            public const string EffectHeal = "EffectHeal";
            public const string EffectMana = "EffectMana";
        }

        /// <summary>
        /// Economy factors. Applied to a 1000-gold price, EQUIP_SELL_FACTOR gives 300,
        /// ITEMS_SELL_FACTOR 150 and EQUIP_REPAIR_COST_GOLD_FACTOR 600.
        /// </summary>
        public class EquipParams
        {
            public const float EQUIP_SELL_FACTOR = 0.3f;
            public const float ITEMS_SELL_FACTOR = 0.15f;
            public const float ITEMS_COST_FACTOR = 0.4f;
            public const float EQUIP_BASE_VERSION_GOLD_FACTOR = 0.25f;
            public const float EQUIP_REPAIR_COST_GOLD_FACTOR = 0.6f;
            public const float EQUIP_UNIDENTIFIED_SELL_FACTOR = 0.3f;
            public const float EQUIP_IDENTIFY_COST_FACTOR = 0.25f;

            /// <summary>
            /// Set factors rise by 0.10 per step, equal to 1 plus 0.1 times N for N from 1 to 4.
            /// That gives 1.10 up to 1.40.
            /// </summary>
            public const float FactorSetNumber1 = 1.10f;
            public const float FactorSetNumber2 = 1.20f;
            public const float FactorSetNumber3 = 1.30f;
            public const float FactorSetNumber4 = 1.40f;
        }

        /// <summary>
        /// Shared character tuning for distances, angles, timing intervals, speeds and
        /// regeneration. Some names repeat in AllyParams and HeroParams with different values, so
        /// each must be read through its own class name.
        /// </summary>
        public class CharParams
        {
            public const float CameraFocusLength = 4.5f;
            /// <summary>
            /// Unlike most factors here, this percentage is an int: 30 stands for 30 percent.
            /// Applied to 200 damage, it gives 60.
            /// </summary>
            public const int BlockedDamagePct = 30;
            public const float CriticalHitMultipler = 1.5f;
            public const float Gravity = 20.0f;
            public const float AgentRadius = 0.4f;

            /// <summary>
            /// Fake target offsets: 20.0 for ranged and 8.0 for area attacks.
            /// </summary>
            public const float RangedFakeTargetOffset = 20.0f;
            public const float AreaFakeTargetOffset = 8.0f;
            public const float TimeForAttackSequence = 1.0f;
            public const int DefaultWanderingDistance = 10;

            /// <summary>
            /// Check intervals: sight and distance every 0.5, spells every 2.0. That is four sight
            /// checks per spell check.
            /// </summary>
            public const float CheckSightInterval = 0.5f;
            public const float CheckDistanceInterval = 0.5f;
            public const float CheckSpellInterval = 2.0f;

            /// <summary>
            /// Character sight covers 12.0 at an angle of 90. The wake distance (8.0) is shorter
            /// than the sight distance, and the nearby wake distance (15.0) is longer.
            /// </summary>
            public const float SightDistance = 12.0f;
            public const float SightAngle = 90.0f;
            public const float WakeDistance = 8.0f;
            public const float WakeNeabyDistance = 15.0f;

            public const float AutoModeRunSpeed = 6.5f;

            /// <summary>
            /// The int literal 180 converts implicitly to a float const. The roll duration is 1.0.
            /// </summary>
            public const float DefaultRotationSpeed = 180;
            public const float DefaultRollDuration = 1.0f;

            /// <summary>
            /// Run speed (6.6) is 2.2 times walk speed (3.0). AutoModeRunSpeed, above, is 6.5.
            /// </summary>
            public const float DefaultWalkSpeed = 3.0f;
            public const float DefaultRunSpeed = 6.6f;

            /// <summary>
            /// Base attack reach and angles for characters. HeroParams gives the hero its own 1.8
            /// melee distance, shorter than this 2.4.
            /// </summary>
            public const float BaseMeleeAttackDistance = 2.4f;
            public const float BaseRangedAttackDistance = 12.0f;
            public const float BaseMeleeSplashAttackAngle = 40.0f;
            public const float BaseRangedAttackAngle = 90.0f;
            public const float DefaultSpellAttackDistance = 12.0f;

            /// <summary>
            /// Regen values come as a base and a per-level amount. Heroes, allies and enemies each
            /// have their own set, and only heroes and allies have a mana rate.
            /// </summary>
            public const float HeroHpPerSecondsRegen = 0.5f;
            public const float HeroHpPerSecondsRegenPerLevel = 0.02f;
            public const float HeroMpPerSecondsRegen = 0.65f;

            public const float AllyHpPerSecondsRegen = 0.75f;
            public const float AllyHpPerSecondsRegenPerLevel = 0.04f;
            public const float AllyMpPerSecondsRegen = 0.6f;
            /// <summary>
            /// An int count of magic points fixed for allies, 100.
            /// </summary>
            public const int AlliesFixedMagicPoints = 100;

            public const float EnemyHpPerSecondsRegen = 0.6f;
            public const float EnemyHpPerSecondsRegenPerLevel = 0.04f;

            /// <summary>
            /// A regen factor of 20.0 for the base scene.
            /// </summary>
            public const float RegenInBaseSceneFactor = 20.0f;

            /// <summary>
            /// These are mutable static fields, not consts, because Vector3 cannot be const in C#.
            /// Vector3 is a struct, so reading one gives a copy, and changing that copy leaves this
            /// field as it was. Assigning a new Vector3 to the field itself changes it for all
            /// readers.
            /// </summary>
            public static Vector3 TargetOffset = new Vector3(0.0f, 0.4f, 0.0f);
            public static Vector3 SightOffset = new Vector3(0f, 0.5f, 0f);
        }

        /// <summary>
        /// Ally values that sit beside CharParams values of the same names. The ally's sight angle
        /// is 180, twice CharParams' 90, and its sight distance is 9.0 against 12.0.
        /// </summary>
        public class AllyParams
        {
            public const float FollowResumeDistance = 1.0f;
            public const float FollowDistance = 1.0f;
            public const float SightAngle = 180.0f;
            public const float SightDistance = 9.0f;
            public const float WakeDistance = 7.0f;
        }

        /// <summary>
        /// Hero progression and targeting numbers. MaxHeroLevel is 100. The hero gains 5 stat
        /// points and 1 spell point per level.
        /// </summary>
        public class HeroParams
        {
            public const int MaxHeroLevel = 100;
            public const int BaseInventorySize = 10;
            /// <summary>
            /// There are 15 initial stat points and 10 on creation. In each class below, the four
            /// default stats add up to exactly 10: Warrior 5+2+0+3, Ranger 2+6+0+2 and Mage
            /// 0+1+6+3.
            /// </summary>
            public const int StatsPointsInitial = 15;
            public const int StatsPointsOnCreation = 10;
            public const int StatsPointsPerLevel = 5;
            public const int SpellPointsPerLevel = 1;

            public const float CheckTargetInterval = 0.2f;
            public const float SightDistance = 10.0f;
            public const float SightAngle = 90.0f;
            /// <summary>
            /// AutoTargetAngle is 300, far wider than the 90 sight angle above it.
            /// </summary>
            public const float AutoTargetAngle = 300.0f;

            public const float BaseMeleeAttackDistance = 1.8f;
            public const float BaseRangedAttackDistance = 12.0f;
            /// <summary>
            /// Melee angles: 40 for single attacks and 140 for splash. MaxSpellsBindings caps
            /// bindings at 8.
            /// </summary>
            public const float MeleeSingleAttackAngle = 40.0f;
            public const float MeleeSplashAttackAngle = 140.0f;
            public const int MaxSpellsBindings = 8;

            /// <summary>
            /// Controller settings: step offset 0.3 and slope limit 30.0. RangeCheckForTeleport is
            /// 30.0.
            /// </summary>
            public const float DefaultStepOffset = 0.3f;
            public const float DefaultSlopeLimit = 30.0f;
            public const float RangeCheckForTeleport = 30.0f;

            /// <summary>
            /// Default stats and starting spell per hero class. The spell is a const of an enum
            /// declared later in this class.
            /// </summary>
            public class Warrior
            {
                public const int DefaultStr = 5;
                public const int DefaultDex = 2;
                public const int DefaultInt = 0;
                public const int DefaultCon = 3;
                public const SpellCardTypes DefaultSpell = SpellCardTypes.ChargedHit;
            }

            public class Ranger
            {
                public const int DefaultStr = 2;
                public const int DefaultDex = 6;
                public const int DefaultInt = 0;
                public const int DefaultCon = 2;
                public const SpellCardTypes DefaultSpell = SpellCardTypes.Multishot;
            }
            public class Mage
            {
                public const int DefaultStr = 0;
                public const int DefaultDex = 1;
                public const int DefaultInt = 6;
                public const int DefaultCon = 3;
                public const SpellCardTypes DefaultSpell = SpellCardTypes.Fireball;
            }
        }

        /// <summary>
        /// Two-letter language codes in ISO 639-1 form. GetLanguages sets the order: EN, IT, FR,
        /// DE, ES, RU.
        /// </summary>
        public class GameLanguages
        {
            public const string EN = "en";
            public const string IT = "it";
            public const string FR = "fr";
            public const string DE = "de";
            public const string ES = "es";
            public const string RU = "ru";

            /// <summary>
            /// Builds a new array on every call, so a caller may change its copy without affecting
            /// other callers. Adding a language takes both a new const and an entry in this array.
            /// </summary>
            public static string[] GetLanguages()
            {
                return new string[]
                {
                    EN, IT, FR, DE, ES, RU
                };
            }
            /// <summary>
            /// Copies the six codes from a fresh GetLanguages array into a new List in the same
            /// order. Each call returns an independent list.
            /// </summary>
            public static System.Collections.Generic.List<string> GetLanguagesList()
            {
                var langs = new System.Collections.Generic.List<string>();
                langs.AddRange(GetLanguages());
                return langs;
            }
        }

        /// <summary>
        /// Merchant outcomes with implicit values 0 to 3. None is 0, so it is the enum's default
        /// value.
        /// </summary>
        public enum GameMerchantResults 
        {
            None,
            Shop,
            Identify,
            Sockets
        }

        /// <summary>
        /// Stats (1) and Skills (2) combined with a bitwise OR give 3, the value of StatsAndSkills,
        /// although the enum lacks the Flags attribute. None is the default value, 0.
        /// </summary>
        public enum GameRespecResults
        {
            None,
            Stats,
            Skills,
            StatsAndSkills
        }

        /// <summary>
        /// A plain mutable result object with public fields. A new instance starts with every bool
        /// false, every number 0 and CompletedQuestId null.
        /// </summary>
        public class TaskCompletedResult
        {
            public bool IsPrimaryQuestCompleted;
            public bool IsSideQuestCompleted;
            public bool IsActCompleted;
            public bool IsGameCompleted;
            public string CompletedQuestId;
            public int CompletedActNumber;

            /// <summary>
            /// True when the hero's level went up.
            /// </summary>
            public bool HasIncreasedHeroLevel;

            /// <summary>
            /// Rewards for the completed quest. XP is a long while gold and arcanes are ints.
            /// </summary>
            public int RewardGold;
            public int RewardArcanes;
            public long RewardXP;

            /// <summary>
            /// Act rewards are kept apart from the quest rewards above, so one result can carry
            /// both.
            /// </summary>
            public int ActRewardGold;
            public int ActRewardArcanes;
            public long ActRewardXP;
        }

        /// <summary>
        /// Zoom distances that match CameraDistanceSettings by name, not by number.
        /// </summary>
        public class CameraZoomDistances
        {
            public const float ZoomDistanceDefault = 9.3f;
            public const float ZoomDistanceFar = 11.5f;
            public const float ZoomDistanceNear = 8.5f;
        }

        /// <summary>
        /// Colours stored as "#" plus six hex digits. This is the string form that Unity's
        /// ColorUtility.TryParseHtmlString accepts.
        /// </summary>
        public class Colors{
            public const string Stats1 = "#8b846b";
            public const string Stats2 = "#f0c064";
            public const string Stats2_NotSatisfied = "#fa2727";
        }

        /// <summary>
        /// A float splat factor of 0.22, and semi-transparent colours built from Color32 byte
        /// channels.
        /// </summary>
        public class BloodColors
        {
            public const float SplatFactor = 0.22f;

            /// <summary>
            /// Color32 bytes convert implicitly to Color floats by dividing each byte by 255. The
            /// shared alpha of 180 becomes about 0.706. These are mutable statics: assigning to the
            /// field changes it for all readers.
            /// </summary>
            public static Color RedDefault = new Color32(230,40,40,180);
            public static Color MediumGreen = new Color32(60,230,60,180);
            public static Color DarkGreen = new Color32(40,180,40,180);
            public static Color MediumGray = new Color32(120,120,120,180);
            public static Color DarkGray = new Color32(60,60,60,180);
            public static Color DarkPurple = new Color32(200,40,200,180);
            public static Color DarkBlue = new Color32(40,40,200,180);
        }

        /// <summary>
        /// Hero light values per environment, all ints, as intensity, range and height triples.
        /// </summary>
        public class HeroLightSettings
        {
            public const int MultiStoryIntensity = 6;
            public const int MultiStoryRange = 7;
            public const int MultiStoryY = 5;
            
            public const int InteriorsIntensity = 6;
            public const int InteriorsRange = 6;
            public const int InteriorsY = 3;

            public const int CaveIntensity = 12;
            public const int CaveRange = 8;
            public const int CaveY = 6;

            public const int CatacombsIntensity = 8;
            public const int CatacombsRange = 7;
            public const int CatacombsY = 5;

            public const int Dung1Intensity = 7;
            public const int Dung1Range = 9;
            public const int Dung1Y = 7;

            public const int ChurchIntensity = 6;
            /// <summary>
            /// Church sets only an intensity of 6; its range and Y are 0.
            /// </summary>
            public const int ChurchRange = 0;
            public const int ChurchY = 0;
            
        }

        /// <summary>
        /// Fight codes. AttackTypesCount equals the three AttackTypes members.
        /// </summary>
        public class Fighting
        {
            public const int AttackTypesCount = 3;
            /// <summary>
            /// Attack types are numbered 1 to 3 with no zero member. The default value, 0, is
            /// therefore not a named attack.
            /// </summary>
            public enum AttackTypes
            {
                PunchL = 1,
                PunchH = 2,
                PunchX = 3
            }
            public enum BlockTypes
            {
                High = 0
            }
            /// <summary>
            /// Collider types are numbered 0 to 3. The trailing comma after KickR is allowed in C#.
            /// </summary>
            public enum HitColliderTypes
            {
                PunchL = 0,
                PunchR = 1,
                KickL = 2,
                KickR = 3,                
            }
        }

        /// <summary>
        /// Horse game values. Eight patches of length 300 span 2400 when placed end to end. A jump
        /// scores 100 and a coin 30.
        /// </summary>
        public class HorseGame
        {
            public const int PATCHES_COUNT = 8;
            public const int PATCH_LENGTH = 300;
            public const int SCORE_PER_COIN = 30;
            public const int SCORE_PER_JUMP = 100;
        }

        /// <summary>
        /// Sound effect keys grouped by folder-like prefixes.
        /// </summary>
        public class Sfx
        {
            /// <summary>
            /// "NA" is the string for no sound.
            /// </summary>
            public const string EmptySfx = "NA";

            /// <summary>
            /// Keys with an "Env/" prefix. The prefix is part of the string, so a lookup must use
            /// the full value.
            /// </summary>
            public class Env
            {
                public const string BarrelBreak = "Env/BarrelBreak";
                public const string UrnBreak = "Env/UrnBreak";
                public const string DropCoin = "Env/DropCoin";
                public const string DropOthers = "Env/DropOthers";
                public const string DropPotion = "Env/DropPotion";
                public const string PickupCoin = "Env/PickupCoin";
            }

            /// <summary>
            /// Unlike the other sound groups, these keys have no folder prefix.
            /// </summary>
            public class Weapons
            {
                public const string EnemyDefault1 = "Short1";
                public const string EnemyDefault2 = "Short2";
                public const string EnemyDefault3 = "Short3";
                public const string EnemyDefaultRanged = "Bow2";
            }

            public class General
            {
                public const string Equip = "General/Equip";
                public const string Unequip = "General/Unequip";
                public const string GameHelp = "General/GameHelp";
                public const string LearnSpell = "General/LearnSpell";
                public const string Coins = "General/Coins";
                public const string AlertDialogOpen = "General/AlertDialogOpen";
                public const string ConfirmDialogOpen = "General/ConfirmDialogOpen";
                public const string GeneralDialogOpen = "General/GeneralDialogOpen";
            }

            public class Game
            {
                public const string DialogueOpen = "Game/DialogueOpen";
                public const string GameOver = "Game/GameOver";
                public const string NewQuestTask = "Game/NewQuestTask";
                public const string QuestDialogOpen = "Game/QuestDialogOpen";
                public const string Negative = "Game/Negative";
                public const string LevelUp = "Game/LevelUp";
                public const string SaveCheckpoint = "Game/SaveCheckpoint";
                public const string QuestCompleted = "Game/QuestCompleted";
            }
        }

        /// <summary>
        /// VOLUME_DEFAULT is 0.85. Each track key string equals its identifier.
        /// </summary>
        public class Musics
        {
            public const float VOLUME_DEFAULT = 0.85f;
            public const string MainMenu = "main-menu-1";
            public const string ActComplete = "act-complete";
            public const string EndGame = "end-game";
            public const string EndFinalCutscene = "end-final-cutscene";

            public const string cutscene_evil_emperor = "cutscene_evil_emperor";
            public const string game_general_ascension_quiet = "game_general_ascension_quiet";
            public const string game_quiet_hay_and_grain = "game_quiet_hay_and_grain";
            public const string game_tension_the_overwhelming = "game_tension_the_overwhelming";
            public const string game_encounter = "game_encounter";
            public const string game_hunt = "game_hunt";
            public const string game_journey = "game_journey";
            public const string game_outdoor_forest_1 = "game_outdoor_forest_1";
            public const string game_outdoor_forest_2 = "game_outdoor_forest_2";
            public const string game_outdoor_forest_3 = "game_outdoor_forest_3";
            public const string game_outdoor_forest_quiet1 = "game_outdoor_forest_quiet1";
            public const string game_outdoor_general1 = "game_outdoor_general1";
            public const string game_outdoor_general2 = "game_outdoor_general2";
            public const string game_outdoor_tension1 = "game_outdoor_tension1";
            public const string game_tension_prepare_battle = "game_tension_prepare_battle";
            public const string game_tension_evil_near = "game_tension_evil_near";
            public const string game_tension_army_death = "game_tension_army_death";
            public const string game_dungeon_1 = "game_dungeon_1";
            public const string game_dungeon_2 = "game_dungeon_2";
            public const string game_dark_1 = "game_dark_1";
            public const string game_dark_2 = "game_dark_2";
            public const string game_dark_3 = "game_dark_3";
            public const string game_dark_4 = "game_dark_4";
            public const string game_cave_1 = "game_cave_1";
            public const string game_cathedral1 = "game_cathedral1";
            public const string game_town1 = "game_town1";
            public const string game_town2 = "game_town2";
            public const string game_castle1 = "game_castle1";
            public const string game_town3 = "game_town3";
            public const string game_boss_battle1 = "game_boss_battle1";
            public const string game_boss_battle2 = "game_boss_battle2";
            public const string game_boss_battle3 = "game_boss_battle3";
            public const string game_boss_battle4 = "game_boss_battle4";
            public const string game_boss_battle5 = "game_boss_battle5";
            public const string game_boss_battle6 = "game_boss_battle6";
            public const string game_boss_battle7 = "game_boss_battle7";
            public const string game_boss_battle8 = "game_boss_battle8";
            public const string game_battle1 = "game_battle1";
            public const string game_battle2 = "game_battle2";
            public const string game_battle3 = "game_battle3";
            public const string game_battle4 = "game_battle4";
            public const string game_battle5 = "game_battle5";
            public const string game_ambush_1 = "game_ambush_1";
            public const string game_ambush_2 = "game_ambush_2";
            public const string game_emotional_1 = "game_emotional_1";
            public const string game_fighting_1 = "game_fighting_1";
        }

        /// <summary>
        /// Quest types with implicit values 0 to 5. Primary is 0, so it is the enum's default
        /// value.
        /// </summary>
        public enum QuestTypes
        {
            Primary,
            Side,
            Fight,
            HorseRiding,
            Mercenary,
            Hidden
        }

        public enum QuestMercenaryTypes
        {
            CollectItems,
            DefeatBoss
        }

        /// <summary>
        /// Task types with implicit values 0 to 2. Normal is the default value.
        /// </summary>
        public enum QuestTaskTypes
        {
            Normal,
            Counter,
            TimeLimit
        }

        /// <summary>
        /// How a task completes, with implicit values 0 to 5. Trigger is 0, so it is the enum's
        /// default value.
        /// </summary>
        public enum QuestTaskCompletionTypes
        {
            Trigger,
            ObjectActivated,
            CounterComplete,
            PickupSpecial,
            AreaCleared,
            BossKilled
        }

        public enum TaskSpecials
        {
            None,
            TeleportDisabled
        }

        /// <summary>
        /// Store product id strings. Each GoldArcanesPackStdN pairs by name with the gold and
        /// arcane amounts in StoreProductsAttrs.
        /// </summary>
        public class StoreProducts
        {
            public const string Act2Pack = "aql_act2pack";
            public const string Act3Pack = "aql_act3pack";
            public const string Act4Pack = "aql_act4pack";

            public const string Act23Bundle = "aql_acts23_bundle";

            public const string GoldArcanesPackStd1 = "aql_gold_arcanes_std1";
            public const string GoldArcanesPackStd2 = "aql_gold_arcanes_std2";
            public const string GoldArcanesPackStd3 = "aql_gold_arcanes_std3";
            public const string GoldArcanesPackStd4 = "aql_gold_arcanes_std4";
            public const string GoldArcanesPackStd5 = "aql_gold_arcanes_std5";
            public const string GoldArcanesPackStd6 = "aql_gold_arcanes_std6";
        }

        /// <summary>
        /// Pack contents grow with the pack number: from 20000 gold and 5 arcanes for Std1 up to
        /// 700000 gold and 100 arcanes for Std6.
        /// </summary>
        public class StoreProductsAttrs
        {
            public const int GoldArcanesPackStd1Gold = 20000;
            public const int GoldArcanesPackStd2Gold = 50000;
            public const int GoldArcanesPackStd3Gold = 100000;
            public const int GoldArcanesPackStd4Gold = 175000;
            public const int GoldArcanesPackStd5Gold = 350000;
            public const int GoldArcanesPackStd6Gold = 700000;

            public const int GoldArcanesPackStd1Arcanes = 5;
            public const int GoldArcanesPackStd2Arcanes = 15;
            public const int GoldArcanesPackStd3Arcanes = 20;
            public const int GoldArcanesPackStd4Arcanes = 35;
            public const int GoldArcanesPackStd5Arcanes = 65;
            public const int GoldArcanesPackStd6Arcanes = 100;
        }

        /// <summary>
        /// Analytics event names. Several strings differ from their identifiers: ShopEquipPurchase
        /// is sent as "Shop_EquipPurchase", ItemSocketExtracted as "SocketExtracted" and
        /// IAPPurchaseVerified as "IAPVerified". Reading event data means using the string values.
        /// </summary>
        public class AnalyticsEvents
        {
            public const string NewAdventure = "NewAdventure";
            public const string QuestStarted = "QuestStarted";
            public const string QuestCompleted = "QuestCompleted";
            public const string ActCompleted = "ActCompleted";
            public const string ShopEquipPurchase = "Shop_EquipPurchase";
            public const string ShopEquipSell = "Shop_EquipSell";
            public const string ItemIdentified = "ItemIdentified";
            public const string ItemSocketExtracted = "SocketExtracted";
            public const string ItemSocketEnchanted = "SocketEnchanted";
            public const string MarketplaceOpened = "MarketplaceOpened";
            public const string IAPDialogOpened = "IAPDialogOpened";
            public const string AllyHired = "Ally_Hired";
            public const string GameOver = "GameOver";
            public const string VideoReward = "VideoReward";
            public const string IAPPurchaseVerified = "IAPVerified";
            public const string IAPPurchaseInvalid = "IAPInvalid";
            public const string IAPPurchaseInvalidGeneralError = "IAPInvalidGenError";
            public const string IAPPurchaseNoValidation = "IAPNoValidation";
            public const string IAPPurchaseConsumable = "IAPConsumable";
            public const string FBLikeRewardCompleted = "FBLikeReward";
            public const string ReviewAsked = "ReviewAsked";
            public const string ReviewAnswered = "ReviewAnswered";
            public const string TutorialStart = "TutorialStart";
            public const string TutorialComplete = "TutorialComplete";
            public const string AdOffer = "AdOffer";
            public const string AdSkip = "AdSkip";
            public const string AdStart = "AdStart";
            public const string AdComplete = "AdComplete";
            public const string CouponRedeemed = "CouponRedeemed";
        }

        /// <summary>
        /// Ad settings. AdsTestMode is a const false, and each placement id is a string key.
        /// </summary>
        public class Ads
        {
            public const string GameId = "YOUR_GAME_ID";
            public const bool AdsTestMode = false;
            public const string GeneralInterstitialVideoPlacementId = "video";
            public const string QuestCompletedRewardVideoPlacementId = "rewardedvideoquestcomplete";
            public const string ActCompletedRewardVideoPlacementId = "rewardedvideoactcomplete";
            public const string InGameRewardVideoPlacementId = "rewardedvideoingame";
            public const string QuestRestartVideoPlacementId = "quest_restart_video";
        }

        /// <summary>
        /// Help screen keys. Each string equals its identifier; the numbering repeats 03 for two
        /// entries.
        /// </summary>
        public class GameHelpCodes
        {
            public const string HelpGame01Bars = "HelpGame01Bars";
            public const string HelpGame02Map = "HelpGame02Map";
            public const string HelpGame03Action = "HelpGame03Action";
            public const string HelpGame03Move = "HelpGame03Move";
            public const string Help04Sockets = "Help04Sockets";
            public const string Help05Identify = "Help05Identify";
            public const string Help06HeroCreate = "Help06HeroCreate";
            public const string Help07HeroCreate = "Help07HeroCreate";
            public const string HelpGame08Manage = "HelpGame08Manage";
            public const string HelpGame09LevelUp = "HelpGame09LevelUp";
            public const string HelpGame10Camera = "HelpGame10Camera";
        }

        /// <summary>
        /// The identifier and its string key differ: the key ends in _ANDROID. Lookups use the
        /// string.
        /// </summary>
        public class RemoteSettingsVars
        {
            public const string AQL_LATEST_VERSION_NUMBER = "AQL_VERSION_NUMBER_ANDROID";
        }

        /// <summary>
        /// None is -1, so the default value of this enum, 0, is default_knight rather than None. A
        /// freshly made field of this type reads as default_knight until it is set.
        /// </summary>
        public enum AllyTypes
        {
            None = -1,
            default_knight = 0,
            baron_daughter = 1,
            baron_soldier = 2,
            barbarian1 = 3,
            wizard1 = 4,
            paladin1 = 5,
            templar1 = 6,
            thief1 = 7,
            shaman1 = 8,
            dwarf1 = 9,
            guild_soldier = 10,
            royal_knight = 11,
            hood_warrior = 12,
            /// <summary>
            /// The evo entries jump to 100 and 101, leaving 13 to 99 unused, so the values are not
            /// a dense range.
            /// </summary>
            evo_ice_demon = 100,            
            evo_fire_demon = 101            
        }

        /// <summary>
        /// Undefined is -1, so the default value, 0, is Normal.
        /// </summary>
        public enum CharStatuses
        {
            Undefined = -1,
            Normal = 0,
            Dead = 1
        }

        public enum CharTypes
        {
            Hero = 0,
            Ally = 1,
            Enemy = 2
        }

        /// <summary>
        /// Values rise in the listed order, so comparing the numbers ranks normal below leader,
        /// miniboss and boss.
        /// </summary>
        public enum EnemiesGrades
        {
            normal = 0,
            leader = 1,
            miniboss = 2,
            boss = 3
        }

        /// <summary>
        /// Enemy types numbered 0 to 90 with none at 0, the default value. The trailing comma after
        /// the last member is allowed in C#.
        /// </summary>
        public enum EnemiesTypes
        {
            none = 0,
            goblin = 1,
            skeleton = 2,
            zombie = 3,
            spider = 4,
            spider1_giant = 5,
            spider2_arachnid = 6,
            spider3_mutant = 7,
            spider4_alien = 8,
            boss_arachnya = 9,
            zombie_leader = 10,
            troll_giant = 11,
            orc = 12,
            ogre = 13,
            wraith = 14,
            cyclop = 15,
            cyclop_leader = 16,
            lizard = 17,
            boss_axemaster = 18,
            ghoul = 19,
            fat_ogre = 20,
            hellrot = 21,
            demon_dark = 22,
            boss_destroyer = 23,
            boss_fire_demon = 24,
            ratkin = 25,
            ratkin_leader = 26,
            beasts = 27,
            pighead = 28,
            poison_trap = 29,
            poison_claw = 30,
            pangolin = 31,
            insect = 32,
            boss_demongod = 33,
            centaur = 34,
            parazite_slider = 35,
            parazite_spider = 36,
            parazite_soldier = 37,
            parazite_slug = 38,
            parazite_fat = 39,
            parazite_hunter = 40,
            parazite_juggernaut = 41,
            boss_reptil = 42,
            demon_dog = 43,
            rain_soldier = 44,
            rain_mage = 45,
            rain_leader_warrior = 46,
            rain_leader_giant = 47,
            white_ghost = 48,

            boss_dragon = 49,
            troll = 50,
            lizard_leader = 51,
            boss_leviathan = 52,
            boss_twinsdemon = 53,
            merc_knight = 54,
            merc_fallen_angel = 55,
            merc_evil_priest = 56,
            merc_golem1 = 57,
            merc_golem2 = 58,
            merc_golem3 = 59,
            merc_golem4 = 60,
            elven = 61,
            elven_giant = 62,
            bone_fighter = 63,
            imp = 64,
            dark_priest = 65,
            underworld_assassin = 66,
            underworld_warrior = 67,
            human_destroyer = 68,
            human_armored = 69,
            tower_crystal = 70,
            tower_bow = 71,

            boss_gloryarmor = 72,
            boss_slaughter = 73,
            boss_demonlord = 74,
            boss_cerberus = 75,
            boss_chaosknight = 76,
            boss_overlord = 77,
            boss_thief = 78,
            boss_gloryarmor2 = 79,
            boss_cultleader = 80,
            boss_thomas = 81,
            boss_goddess = 82,
            undead_mage = 83,
            dark_mage = 84,
            diamond_lord = 85,
            undead_guard = 86,
            armor_fighter = 87,
            ghost_fighter = 88,
            heavy_spear = 89,
            minotaur = 90,
        }

        /// <summary>
        /// Variant codes 0 to 7. Random is a member of its own (7), and warrior is the default
        /// value.
        /// </summary>
        public enum EnemiesVariants
        {
            warrior = 0,
            archer = 1,
            wizard = 2,
            leader = 3,
            regular = 4,
            strong = 5,
            fat = 6,
            random = 7,
        }

        /// <summary>
        /// Values are explicit and run from 0 to 271. The second batch of weapons sits after
        /// EnemyArmor (226), away from the first. So a range check from Axe01 to Axe15 (0 to 14)
        /// does not include Axe16 to Axe20 (227 to 231).
        /// </summary>
        public enum EquipCardTypes
        {
            Axe01 = 0,
            Axe02 = 1,
            Axe03 = 2,
            Axe04 = 3,
            Axe05 = 4,
            Axe06 = 5,
            Axe07 = 6,
            Axe08 = 7,
            Axe09 = 8,
            Axe10 = 9,
            Axe11 = 10,
            Axe12 = 11,
            Axe13 = 12,
            Axe14 = 13,
            Axe15 = 14,
            AxeTH01 = 15,
            AxeTH02 = 16,
            AxeTH03 = 17,
            AxeTH04 = 18,
            AxeTH05 = 19,
            AxeTH06 = 20,
            AxeTH07 = 21,
            AxeTH08 = 22,
            AxeTH09 = 23,
            AxeTH10 = 24,
            AxeTH11 = 25,
            AxeTH12 = 26,
            AxeTH13 = 27,
            AxeTH14 = 28,
            AxeTH15 = 29,
            Mace01 = 30,
            Mace02 = 31,
            Mace03 = 32,
            Mace04 = 33,
            Mace05 = 34,
            Mace06 = 35,
            Mace07 = 36,
            Mace08 = 37,
            Mace09 = 38,
            Mace10 = 39,
            Mace11 = 40,
            Mace12 = 41,
            Mace13 = 42,
            Mace14 = 43,
            Mace15 = 44,
            MaceTH01 = 45,
            MaceTH02 = 46,
            MaceTH03 = 47,
            MaceTH04 = 48,
            MaceTH05 = 49,
            MaceTH06 = 50,
            MaceTH07 = 51,
            MaceTH08 = 52,
            MaceTH09 = 53,
            MaceTH10 = 54,
            MaceTH11 = 55,
            MaceTH12 = 56,
            MaceTH13 = 57,
            MaceTH14 = 58,
            MaceTH15 = 59,
            Sword01 = 60,
            Sword02 = 61,
            Sword03 = 62,
            Sword04 = 63,
            Sword05 = 64,
            Sword06 = 65,
            Sword07 = 66,
            Sword08 = 67,
            Sword09 = 68,
            Sword10 = 69,
            Sword11 = 70,
            Sword12 = 71,
            Sword13 = 72,
            Sword14 = 73,
            Sword15 = 74,
            SwordTH01 = 75,
            SwordTH02 = 76,
            SwordTH03 = 77,
            SwordTH04 = 78,
            SwordTH05 = 79,
            SwordTH06 = 80,
            SwordTH07 = 81,
            SwordTH08 = 82,
            SwordTH09 = 83,
            SwordTH10 = 84,
            SwordTH11 = 85,
            SwordTH12 = 86,
            SwordTH13 = 87,
            SwordTH14 = 88,
            SwordTH15 = 89,
            Staff01 = 90,
            Staff02 = 91,
            Staff03 = 92,
            Staff04 = 93,
            Staff05 = 94,
            Staff06 = 95,
            Staff07 = 96,
            Staff08 = 97,
            Staff09 = 98,
            Staff10 = 99,
            StaffTH01 = 100,
            StaffTH02 = 101,
            StaffTH03 = 102,
            StaffTH04 = 103,
            StaffTH05 = 104,
            StaffTH06 = 105,
            StaffTH07 = 106,
            StaffTH08 = 107,
            StaffTH09 = 108,
            StaffTH10 = 109,
            StaffTH11 = 110,
            StaffTH12 = 111,
            StaffTH13 = 112,
            StaffTH14 = 113,
            StaffTH15 = 114,
            Bow01 = 115,
            Bow02 = 116,
            Bow03 = 117,
            Bow04 = 118,
            Bow05 = 119,
            Bow06 = 120,
            Bow07 = 121,
            Bow08 = 122,
            Bow09 = 123,
            Bow10 = 124,
            Bow11 = 125,
            Bow12 = 126,
            Bow13 = 127,
            Bow14 = 128,
            Bow15 = 129,
            Shield01 = 130,
            Shield02 = 131,
            Shield03 = 132,
            Shield04 = 133,
            Shield05 = 134,
            Shield06 = 135,
            Shield07 = 136,
            Shield08 = 137,
            Shield09 = 138,
            Shield10 = 139,
            BodyPoor1 = 140,
            BodyFighter = 141,
            BodyChainmail = 142,
            BodyWolfArmor = 143,
            BodyHighElf = 144,
            BodyDarkElf = 145,
            BodyWanderer = 146,
            BodyRogue = 147,
            BodyRanger = 148,
            BodyLeather = 149,
            BodyPeasant = 150,
            BodyCleric = 151,
            BodyMage = 152,
            LowerPoor1 = 153,
            LowerFighter = 154,
            LowerChainmail = 155,
            LowerWolfArmor = 156,
            LowerHighElf = 157,
            LowerDarkElf = 158,
            LowerWanderer = 159,
            LowerRogue = 160,
            LowerRanger = 161,
            LowerLeather = 162,
            LowerPeasant = 163,
            HeadChainmail = 164,
            HeadWolfArmor = 165,
            HeadHighElf = 166,
            HeadDarkElf = 167,
            HeadWanderer = 168,
            HeadRanger = 169,
            HeadLeather = 170,
            HeadPeasant = 171,
            HeadCleric = 172,
            HeadMage = 173,
            HeadRogue = 174,
            HeadFighter = 175,
            GlovesChainmail = 176,
            GlovesWolfArmor = 177,
            GlovesHighElf = 178,
            GlovesDarkElf = 179,
            GlovesRogue = 180,
            GlovesRanger = 181,
            GlovesLeather = 182,
            GlovesCleric = 183,
            GlovesMage = 184,
            GlovesPeasant = 185,
            GlovesFighter = 186,
            GlovesWanderer = 187,
            BootsPoor1 = 188,
            BootsFighter = 189,
            BootsChainmail = 190,
            BootsWolfArmor = 191,
            BootsHighElf = 192,
            BootsDarkElf = 193,
            BootsWanderer = 194,
            BootsRogue = 195,
            BootsRanger = 196,
            BootsLeather = 197,
            BootsPeasant = 198,
            BootsCleric = 199,
            BootsMage = 200,
            Belt1 = 201,
            Belt2 = 202,
            Belt3 = 203,
            Belt4 = 204,
            Belt5 = 205,
            Belt6 = 206,
            Accessory1 = 207,
            Accessory2 = 208,
            Accessory3 = 209,
            Accessory4 = 210,
            Accessory5 = 211,
            Accessory6 = 212,
            Accessory7 = 213,
            Accessory8 = 214,
            Accessory9 = 215,
            Accessory10 = 216,
            Accessory11 = 217,
            Accessory12 = 218,
            Accessory13 = 219,
            Accessory14 = 220,
            Accessory15 = 221,
            Accessory16 = 222,
            Accessory17 = 223,
            Accessory18 = 224,

            EnemyWeapon = 225,
            EnemyArmor = 226,

            /// <summary>
            /// Weapon entries added after the enemy items. Each stem continues its numbering here
            /// (16 to 20) but at values from 227 up.
            /// </summary>
            Axe16 = 227,
            Axe17 = 228,
            Axe18 = 229,
            Axe19 = 230,
            Axe20 = 231,
            AxeTH16 = 232,
            AxeTH17 = 233,
            AxeTH18 = 234,
            AxeTH19 = 235,
            AxeTH20 = 236,

            Sword16 = 237,
            Sword17 = 238,
            Sword18 = 239,
            Sword19 = 240,
            Sword20 = 241,
            SwordTH16 = 242,
            SwordTH17 = 243,
            SwordTH18 = 244,
            SwordTH19 = 245,
            SwordTH20 = 246,

            Bow16 = 247,
            Bow17 = 248,
            Bow18 = 249,
            Bow19 = 250,
            Bow20 = 251,

            Mace16 = 252,
            Mace17 = 253,
            Mace18 = 254,
            Mace19 = 255,
            Mace20 = 256,
            MaceTH16 = 257,
            MaceTH17 = 258,
            MaceTH18 = 259,
            MaceTH19 = 260,
            MaceTH20 = 261,

            /// <summary>
            /// Staff11 to Staff15 take values 262 to 266, far from Staff01 to Staff10 at 90 to 99.
            /// </summary>
            Staff11 = 262,
            Staff12 = 263,
            Staff13 = 264,
            Staff14 = 265,
            Staff15 = 266,
            StaffTH16 = 267,
            StaffTH17 = 268,
            StaffTH18 = 269,
            StaffTH19 = 270,
            StaffTH20 = 271,
        }

        /// <summary>
        /// None is -1 and Weapon is 0, so the default value of this enum is Weapon. Gloves to Belt
        /// (3 to 8) have the same numbers as in EquipSlots, but Body and Shield do not.
        /// </summary>
        public enum EquipCategories
        {
            None = -1,
            Weapon = 0,
            Body = 1,
            Shield = 2,
            Gloves = 3,
            Head = 4,
            Boots = 5,
            Lower = 6,
            Accessories = 7,
            Belt = 8
        }

        /// <summary>
        /// The letter prefixes sort in the same order as the values: A_Common is 0 and F_Unique is
        /// 5.
        /// </summary>
        public enum EquipRarities
        {
            A_Common = 0,
            B_Uncommon = 1,
            C_Rare = 2,
            D_Heroic = 3,
            E_Legendary = 4,
            F_Unique = 5
        }

        /// <summary>
        /// Slot codes. Two weapon slots take 0 and 1, so Body is 2 here against 1 in
        /// EquipCategories. A direct cast between the two enums matches only for values 3 to 8.
        /// </summary>
        public enum EquipSlots
        {
            WeaponPrimary = 0,
            WeaponSecondary = 1,
            Body = 2,
            Gloves = 3,
            Head = 4,
            Boots = 5,
            Lower = 6,
            Accessories = 7,
            Belt = 8
        }

        /// <summary>
        /// Sub-categories from 0 to 12. Weapon kinds come before the armor weights Heavy, Light and
        /// Magic.
        /// </summary>
        public enum EquipSubCategories
        {
            None = 0,
            Axe = 1,
            AxeTH = 2,
            Mace = 3,
            MaceTH = 4,
            Sword = 5,
            SwordTH = 6,
            Staff = 7,
            StaffTH = 8,
            Bow = 9,
            Heavy = 10,
            Light = 11,
            Magic = 12
        }

        /// <summary>
        /// Affix codes. Names ending in _pct and V mark variants, and 30 to 34 add flat forms of
        /// the damage affixes.
        /// </summary>
        public enum EquipmentAffixesTypes
        {
            none = 0,
            dmg_pct = 1,
            dodge_pct = 2,
            crit_pct = 3,
            dmgV_pct = 4,
            atkspeed_pct = 5,
            firedmgV_pct = 6,
            lightdmgV_pct = 7,
            icedmgV_pct = 8,
            poisondmgV_pct = 9,
            armor_pct = 10,
            manaV = 11,
            lifeV = 12,
            strengthV = 13,
            dexV = 14,
            intV = 15,
            conV = 16,
            redmagic_cooldown_pct = 17,
            liferegen_pct = 18,
            manaregen_pct = 19,
            lifeleech = 20,
            manaleech = 21,
            redpoisonlength = 22,
            movspeed_pct = 23,
            luck_pct = 24,
            gold_pct = 25,
            durability_pct = 26,
            indistruct = 27,
            stun_pct = 28,
            splash_pct = 29,

            dmgV = 30,
            firedmgV = 31,
            lightdmgV = 32,
            icedmgV = 33,
            poisondmgV = 34,
        }

        /// <summary>
        /// None is -1, so the default value, 0, is QuestWoodLog rather than None.
        /// </summary>
        public enum ItemCardTypes
        {
            None = -1,
            QuestWoodLog = 0,
            PotionHP01 = 1,
            PotionHP02 = 2,
            PotionHP03 = 3,
            PotionHP04 = 4,
            PotionHP05 = 5,
            PotionMP01 = 6,
            PotionMP02 = 7,
            PotionMP03 = 8,
            PotionMP04 = 9,
            PotionMP05 = 10,
            ScrollOfTeleportation = 11,
            GoldCoins = 12,
            QuestNecroBomb = 13,
            QuestLever = 14,
            QuestWayStonePiece = 15,
            QuestRubyRing = 16,
            QuestEmeraldNecklace = 17,
            QuestSpellBook = 18,
            QuestMap = 19,
            QuestHorn = 20,
            ArcaneStone = 21,
        }

        /// <summary>
        /// MissionInfo is set to Game, so both names are the value 0. A switch cannot hold case
        /// labels for both, since they are the same constant.
        /// </summary>
        public enum ManagementModes
        {
            Game = 0,
            MissionInfo = Game
        }

        /// <summary>
        /// Projectile shapes 0 to 3. None is the default value.
        /// </summary>
        public enum ProjectileSpecials
        {
            None = 0,
            Area = 1,
            Cone = 2,
            Line = 3
        }

        /// <summary>
        /// Save reasons, grouped by blank lines: a new slot (0), quest progress (1 to 5), and
        /// in-game events (6 to 14).
        /// </summary>
        public enum SlotSaveTypes
        {
            NewSlot = 0,

            TaskCompleted = 1,
            PrimaryQuestCompleted = 2,
            SideQuestCompleted = 3,
            SideQuestAbandoned = 4,
            ActCompleted = 5,

            GameShop = 6,
            DeadReturnedToBase = 7,
            ManualReturnToBase = 8,
            TeleportToCustomPosition = 9,
            GameCheckpoint = 10,
            GameRespec = 11,
            GameHireAllies = 12,
            QuestRestarted = 13,
            CustomPosition = 14
        }

        /// <summary>
        /// Spell ids run from 0 to 58 with no gaps. Enemy spells hold 33 to 50 and ally spells 51
        /// to 54. Four further spells follow at 55 to 58.
        /// </summary>
        public enum SpellCardTypes
        {
            Stomp = 0,
            BladeGuard = 1,
            ChargedHit = 2,
            Frenzy = 3,
            StoneSkin = 4,
            Berserker = 5,
            BattleCry = 6,
            Fireball = 7,
            Firestorm = 8,
            GlowingBoulder = 9,
            FireDemon = 10,
            IcyBarrier = 11,
            Blizzard = 12,
            FrostNova = 13,
            LightningStrike = 14,
            ElectricTornado = 15,
            Healing = 16,
            ProtectiveShield = 17,
            Restoration = 18,
            SpeedBlessing = 19,
            IceProtector = 20,
            ThornsAura = 21,
            SwordMaster = 22,
            AxeMaster = 23,
            MaceMaster = 24,
            BowMaster = 25,
            StaffMaster = 26,
            Multishot = 27,
            ArrowRain = 28,
            ExplodingArrows = 29,
            FreezingArrows = 30,
            ThunderArrows = 31,
            CursedArrows = 32,
            EnemyStdDamageAoE = 33,
            EnemyStdChargedHit = 34,
            EnemyStdSummonSpiders = 35,
            EnemyStdSummonSkeletons = 36,
            EnemyStdCharge = 37,
            EnemyStdStompAoE = 38,
            EnemyStdBreathAoE = 39,
            EnemyStdSlowAoE = 40,
            EnemyStdCleaveAttack = 41,
            EnemyStdLineAoE = 42,
            EnemySurroundDamageAoE = 43,
            EnemyStdDamageSlowAoE = 44,
            EnemyStdSummonArmorFighter = 45,
            EnemyArcaneBall = 46,
            EnemyTornado = 47,
            EnemyGoddessSlowAoE = 48,
            EnemyGoddessIceBall = 49,
            EnemyGoddessShield = 50,
            AllyHealing = 51,
            AllyFirePillar = 52,
            AllyShadowPillar = 53,
            AllyLifeRestoration = 54,
            PoisonedBlade = 55,
            SpinningAttack = 56,
            Shout = 57,
            EnchantFire = 58
        }

        /// <summary>
        /// Category numbers skip 2, and enemy sits at 90, so they are not a dense range. Wrath is
        /// 0, the default value.
        /// </summary>
        public enum SpellCategories
        {
            wrath = 0,
            elemental = 1,
            holy = 3,
            ranger = 4,
            masteries = 5,
            enemy = 90
        }

        /// <summary>
        /// Two effect codes. Bounce, 0, is the default value and pairs by name with the Spells
        /// bounce numbers.
        /// </summary>
        public enum SpellSpecialEffects
        {
            Bounce = 0,
            Unstoppable = 1
        }

        /// <summary>
        /// Display labels for spell effects. Some identifiers are spelled differently from their
        /// text (DMG_REDUIC, MANDA_REGEN), and code must use the identifiers as they are.
        /// </summary>
        public class SpellEffectDisplay
        {
            public const string ATTACK_SPEED = "Attack Speed";
            public const string ACTIVE_TYPE = "Active Type";
            public const string ACTIVE_TIME = "Active Time";
            public const string BASE_DMG = "Base Dmg";
            public const string COOL_DOWN = "Cool Down";
            public const string MAG_COST = "Mag Cost";
            public const string DMG = "Damage";
            public const string AREA = "Aoe Area";
            public const string RANGE = "Range";
            public const string BOUNCE = "Bounce";
            public const string DMG_AMPLIF = "Damage Amplify";
            public const string DMG_REDUIC = "Damage Reduction";
            public const string CRIT = "Critical Chance";
            public const string DODGE = "Dodge Bonus";
            public const string MANDA_REGEN = "Mana Regen";
            public const string MOVE_SPEED = "Move Speed";
            public const string LUCK = "Luck Bonus";
            public const string HP_DMG = "Hp/Dmg Restore";
            public const string POISON = "Poison";
            public const string STUN = "Stun Chance";
        }

        /// <summary>
        /// Effect types numbered 0 to 20. Most come in Pct and Flat or Abs pairs for the same
        /// quantity.
        /// </summary>
        public enum SpellEffectTypes
        {
            DamagePct = 0,
            DamageFlat = 1,
            DamageReducPct = 2,
            DamageReducFlat = 3,
            ElementFire = 4,
            ElementPoison = 5,
            ElementLightning = 6,
            ElementFrost = 7,
            CritPct = 8,
            CritFlat = 9,
            DodgePct = 10,
            DodgeFlat = 11,
            MagicRegenPct = 12,
            MagicRegenAbs = 13,
            MovementSpeedPct = 14,
            LuckPct = 15,
            HpPctOnHit = 16,
            AttackRangeFlat = 17,
            AttackSpeedPct = 18,
            HpPCtPerSecond = 19,
            HpPerSecond = 20
        }

        /// <summary>
        /// Font codes 0 to 3. Anton is the default value.
        /// </summary>
        public enum TextFonts
        {
            Anton = 0,
            Grenze = 1,
            Zilla = 2,
            Spectral = 3
        }

    }
}
