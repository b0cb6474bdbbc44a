// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent logs each event (in place of the analytics
// service).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics;

public enum AnalyticsResult { Ok }

public static class Analytics
{
    public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
    {
        var data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
        Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data.Select(kv => kv.Key + ": " + kv.Value)) + "}");
        return AnalyticsResult.Ok;
    }
}
