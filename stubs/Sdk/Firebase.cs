// Stand-in for Firebase Analytics (Firebase.Analytics): records events logged while collection is enabled.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) : this(name, (object)value) { }
        public Parameter(string name, long value) : this(name, (object)value) { }
        public Parameter(string name, double value) : this(name, (object)value) { }

        private Parameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAddToWishlist = "add_to_wishlist", EventViewItem = "view_item",
            ParameterContent = "content", ParameterContentType = "content_type", ParameterCurrency = "currency",
            ParameterValue = "value";

        public static readonly List<(string Name, Parameter[] Parameters)> LoggedEvents = new List<(string, Parameter[])>();
        public static bool CollectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;

        public static void LogEvent(string name, string parameterName, string value) =>
            LogEvent(name, new Parameter(parameterName, value));

        public static void LogEvent(string name, string parameterName, long value) =>
            LogEvent(name, new Parameter(parameterName, value));

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (CollectionEnabled)
            {
                // Events are kept in this in-memory list instead of being uploaded, as the real
                // Firebase SDK would do.
                LoggedEvents.Add((name, parameters));
            }
        }
    }
}
