// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent records each event in Analytics.Events
// (in place of the analytics service) and logs it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics;

public enum AnalyticsResult { Ok }

public static class Analytics
{
    public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

    public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
    {
        var data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
        Events.Add((customEventName, data));
        Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data.Select(kv => kv.Key + ": " + kv.Value)) + "}");
        return AnalyticsResult.Ok;
    }
}
