/*
 * Sets up a Hero's base attributes, gender-specific sound effect names and the experience bounds
 * for its current level, changing the passed object in place. InitHero is the entry point and
 * hands off to InitHeroStats. InitHeroStats makes sure a stats object exists, writes fixed values,
 * and finally calls InitHeroXP. InitHeroXP looks up hero.CharLevel in a table covering levels 1 to
 * 100, where each level starts at the XP the previous level needed to finish. No member keeps
 * state between calls, so the calls can be repeated, and each repeat writes the same values again.
 */
using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Engine.Stats
{
    /// <summary>
    /// Holds no fields; every useful member is static and works only on the Hero passed in.
    /// </summary>
    public class HeroStatsHelper
    {
        /// <summary>
        /// Empty constructor. Because the methods are static, callers don't need an instance of
        /// this class to use them.
        /// </summary>
        public HeroStatsHelper()
        {
        }

        /// <summary>
        /// Currently does nothing beyond InitHeroStats, so both calls leave the hero in the same
        /// state, including the XP bounds.
        /// </summary>
        public static void InitHero(Hero hero)
        {
            HeroStatsHelper.InitHeroStats(hero);
        }

        /// <summary>
        /// The hero must not be null, since its Stats property is read at once. Calling this on a
        /// hero that already has stats resets the four base attributes to their defaults and
        /// rewrites the sound names and XP bounds.
        /// </summary>
        public static void InitHeroStats(Hero hero)
        {
            // A new CharStats is created only when none exists. An existing object is kept, so any
            // stats fields not assigned below stay as they were, and only the base values are
            // overwritten.
            if (hero.Stats == null)
            {
                hero.Stats = new Zenvodor.XQuestARPG1.Domain.Character.CharStats();
            }

            // All four base attributes start at the same value of 15, whatever the hero's gender
            // or level.
            hero.Stats.BaseStr = 15;
            hero.Stats.BaseDex = 15;
            hero.Stats.BaseInt = 15;
            hero.Stats.BaseCon = 15;

            // The suffix comes from IsFemale. A female hero gets "HurtF", "AttackF" and "DeathF",
            // and a male hero gets "HurtM", "AttackM" and "DeathM". The step sound set on the
            // following line is the same for both.
            hero.SfxHurtName = "Hurt" + ((hero.IsFemale) ? "F" : "M");
            hero.SfxAttackName = "Attack" + ((hero.IsFemale) ? "F" : "M");
            hero.SfxDeathName = "Death" + ((hero.IsFemale) ? "F" : "M");
            hero.SfxSteps = "steps-hero-std";

            // InitHeroXP reads only hero.CharLevel, so its result does not depend on the values
            // assigned above. Running it here means every stats initialisation also realigns the
            // XP bounds with the hero's current level.
            HeroStatsHelper.InitHeroXP(hero);
        }

        /// <summary>
        /// Writes two values for the hero's current level: StartLevelRequiredXP, the total XP at
        /// which the level begins, and NextLevelRequiredXP, the total at which it ends. Each case's
        /// start equals the previous case's next value, so consecutive levels join without gaps or
        /// overlaps. For example, level 4 ends at 8000 and level 5 runs from 8000 to 14000, a span
        /// of 6000 XP.
        /// </summary>
        public static void InitHeroXP(Hero hero)
        {
            switch (hero.CharLevel)
            {
                // Level 1 begins at 0, so a hero with no XP sits at the very start of the first
                // band and needs 500 XP to reach its end.
                case 1: hero.StartLevelRequiredXP =         0; hero.NextLevelRequiredXP =       500; break;
                case 2: hero.StartLevelRequiredXP =       500; hero.NextLevelRequiredXP =      1500; break;
                case 3: hero.StartLevelRequiredXP =      1500; hero.NextLevelRequiredXP =      4000; break;
                case 4: hero.StartLevelRequiredXP =      4000; hero.NextLevelRequiredXP =      8000; break;
                case 5: hero.StartLevelRequiredXP =      8000; hero.NextLevelRequiredXP =     14000; break;
                case 6: hero.StartLevelRequiredXP =     14000; hero.NextLevelRequiredXP =     22000; break;
                case 7: hero.StartLevelRequiredXP =     22000; hero.NextLevelRequiredXP =     32500; break;
                case 8: hero.StartLevelRequiredXP =     32500; hero.NextLevelRequiredXP =     45500; break;
                case 9: hero.StartLevelRequiredXP =     45500; hero.NextLevelRequiredXP =     61000; break;

                // Past level 9 the spans follow a steadier growth pattern. Level 10 covers 72590 -
                // 61000 = 11590 XP, and level 11 covers 86380 - 72590 = 13790 XP. That is smaller
                // than level 9's span of 61000 - 45500 = 15500.
                case 10: hero.StartLevelRequiredXP =     61000; hero.NextLevelRequiredXP =     72590; break;
                case 11: hero.StartLevelRequiredXP =     72590; hero.NextLevelRequiredXP =     86380; break;
                case 12: hero.StartLevelRequiredXP =     86380; hero.NextLevelRequiredXP =    102790; break;
                case 13: hero.StartLevelRequiredXP =    102790; hero.NextLevelRequiredXP =    122325; break;
                case 14: hero.StartLevelRequiredXP =    122325; hero.NextLevelRequiredXP =    145565; break;
                case 15: hero.StartLevelRequiredXP =    145565; hero.NextLevelRequiredXP =    173225; break;
                case 16: hero.StartLevelRequiredXP =    173225; hero.NextLevelRequiredXP =    206135; break;
                case 17: hero.StartLevelRequiredXP =    206135; hero.NextLevelRequiredXP =    245300; break;
                case 18: hero.StartLevelRequiredXP =    245300; hero.NextLevelRequiredXP =    291910; break;
                case 19: hero.StartLevelRequiredXP =    291910; hero.NextLevelRequiredXP =    329860; break;

                // The table grows into the hundreds of thousands here. Level 20 spans 372740 -
                // 329860 = 42880 XP.
                case 20: hero.StartLevelRequiredXP =    329860; hero.NextLevelRequiredXP =    372740; break;
                case 21: hero.StartLevelRequiredXP =    372740; hero.NextLevelRequiredXP =    421195; break;
                case 22: hero.StartLevelRequiredXP =    421195; hero.NextLevelRequiredXP =    475955; break;
                case 23: hero.StartLevelRequiredXP =    475955; hero.NextLevelRequiredXP =    537825; break;
                case 24: hero.StartLevelRequiredXP =    537825; hero.NextLevelRequiredXP =    607745; break;
                case 25: hero.StartLevelRequiredXP =    607745; hero.NextLevelRequiredXP =    686750; break;
                case 26: hero.StartLevelRequiredXP =    686750; hero.NextLevelRequiredXP =    776030; break;
                case 27: hero.StartLevelRequiredXP =    776030; hero.NextLevelRequiredXP =    876915; break;
                case 28: hero.StartLevelRequiredXP =    876915; hero.NextLevelRequiredXP =    990915; break;
                case 29: hero.StartLevelRequiredXP =    990915; hero.NextLevelRequiredXP =   1119735; break;

                case 30: hero.StartLevelRequiredXP =   1119735; hero.NextLevelRequiredXP =   1265300; break;
                case 31: hero.StartLevelRequiredXP =   1265300; hero.NextLevelRequiredXP =   1429785; break;
                case 32: hero.StartLevelRequiredXP =   1429785; hero.NextLevelRequiredXP =   1615660; break;
                case 33: hero.StartLevelRequiredXP =   1615660; hero.NextLevelRequiredXP =   1825695; break;
                case 34: hero.StartLevelRequiredXP =   1825695; hero.NextLevelRequiredXP =   2063035; break;
                case 35: hero.StartLevelRequiredXP =   2063035; hero.NextLevelRequiredXP =   2331230; break;
                case 36: hero.StartLevelRequiredXP =   2331230; hero.NextLevelRequiredXP =   2541045; break;
                case 37: hero.StartLevelRequiredXP =   2541045; hero.NextLevelRequiredXP =   2769740; break;
                case 38: hero.StartLevelRequiredXP =   2769740; hero.NextLevelRequiredXP =   3019015; break;
                case 39: hero.StartLevelRequiredXP =   3019015; hero.NextLevelRequiredXP =   3290725; break;

                // From here on the thresholds pass three million. Each band's end value is also
                // the start value of the next case, so changing a single number means editing two
                // adjacent lines to keep the chain unbroken.
                case 40: hero.StartLevelRequiredXP =   3290725; hero.NextLevelRequiredXP =   3586890; break;
                case 41: hero.StartLevelRequiredXP =   3586890; hero.NextLevelRequiredXP =   3909710; break;
                case 42: hero.StartLevelRequiredXP =   3909710; hero.NextLevelRequiredXP =   4261585; break;
                case 43: hero.StartLevelRequiredXP =   4261585; hero.NextLevelRequiredXP =   4645130; break;
                case 44: hero.StartLevelRequiredXP =   4645130; hero.NextLevelRequiredXP =   5063190; break;
                case 45: hero.StartLevelRequiredXP =   5063190; hero.NextLevelRequiredXP =   5518880; break;
                case 46: hero.StartLevelRequiredXP =   5518880; hero.NextLevelRequiredXP =   6015575; break;
                case 47: hero.StartLevelRequiredXP =   6015575; hero.NextLevelRequiredXP =   6556980; break;
                case 48: hero.StartLevelRequiredXP =   6556980; hero.NextLevelRequiredXP =   7147110; break;
                case 49: hero.StartLevelRequiredXP =   7147110; hero.NextLevelRequiredXP =   7790350; break;

                case 50: hero.StartLevelRequiredXP =   7790350; hero.NextLevelRequiredXP =   8491480; break;
                case 51: hero.StartLevelRequiredXP =   8491480; hero.NextLevelRequiredXP =   9255715; break;
                case 52: hero.StartLevelRequiredXP =   9255715; hero.NextLevelRequiredXP =  10088725; break;
                case 53: hero.StartLevelRequiredXP =  10088725; hero.NextLevelRequiredXP =  10996715; break;
                case 54: hero.StartLevelRequiredXP =  10996715; hero.NextLevelRequiredXP =  11986415; break;
                case 55: hero.StartLevelRequiredXP =  11986415; hero.NextLevelRequiredXP =  13065195; break;
                case 56: hero.StartLevelRequiredXP =  13065195; hero.NextLevelRequiredXP =  14241065; break;
                case 57: hero.StartLevelRequiredXP =  14241065; hero.NextLevelRequiredXP =  15522760; break;
                case 58: hero.StartLevelRequiredXP =  15522760; hero.NextLevelRequiredXP =  16919805; break;
                case 59: hero.StartLevelRequiredXP =  16919805; hero.NextLevelRequiredXP =  18442590; break;

                case 60: hero.StartLevelRequiredXP =  18442590; hero.NextLevelRequiredXP =  19549145; break;
                case 61: hero.StartLevelRequiredXP =  19549145; hero.NextLevelRequiredXP =  20722095; break;
                case 62: hero.StartLevelRequiredXP =  20722095; hero.NextLevelRequiredXP =  21965420; break;
                case 63: hero.StartLevelRequiredXP =  21965420; hero.NextLevelRequiredXP =  23283345; break;
                case 64: hero.StartLevelRequiredXP =  23283345; hero.NextLevelRequiredXP =  24680345; break;
                case 65: hero.StartLevelRequiredXP =  24680345; hero.NextLevelRequiredXP =  26161170; break;
                case 66: hero.StartLevelRequiredXP =  26161170; hero.NextLevelRequiredXP =  27730840; break;
                case 67: hero.StartLevelRequiredXP =  27730840; hero.NextLevelRequiredXP =  29394690; break;
                case 68: hero.StartLevelRequiredXP =  29394690; hero.NextLevelRequiredXP =  31158370; break;
                case 69: hero.StartLevelRequiredXP =  31158370; hero.NextLevelRequiredXP =  33027870; break;

                case 70: hero.StartLevelRequiredXP =  33027870; hero.NextLevelRequiredXP =  35009545; break;
                case 71: hero.StartLevelRequiredXP =  35009545; hero.NextLevelRequiredXP =  37110120; break;
                case 72: hero.StartLevelRequiredXP =  37110120; hero.NextLevelRequiredXP =  39336725; break;
                case 73: hero.StartLevelRequiredXP =  39336725; hero.NextLevelRequiredXP =  41696930; break;
                case 74: hero.StartLevelRequiredXP =  41696930; hero.NextLevelRequiredXP =  44198745; break;
                case 75: hero.StartLevelRequiredXP =  44198745; hero.NextLevelRequiredXP =  46850670; break;
                case 76: hero.StartLevelRequiredXP =  46850670; hero.NextLevelRequiredXP =  49661710; break;
                case 77: hero.StartLevelRequiredXP =  49661710; hero.NextLevelRequiredXP =  52641410; break;
                case 78: hero.StartLevelRequiredXP =  52641410; hero.NextLevelRequiredXP =  55799895; break;
                case 79: hero.StartLevelRequiredXP =  55799895; hero.NextLevelRequiredXP =  59147890; break;

                // The span shrinks at this level. Level 80 covers 60922330 - 59147890 = 1774440
                // XP, while level 79 covered 59147890 - 55799895 = 3347995 XP. After this the
                // spans grow again by a small share at each level.
                case 80: hero.StartLevelRequiredXP =  59147890; hero.NextLevelRequiredXP =  60922330; break;
                case 81: hero.StartLevelRequiredXP =  60922330; hero.NextLevelRequiredXP =  62750000; break;
                case 82: hero.StartLevelRequiredXP =  62750000; hero.NextLevelRequiredXP =  64632500; break;
                case 83: hero.StartLevelRequiredXP =  64632500; hero.NextLevelRequiredXP =  66571475; break;
                case 84: hero.StartLevelRequiredXP =  66571475; hero.NextLevelRequiredXP =  68568615; break;
                case 85: hero.StartLevelRequiredXP =  68568615; hero.NextLevelRequiredXP =  70625675; break;
                case 86: hero.StartLevelRequiredXP =  70625675; hero.NextLevelRequiredXP =  72744445; break;
                case 87: hero.StartLevelRequiredXP =  72744445; hero.NextLevelRequiredXP =  74926780; break;
                case 88: hero.StartLevelRequiredXP =  74926780; hero.NextLevelRequiredXP =  77174585; break;
                case 89: hero.StartLevelRequiredXP =  77174585; hero.NextLevelRequiredXP =  79489820; break;

                case 90: hero.StartLevelRequiredXP =  79489820; hero.NextLevelRequiredXP =  81874515; break;
                case 91: hero.StartLevelRequiredXP =  81874515; hero.NextLevelRequiredXP =  84330750; break;
                case 92: hero.StartLevelRequiredXP =  84330750; hero.NextLevelRequiredXP =  86860675; break;
                case 93: hero.StartLevelRequiredXP =  86860675; hero.NextLevelRequiredXP =  89466495; break;
                case 94: hero.StartLevelRequiredXP =  89466495; hero.NextLevelRequiredXP =  92150490; break;
                case 95: hero.StartLevelRequiredXP =  92150490; hero.NextLevelRequiredXP =  94915005; break;
                case 96: hero.StartLevelRequiredXP =  94915005; hero.NextLevelRequiredXP =  97762455; break;
                // Level 97 is the first level whose end value passes one hundred million.
                case 97: hero.StartLevelRequiredXP =  97762455; hero.NextLevelRequiredXP = 100695325; break;
                case 98: hero.StartLevelRequiredXP = 100695325; hero.NextLevelRequiredXP = 103716185; break;
                case 99: hero.StartLevelRequiredXP = 103716185; hero.NextLevelRequiredXP = 106827675; break;

                // Level 100 is the last entry in the table. Its next value is 0, so it is the only
                // listed level where NextLevelRequiredXP is lower than StartLevelRequiredXP.
                case 100: hero.StartLevelRequiredXP = 106827675; hero.NextLevelRequiredXP = 0; break;

                // Catches every level outside 1 to 100, such as 0, negative values or 101. Such a
                // hero gets a start of 0 and an end of 999999999999. That literal is larger than
                // the int range, so NextLevelRequiredXP must be a type that can hold a long value
                // for this assignment to compile.
                default: hero.StartLevelRequiredXP = 0; hero.NextLevelRequiredXP = 999999999999; break;
            }
        }
    }
}
