// Stand-in for UnityEngine.Analytics: records the custom events sent while analytics is enabled.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled = true, deviceStatsEnabled = true, limitUserTracking;
        /// <summary>Events sent so far (name, data or null); none are sent while disabled, like Unity.</summary>
        public static readonly List<(string Name, IDictionary<string, object> Data)> Events =
            new List<(string, IDictionary<string, object>)>();
        public static void CustomEvent(string name) => CustomEvent(name, null);

        public static void CustomEvent(string name, IDictionary<string, object> data)
        {
            if (enabled)
            {
                Events.Add((name, data));
            }
        }
    }

    public static class PerformanceReporting
    {
        public static bool enabled = true;
    }
}
