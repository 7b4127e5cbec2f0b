// Stand-in for Firebase Analytics (Firebase.Analytics): records each event (name, parameters) in memory and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// An empty class here, unlike Firebase, whose Parameter carries an event parameter's name and
    /// value.
    /// </summary>
    public class Parameter
    {
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventLevelEnd = "level_end";
        public const string EventLevelStart = "level_start";
        public const string EventLogin = "login";
        public const string ParameterLevelName = "level_name";

        /// <summary>Every logged event: name, then "parameter=value" or null (tests read it).</summary>
        public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();
        public static bool CollectionEnabled { get; private set; }
        public static string UserId { get; private set; }
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        static FirebaseAnalytics()
        {
            Host.OnReset += () =>
            {
                lock (Events)
                {
                    Events.Clear();
                    UserProperties.Clear();
                    UserId = null;
                    CollectionEnabled = false;
                }
            };
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            CollectionEnabled = enabled;
        }

        public static void SetUserId(string id)
        {
            lock (Events) UserId = id;
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (Events) UserProperties[name] = property;
        }

        public static void LogEvent(string name)
        {
            Record(name, null);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name, parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(name, parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Record(name, parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(name, parameterName + "=" + parameterValue);
        }

        private static void Record(string name, string parameters)
        {
            // Events are kept even while CollectionEnabled is false, unlike Firebase, which
            // collects nothing while analytics collection is disabled.
            lock (Events) Events.Add(new KeyValuePair<string, string>(name, parameters));
            Debug.Log("[Firebase] " + name + (parameters == null ? "" : " " + parameters));
        }
    }
}
