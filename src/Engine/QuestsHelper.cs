/*
 * Supplies the quest-side lookup data for the game: character display names, the table of
 * locations, each act's quest lists and status, and quest records read from a bundled JSON asset.
 * The character and location tables are built anew on every call, and each display name is fetched
 * through XLocationsRes at that moment, so nothing is cached between calls. The location lookups
 * by id and the base-location search all go through GetLocations, so an id is found only if it has
 * an entry there. GetActInfo joins a fixed quest list per act with XQContext state: the active
 * act, the game-completed flag, purchased products and the current slot's completed-act records.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Zenvodor.XQuestARPG1.Common.XQConsts;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Helpers for quests data
    /// </summary>
    public static partial class QuestsHelper
    {
        /// <summary>
        /// Load char name
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string GetCharName(QuestDialogueLine line)
        {
            // The id "CHS0" is replaced by the current hero's name. If no hero is loaded, or for
            // any other id, the name stored on the line is used. String == compares ordinally, so
            // the id's case must match exactly.
            if (line.CharId == "CHS0" && XQContext.Hero != null)
                return XQContext.Hero.Name;
            else
                return line.CharName;
        }

        /// <summary>
        /// Returns true if character for line is alive.
        /// The ally is alive only while the ally is playing
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsCharAlive(QuestDialogueLine line)
        {
            // Only the "CHS1" character can be absent: its lines count as alive while XQContext
            // reports the ally as playing. Every other id, unknown ones included, is treated as
            // alive.
            if (line.CharId == "CHS1")
                return XQContext.IsAllyPlaying;
            else
                return true;
        }

        /// <summary>
        /// Load dictionary with chars
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetCharsNames()
        {
            // A new dictionary is built on every call, and each value is fetched from
            // XLocationsRes with "char_" followed by the key. When no hero is loaded, "CHS0" falls
            // back to the literal "HERO", whereas GetCharName falls back to the line's stored
            // name. The collection initializer calls Add for each entry, so a repeated key would
            // throw ArgumentException on every call.
            return new Dictionary<String, String>() 
            { 
                { "CHS0", XQContext.Hero == null ? "HERO" : XQContext.Hero.Name }, //"YOU"
                { "CHS1", XLocationsRes.GetString("char_CHS1") }, //ALLY
                { "CH01", XLocationsRes.GetString("char_CH01") }, //HAOR
                { "CH02", XLocationsRes.GetString("char_CH02") }, //Surayna
                { "CH03", XLocationsRes.GetString("char_CH03") }, //SOLDIER
                { "CH04", XLocationsRes.GetString("char_CH04") }, //FARMER
                { "CH05", XLocationsRes.GetString("char_CH05") }, //VENDOR
                { "CH06", XLocationsRes.GetString("char_CH06") }, //COMMANDER
                { "CH07", XLocationsRes.GetString("char_CH07") }, //BANDIT
                { "CH08", XLocationsRes.GetString("char_CH08") }, //SARRA
                { "CH09", XLocationsRes.GetString("char_CH09") }, //KID
                { "CH10", XLocationsRes.GetString("char_CH10") }, //BARTENDER
                { "CH11", XLocationsRes.GetString("char_CH11") }, //CONDEMNED
                { "CH12", XLocationsRes.GetString("char_CH12") }, //CONDEMNED
                { "CH13", XLocationsRes.GetString("char_CH13") }, //BLACKSMITH
                { "ALLY1",XLocationsRes.GetString("char_ALLY1") }, //MISTERIOUS DWARF
                { "CH14", XLocationsRes.GetString("char_CH14") }, //Senior Advisor HESPARON
                { "CH15", XLocationsRes.GetString("char_CH15") }, //Advisor STIR
                { "CH16", XLocationsRes.GetString("char_CH16") }, //Advisor TARIAN
                { "CH17", XLocationsRes.GetString("char_CH17") }, //Advisor DROG
                { "CH18", XLocationsRes.GetString("char_CH18") }, //BANDIT CHIEFTAIN
                { "CH19", XLocationsRes.GetString("char_CH19") }, //BANDIT
                { "CH20", XLocationsRes.GetString("char_CH20") }, //RANGER
                { "CH21", XLocationsRes.GetString("char_CH21") }, //OLD MAN S. ABANA
                { "CH22", XLocationsRes.GetString("char_CH22") }, //OLD MAN T. ABANA
                { "CH23", XLocationsRes.GetString("char_CH23") }, //СТРАЖНИК ЖЕНАТЫЙ
                { "CH24", XLocationsRes.GetString("char_CH24") }, //СТРАЖНИК ХОЛОСТОЙ
                { "CH25", XLocationsRes.GetString("char_CH25") }, //ОБОРОНГУВАЧ ЛИЧНАЯ
                { "CH26", XLocationsRes.GetString("char_CH26") }, //УПАВЛЯЮЩИЙ ВОРОТА
                { "CH27", XLocationsRes.GetString("char_CH27") }, //ВИНОДЕЛ ЖАДНЫЙ
                { "CH28", XLocationsRes.GetString("char_CH28") }, //ВИНОДЕЛ ИСТОЩЕННЫЙ
                { "CH29", XLocationsRes.GetString("char_CH29") }, //ВИНОДЕЛ СЕМЕЙНЫЙ
                { "CH30", XLocationsRes.GetString("char_CH30") }, //УПАВЛЯЮЩИЙ САРРОЙ
                { "CH31", XLocationsRes.GetString("char_CH31") }  //ДЕВКА
            };
        }

        /// <summary>
        /// Load list of locations
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, GameLocationInfo> GetLocations()
        {
            // Each key equals the id passed as the second constructor argument. The first argument
            // matches the act named in the section comments (0 to 4), and the fourth is true only
            // for the five *BASE entries. The remaining integers are passed through as written. A
            // localized lookup runs for every entry on every call, and a duplicated key would make
            // Add throw ArgumentException.
            return new Dictionary<String, GameLocationInfo>()
            {
                //A0BASE 
                { "A0BASE", new GameLocationInfo(0, "A0BASE",   XLocationsRes.GetString("loc_A0BASE"), true, 1, 1, 1, 1, 1)},

                //ACT 1 BASE
                { "A1BASE", new GameLocationInfo(1, "A1BASE",   XLocationsRes.GetString("loc_A1BASE"), true, 1, 4, 1, 1, 1)},

                //Act 1 Outdoor - Oasis
                { "A1O1",   new GameLocationInfo(1, "A1O1",     XLocationsRes.GetString("loc_A1O1"), false, 1, 4, 2, 1, 1) },
                { "A1O1S1", new GameLocationInfo(1, "A1O1S1",   XLocationsRes.GetString("loc_A1O1S1"), false, 1, 4, 2, 1, 1) },
                { "A1O1X1", new GameLocationInfo(1, "A1O1X1",   XLocationsRes.GetString("loc_A1O1X1"), false, 2, 5, 3, 1, 2) },
                { "A1O1S2", new GameLocationInfo(1, "A1O1S2",   XLocationsRes.GetString("loc_A1O1S2"), false, 2, 5, 3, 1, 2) },
                { "A1O1P1", new GameLocationInfo(1, "A1O1P1",   XLocationsRes.GetString("loc_A1O1P1"), false, 4, 7, 5, 2, 4) },
                
                //Act 1 Outdoor - Desert open
                { "A1O2",   new GameLocationInfo(1, "A1O2",     XLocationsRes.GetString("loc_A1O2"), false, 5, 8, 6, 3, 5) },
                { "A1O2X1", new GameLocationInfo(1, "A1O2X1",   XLocationsRes.GetString("loc_A1O2X1"), false, 5, 8, 6, 3, 5) },
                { "A1O2S1", new GameLocationInfo(1, "A1O2S1",   XLocationsRes.GetString("loc_A1O2S1"), false, 6, 9, 7, 4, 6) },
                { "A1O2P1_0", new GameLocationInfo(1, "A1O2P1_0", XLocationsRes.GetString("loc_A1O2P1_0"), false, 6, 9, 7, 4, 6) },
                { "A1O2P1", new GameLocationInfo(1, "A1O2P1",   XLocationsRes.GetString("loc_A1O2P1"), false, 7, 10, 8, 5, 7) },
                
                //Act 1 Outdoor - POI Bandits hideout - don't remove
                { "A1O3",   new GameLocationInfo(1, "A1O3",     XLocationsRes.GetString("loc_A1O3"), false, 10, 13, 11, 8, 10) },
                { "A1O3P1_0", new GameLocationInfo(1, "A1O3P1_0", XLocationsRes.GetString("loc_A1O3P1_0"), false, 11, 14, 12, 9, 11) },
                { "A1O3P1", new GameLocationInfo(1, "A1O3P1",   XLocationsRes.GetString("loc_A1O3P1"), false, 11, 14, 12, 9, 11) },
                { "A1O4",   new GameLocationInfo(1, "A1O4",     XLocationsRes.GetString("loc_A1O4"), false, 13, 16, 14, 11, 13) },
                //Fight Q1_06F
                { "A1O3F1", new GameLocationInfo(1, "A1O3F1",   XLocationsRes.GetString("loc_A1O3F1"), false, 11, 14, 12, 9, 11) },
                //Horse Quest
                { "A1H1",   new GameLocationInfo(1, "A1H1",     XLocationsRes.GetString("loc_A1H1"), false, 11, 14, 12, 9, 11) }, 

                
                //ACT 2 BASE
                { "A2BASE", new GameLocationInfo(2, "A2BASE",   XLocationsRes.GetString("loc_A2BASE"), true, 15, 18, 16, 13, 15)},
                
                //Act 2 Outdoor - Farmers
                { "A2O1",   new GameLocationInfo(2, "A2O1",     XLocationsRes.GetString("loc_A2O1"), false, 15, 18, 16, 13, 15) },
                { "A2O1P1", new GameLocationInfo(2, "A2O1P1",   XLocationsRes.GetString("loc_A2O1P1"), false, 15, 18, 16, 13, 15) },
                { "A2O1S1", new GameLocationInfo(2, "A2O1S1",   XLocationsRes.GetString("loc_A2O1S1"), false, 17, 20, 18, 15, 17) },
                { "A2O1F1", new GameLocationInfo(2, "A2O1F1",   XLocationsRes.GetString("loc_A2O1F1"), false, 18, 21, 19, 16, 18) },
                
                //Act 2 Outdoor - Storehouse
                { "A2O2",   new GameLocationInfo(2, "A2O2",     XLocationsRes.GetString("loc_A2O2"), false, 18, 21, 19, 16, 18) },
                { "A2O2S1", new GameLocationInfo(2, "A2O2S1",   XLocationsRes.GetString("loc_A2O2S1"), false, 19, 22, 20, 17, 19) },
                { "A2O2P1_0", new GameLocationInfo(2, "A2O2P1_0", XLocationsRes.GetString("loc_A2O2P1_0"), false, 20, 23, 21, 18, 20) },
                { "A2O2P1_1", new GameLocationInfo(2, "A2O2P1_1", XLocationsRes.GetString("loc_A2O2P1_1"), false, 22, 25, 23, 20, 22) },
                { "A2O2P1", new GameLocationInfo(2, "A2O2P1",   XLocationsRes.GetString("loc_A2O2P1"), false, 23, 26, 24, 21, 23) },
                
                //Act 2 Outdoor
                { "A2O3",   new GameLocationInfo(2, "A2O3",     XLocationsRes.GetString("loc_A2O3"), false, 26, 29, 27, 24, 26) },
                { "A2O3P1_0", new GameLocationInfo(2, "A2O3P1_0", XLocationsRes.GetString("loc_A2O3P1_0"), false, 27, 30, 28, 25, 27)},
                { "A2O3P1", new GameLocationInfo(2, "A2O3P1",   XLocationsRes.GetString("loc_A2O3P1"), false, 27, 30, 28, 25, 27) },
                
                //Horse Quest
                { "A2H1",   new GameLocationInfo(2, "A2H1",     XLocationsRes.GetString("loc_A2H1"), false, 26, 29, 27, 24, 26) }, 

                //ACT 3 BASE
                { "A3BASE", new GameLocationInfo(3, "A3BASE",   XLocationsRes.GetString("loc_A3BASE"), true, 29, 32, 30, 26, 29)},
                
                //Act 3 Outdoor - Forgotten Orchard
                { "A3O1",   new GameLocationInfo(3, "A3O1",     XLocationsRes.GetString("loc_A3O1"), false, 29, 32, 30, 26, 29) },
                { "A3F1",   new GameLocationInfo(3, "A3F1",     XLocationsRes.GetString("loc_A3F1"), false, 30, 33, 31, 27, 30) },//Fight quest
                { "A3O1P1", new GameLocationInfo(3, "A3O1P1",   XLocationsRes.GetString("loc_A3O1P1"), false, 30, 33, 31, 27, 30) },
                
                //Act 3 Outdoor - Bratsk
                { "A3O2",   new GameLocationInfo(3, "A3O2",     XLocationsRes.GetString("loc_A3O2"), false, 33, 36, 34, 30, 33) },
                { "A3O2S1", new GameLocationInfo(3, "A3O2S1",   XLocationsRes.GetString("loc_A3O2S1"), false, 34, 37, 35, 31, 34) },
                { "A3O2P1", new GameLocationInfo(3, "A3O2P1",   XLocationsRes.GetString("loc_A3O2P1"), false, 34, 37, 35, 31, 34) },

                //Act 3 Outdoor - Dwarven Ruins
                { "A3O3",   new GameLocationInfo(3, "A3O3",     XLocationsRes.GetString("loc_A3O3"), false, 39, 42, 40, 36, 39) },
                { "A3O3P1", new GameLocationInfo(3, "A3O3P1",   XLocationsRes.GetString("loc_A3O3P1"), false, 39, 42, 40, 36, 39 ) },

                //Cave - Rat Infestation - horse
                { "A3H1",   new GameLocationInfo(3, "A3H1",     XLocationsRes.GetString("loc_A3H1"), false, 35, 38, 36, 32, 35)},

                //ACT 4 BASE
                { "A4BASE", new GameLocationInfo(4, "A4BASE",   XLocationsRes.GetString("loc_A4BASE"), true, 36, 44, 40, 33, 36)},

                //ACT 4 Outdoor - Battle of Giants
                { "A4O1",     new GameLocationInfo(4, "A4O1",     XLocationsRes.GetString("loc_A4O1"), false, 36, 44, 40, 33, 36) },
                { "A4O1P1",     new GameLocationInfo(4, "A4O1P1",     XLocationsRes.GetString("loc_A4O1P1"), false, 37, 45, 41, 34, 37) },
                { "A4F1",     new GameLocationInfo(4, "A4F1",     XLocationsRes.GetString("loc_A4F1"), false, 37, 45, 41, 34, 37) },

                //ACT 4 Outdoor - Hesparon fort
                { "A4O2", new GameLocationInfo(4, "A4O2",   XLocationsRes.GetString("loc_A4O2"), false, 38, 46, 42, 35, 38) },
                { "A4O2P1", new GameLocationInfo(4, "A4O2P1",   XLocationsRes.GetString("loc_A4O2P1"), false, 39, 47, 43, 36, 39) },

                //ACT 4 Outdoor - Hesparon city
                { "A4O3",     new GameLocationInfo(4, "A4O3",     XLocationsRes.GetString("loc_A4O3"), false, 40, 48, 44, 37, 40) },
                { "A4O3P1",     new GameLocationInfo(4, "A4O3P1",     XLocationsRes.GetString("loc_A4O3P1"), false, 41, 49, 45, 38, 41) },
                { "A4O3P1_DEATH", new GameLocationInfo(4, "A4O3P1_DEATH", XLocationsRes.GetString("loc_A4O3P1_DEATH"), false, 42, 50, 46, 39, 42)},

                //ACT 4 Outdoor - Imanion
                { "A4O4", new GameLocationInfo(4, "A4O4",   XLocationsRes.GetString("loc_A4O4"), false, 43, 51, 47, 40, 43)},
                { "A4O4P1_0", new GameLocationInfo(4, "A4O4P1_0", XLocationsRes.GetString("loc_A4O4P1_0"), false, 45, 53, 49, 42, 45)},
                { "A4O4P1_1", new GameLocationInfo(4, "A4O4P1_1", XLocationsRes.GetString("loc_A4O4P1_1"), false, 47, 55, 51, 44, 47)},
                { "A4O4P1_2", new GameLocationInfo(4, "A4O4P1_2", XLocationsRes.GetString("loc_A4O4P1_2"), false, 49, 57, 53, 46, 49) },
                { "A4O4P1_3", new GameLocationInfo(4, "A4O4P1_3", XLocationsRes.GetString("loc_A4O4P1_3"), false, 51, 59, 55, 48, 51) },
                { "A4O4P1_HOME", new GameLocationInfo(4, "A4O4P1_HOME", XLocationsRes.GetString("loc_A4O4P1_HOME"), false, 51, 59, 55, 48, 51) },

                //ACT 4 Outdoor - Home
                { "A4O4P1",     new GameLocationInfo(4, "A4O4P1", XLocationsRes.GetString("loc_A4O4P1"), false, 54, 62, 58, 51, 54) },
                { "A4O4P1_FINAL", new GameLocationInfo(4, "A4O4P1_FINAL", XLocationsRes.GetString("loc_A4O4P1_FINAL"), false, 54, 62, 58, 51, 54) },

            };
        }

        /// <summary>
        /// Returns first quest id by act
        /// </summary>
        /// <param name="actNumber"></param>
        /// <returns></returns>
        public static String GetFirstQuestIdByAct(int actNumber)
        {
            // Acts 0 to 3 start with their "_01P" quest. Act 4 starts with "Q4_05F" instead, which
            // is the id GetActInfo lists as act 4's fight quest, not one of its primary quests.
            // Any other number returns null, including 5 and 6, which GetActInfo still describes.
            if (actNumber == 0)
                return "Q0_01P";
            else if (actNumber == 1)
                return "Q1_01P";
            else if (actNumber == 2)
                return "Q2_01P";
            else if (actNumber == 3)
                return "Q3_01P";
            else if (actNumber == 4)
                return "Q4_05F";
            else
                return null;
        }

        /// <summary>
        /// Formats the string with the parameters; returns the value unchanged if formatting fails
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static String FormatString(String value, params object[] parameters)
        {
            // Any exception from String.Format is swallowed by the empty catch below, so the
            // caller gets either the formatted text or the template it passed in, null included.
            // Example: FormatString("{0} gold", 5) gives "5 gold". FormatString("{1} gold", 5)
            // raises FormatException inside and returns "{1} gold" untouched.
            try
            {
                // A template with no placeholders and extra parameters formats without error; the
                // surplus arguments are simply ignored.
                return String.Format(value, parameters);
            }
            catch
            { }
            // Reached only when formatting threw; the original template comes back with its
            // placeholders still in it.
            return value;
        }

        /// <summary>
        /// Returns friendly location name by id
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public static String GetLocationNameById(string locationId)
        {
            // The whole location table is rebuilt, with a localized lookup per entry, just to read
            // one name.
            var locations = GetLocations();
            // A null id makes ContainsKey throw ArgumentNullException, which this method does not
            // catch.
            if (locations.ContainsKey(locationId))
                return locations[locationId].Name;
            else
            {
                // Logged as an error, so a missing entry appears in the Unity console as well as
                // in the marked name returned below.
                Debug.LogError("ATTENTION LOCATION NAME NOT FOUND:" + locationId);
                // Unknown ids do not throw; a visible marker is returned instead, so the gap shows
                // on screen. For example, "A9O1" becomes "* A9O1 *".
                return "* " + locationId + " *";
            }
        }

        /// <summary>
        /// Returns location info for location id
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public static GameLocationInfo GetLocationById(string locationId)
        {
            // Same table rebuild as GetLocationNameById. Here the GameLocationInfo object itself
            // is returned, and it comes from a freshly built table on each call.
            var locations = GetLocations();
            if (locations.ContainsKey(locationId))
                return locations[locationId];
            else
            {
                // Unlike the name lookup, no placeholder object exists to hand back, so the miss
                // is only logged.
                Debug.LogError("ATTENTION LOCATION NOT FOUND:" + locationId);
                // Callers must check for null, because an unknown id yields null rather than an
                // exception.
                return null;
            }
        }

        /// <summary>
        /// Returns info about game act
        /// </summary>
        /// <param name="actNumber"></param>
        /// <returns></returns>
        public static GameActInfo GetActInfo(this int actNumber)
        {
            // The result is assembled in three steps: fixed quest ids per act, then status flags
            // from XQContext, then completion statistics for completed acts only.
            var actInfo = new GameActInfo();
            actInfo.Number = actNumber;
            // Keeps Description non-null for act numbers that have no case below, such as negative
            // numbers or 7 and above.
            actInfo.Description = String.Empty;

            
            // Each case fills the quest id lists by category. Acts 5 and 6 only get a description,
            // so their lists stay as GameActInfo creates them.
            switch (actNumber)
            {
                // Act 0 has a single primary quest, the same id GetFirstQuestIdByAct returns for
                // it.
                case 0:
                    actInfo.Description = XLocationsRes.GetString("act_0");//DEMO LEVEL
                    actInfo.PrimaryQuestIds.Add("Q0_01P");
                    break;
                case 1:
                    actInfo.Description = XLocationsRes.GetString("act_1");
                    actInfo.PrimaryQuestIds.Add("Q1_01P");
                    actInfo.PrimaryQuestIds.Add("Q1_03P");
                    actInfo.PrimaryQuestIds.Add("Q1_05P");
                    actInfo.PrimaryQuestIds.Add("Q1_07P");
                    actInfo.SideQuestIds.Add("Q1_02S");
                    actInfo.SideQuestIds.Add("Q1_03S");
                    actInfo.SideQuestIds.Add("Q1_04S");
                    actInfo.FightQuestIds.Add("Q1_06F");
                    actInfo.MercenaryQuestIds.Add("Q1_09M");
                    actInfo.MercenaryQuestIds.Add("Q1_10M");
                    actInfo.MercenaryQuestIds.Add("Q1_11M");
                    actInfo.MercenaryQuestIds.Add("Q1_12M");
                    actInfo.MercenaryQuestIds.Add("Q1_13M");
                    actInfo.MercenaryQuestIds.Add("Q1_14M");
                    actInfo.HorseQuestIds.Add("Q1_08H");
                    break;
                case 2:
                    actInfo.Description = XLocationsRes.GetString("act_2");
                    actInfo.PrimaryQuestIds.Add("Q2_01P");
                    actInfo.PrimaryQuestIds.Add("Q2_02P");
                    actInfo.PrimaryQuestIds.Add("Q2_08P");
                    actInfo.SideQuestIds.Add("Q2_03S");
                    actInfo.SideQuestIds.Add("Q2_07S");
                    actInfo.FightQuestIds.Add("Q2_04F");
                    actInfo.FightQuestIds.Add("Q2_05F");
                    actInfo.FightQuestIds.Add("Q2_06F");
                    actInfo.MercenaryQuestIds.Add("Q2_10M");
                    actInfo.MercenaryQuestIds.Add("Q2_11M");
                    actInfo.MercenaryQuestIds.Add("Q2_12M");
                    actInfo.HorseQuestIds.Add("Q2_09H");
                    break;
                case 3:
                    actInfo.Description = XLocationsRes.GetString("act_3");
                    actInfo.PrimaryQuestIds.Add("Q3_01P");
                    actInfo.PrimaryQuestIds.Add("Q3_02P");
                    actInfo.PrimaryQuestIds.Add("Q3_03P");
                    actInfo.SideQuestIds.Add("Q3_05S");
                    actInfo.FightQuestIds.Add("Q3_04F");
                    actInfo.MercenaryQuestIds.Add("Q3_10M");
                    actInfo.MercenaryQuestIds.Add("Q3_11M");
                    actInfo.MercenaryQuestIds.Add("Q3_12M");
                    actInfo.MercenaryQuestIds.Add("Q3_13M");
                    actInfo.MercenaryQuestIds.Add("Q3_14M");
                    actInfo.MercenaryQuestIds.Add("Q3_15M");
                    actInfo.HorseQuestIds.Add("Q3_09H");
                    break;
                // Act 4 has no side, mercenary or horse quests: only four primary quests and one
                // fight quest.
                case 4:
                    actInfo.Description = XLocationsRes.GetString("act_4");
                    actInfo.PrimaryQuestIds.Add("Q4_01P");
                    actInfo.PrimaryQuestIds.Add("Q4_02P");
                    actInfo.PrimaryQuestIds.Add("Q4_03P");
                    actInfo.PrimaryQuestIds.Add("Q4_04P");
                    actInfo.FightQuestIds.Add("Q4_05F");
                    break;
                // These acts get only a localized description; the steps below flag them
                // unavailable and leave them disabled.
                case 5:
                    actInfo.Description = XLocationsRes.GetString("act_5");
                    break;
                case 6:
                    actInfo.Description = XLocationsRes.GetString("act_6");
                    break;                
            }



            //Determine act is current or was completed previously

            if (XQContext.ActiveAct != null)
            {
                // Status is relative to the active act. With act 3 active, act 3 is current, acts
                // 0 to 2 are completed and act 4 is neither.
                if (XQContext.ActiveAct.ActNumber == actNumber)
                    actInfo.IsCurrent = true;
                else if (actNumber < XQContext.ActiveAct.ActNumber)
                    actInfo.IsCompleted = true;
            }
            else
            {
                // With no active act, completion comes only from the game-completed flag, which
                // marks every act up to 4 as completed, act 0 included. Without the flag, no act
                // is current or completed.
                if (XQContext.IsGameCompletedAct4 && actNumber <= 4)
                    actInfo.IsCompleted = true;
            }

            // Acts 5 and above are flagged unavailable regardless of the completion logic above.
            // The purchase check that follows enables act 1 unconditionally, and acts 2 to 4 only
            // when their own pack or the shared bundle product is owned. Everything else, act 0
            // included, stays disabled.
            if (actNumber >= 5)
                actInfo.IsNotAvailableInGame = true;
        
            

            //determine game act is enabled by product purchase
            if (actNumber == 1)
                actInfo.IsEnabled = true;
            else if (actNumber == 2)
                actInfo.IsEnabled = XQContext.IsProductPurchased("aql_act2pack") || /*BACKWARD COMPATIBILITY FOR GAME VERSION 1.1.8*/XQContext.IsProductPurchased("aql_acts23_bundle"); 
            else if (actNumber == 3)
                actInfo.IsEnabled = XQContext.IsProductPurchased("aql_act3pack") || /*BACKWARD COMPATIBILITY FOR GAME VERSION 1.1.8*/XQContext.IsProductPurchased("aql_acts23_bundle"); 
            else if (actNumber == 4)
                actInfo.IsEnabled = XQContext.IsProductPurchased("aql_act4pack") || /*BACKWARD COMPATIBILITY FOR GAME VERSION 1.1.8*/XQContext.IsProductPurchased("aql_acts23_bundle"); 
            else
                actInfo.IsEnabled = false;

            // Statistics are best-effort. Any exception while counting or reading the slot is
            // logged, and the act info is still returned with whatever fields were set before the
            // failure.
            try
            {
                // Counts are gathered only for completed acts, so a current or future act keeps
                // its counters at their defaults.
                if (actInfo.IsCompleted)
                {
                    // Each count call receives the act info with its quest id lists already filled
                    // by the switch above, once per quest type. Horse quests are not counted here.
                    actInfo.CompletedPrimaryQuests = XQContext.GetCompletedQuestsCount(actInfo, XQConsts.QuestTypes.Primary);
                    actInfo.CompletedSideQuests = XQContext.GetCompletedQuestsCount(actInfo, XQConsts.QuestTypes.Side);
                    actInfo.CompletedFightQuests = XQContext.GetCompletedQuestsCount(actInfo, XQConsts.QuestTypes.Fight);
                    actInfo.CompletedMercenaryQuests = XQContext.GetCompletedQuestsCount(actInfo, XQConsts.QuestTypes.Mercenary);
                    // Looks up this act's record in the current save slot. FirstOrDefault gives
                    // null when no record for the act exists.
                    var completedAct = XQContext.Slot.CompletedActs.Where(x => x.ActNumber == actInfo.Number).FirstOrDefault();
                    // Without a record, play time and kill count stay at their defaults, while the
                    // quest counts set above are kept.
                    if(completedAct != null)
                    {
                        actInfo.CompletedPlayTimeTicks = completedAct.TotalPlayTimeTicks;
                        actInfo.EnemiesKilled = completedAct.EnemiesKilled;
                    }
                }  
            }
            catch(Exception e)
            {
                // Logged at debug level only, so the failure does not interrupt the caller.
                LogHelper.LogDebug("Error loading act completed info: " + e.ToString());
            }


            // Returned even when the statistics step failed, so callers always receive the quest
            // lists and status flags.
            return actInfo;

        }

        /// <summary>
        /// Returns quest info (with its tasks) for quest id, from the game's quests data (Resources/Data/quests)
        /// </summary>
        /// <param name="questId"></param>
        /// <returns></returns>
        public static QuestInfo GetQuestInfo(this string questId)
        {
            // The quests asset is loaded and the full list deserialized on every call, so each
            // lookup parses the whole file again.
            var data = Resources.Load<TextAsset>("Data/quests");
            var quests = Newtonsoft.Json.JsonConvert.DeserializeObject<List<QuestInfo>>(data.text);
            // Ids are compared with exact ordinal equality. If several records share an id, the
            // first one in file order is returned.
            var quest = quests.Where(x => x.Id == questId).FirstOrDefault();
            if (quest == null)
            {
                Debug.LogError("ATTENTION QUEST NOT FOUND:" + questId);
            }
            // Unknown ids return null after logging, so callers must check the result.
            return quest;
        }

        /// <summary>
        /// Returns base location for specified game act
        /// </summary>
        /// <returns></returns>
        public static String GetBaseLocationByAct(int actNumber)
        {
            // Builds the location table afresh and scans its values for this act's base entry.
            var allLocations = GetLocations().Values;
            // In the table built by GetLocations, only the five *BASE entries are constructed with
            // true in the fourth argument, one for each act 0 to 4. If more than one entry
            // matched, FirstOrDefault would pick whichever the dictionary enumerates first.
            var actLocation = allLocations.Where(x => x.ActNumber == actNumber && x.IsBaseLocation == true).FirstOrDefault();
            // Acts without a base entry throw NotImplementedException here rather than returning
            // null. This includes acts 5 and 6, which GetActInfo still describes.
            if (actLocation != null)
                return actLocation.Id;
            else
                throw new NotImplementedException("ACT NUMBER " + actNumber + " DOES NOT HAVE BASE LOCATION!");
        }

    }
}
