// Stand-in for UnityEngine.Analytics: each custom event is written to the log instead of being sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        /// <summary>Logs "Analytics: name {k=v, ...}".</summary>
        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => $"{p.Key}={p.Value}"));
            Debug.Log($"Analytics: {customEventName} {{{data}}}");
            return AnalyticsResult.Ok;
        }
    }
}
