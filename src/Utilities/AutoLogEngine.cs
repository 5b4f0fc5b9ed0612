using System.Text;
using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Utilities
{
    /// <summary>
    /// Log of the auto-play mode: what the automatic hero does, per location.
    /// </summary>
    public class AutoLogEngine
    {
        /// <summary>
        /// Deaths of the hero so far.
        /// </summary>
        public int DeathsCount;

        /// <summary>
        /// The location being played.
        /// </summary>
        public string LocationId { get; private set; }

        public void BeginNewLocation(string locationId)
        {
            LocationId = locationId;
            Log("LOCATION", "Begin location " + locationId);
        }

        /// <summary>
        /// Writes an entry: category, message and the values given.
        /// </summary>
        public void Log(string category, string message, params object[] values)
        {
            var line = new StringBuilder("AUTO [");
            // Before BeginNewLocation the id is null, which appends nothing: "AUTO [] LOCATION:
            // ...".
            line.Append(LocationId).Append("] ").Append(category).Append(": ").Append(message);
            foreach (object value in values)
            {
                // For example, Log("MOVE", "go", 1, 2) in location L1 writes "AUTO [L1] MOVE: go |
                // 1 | 2".
                line.Append(" | ").Append(value);
            }

            UnityEngine.Debug.Log(line.ToString());
        }

        public void LogHeroStats(Hero hero)
        {
            Log("STATS", "Hero stats",
                "level " + hero.CharLevel,
                "str " + hero.Stats.Str,
                "dex " + hero.Stats.Dex,
                "int " + hero.Stats.Int,
                "con " + hero.Stats.Con,
                "hp " + hero.GetMaxHealthPoints(),
                "mp " + hero.GetMaxMagicPoints(),
                "points " + hero.AvailableStatsPoints);
        }
    }
}
