// Stand-in for the Firebase analytics wrapper library's Android client (Telrania.Firebase.Analytics.Android): keeps nothing, sends nothing (no Firebase here).
using System;

namespace Telrania.Firebase.Analytics.Android
{
    /// <summary>
    /// The Android analytics client: every call is accepted and dropped.
    /// </summary>
    public class FirebaseAnalyticsClient : IFirebaseAnalyticsClient
    {
        public void SetUserId(string userId) { }

        public void SetUserProperty(string name, string property) { }

        public void SetAnalyticsCollectionEnabled(bool isEnabled) { }

        public void SetSessionTimeoutDuration(TimeSpan sessionDuration) { }

        public void LogEvent(string name) { }

        public void LogEvent(string name, string parameterName, int parameterValue) { }

        public void LogEvent(string name, string parameterName, long parameterValue) { }

        public void LogEvent(string name, string parameterName, float parameterValue) { }

        public void LogEvent(string name, string parameterName, double parameterValue) { }

        public void LogEvent(string name, string parameterName, string parameterValue) { }

        public void LogEvent(string name, EventParameterBundle bundle) { }
    }
}
