// Stand-in for the engine's UnityEngine.Analytics events: no analytics service runs here, so every
// event is refused as disabled and nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2,
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData) => AnalyticsResult.AnalyticsDisabled;
    }
}
