// Stand-in for Unity Analytics: records each custom event sent (name and data) instead of sending it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        /// <summary>The custom events sent so far, oldest first.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> SentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            IDictionary<string, object> data = eventData == null ? null : new Dictionary<string, object>(eventData);
            lock (SentEvents)
            {
                SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
            }
            return AnalyticsResult.Ok;
        }
    }
}
