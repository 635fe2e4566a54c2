// Stand-in for the analytics service: it keeps the events it is given and writes each to the log.
// Nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }

    public static class UnityAnalytics
    {
        /// <summary>The events sent so far: name and values.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events =
            new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static string ProjectId { get; private set; }

        public static AnalyticsResult StartSDK(string projectId)
        {
            ProjectId = projectId;
            Engine.Log($"Analytics: started for project {projectId}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Engine.Log($"Analytics: {customEventName} {{{string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value))}}}");
            return AnalyticsResult.Ok;
        }
    }
}
