// Stand-in for the Firebase analytics wrapper library (Telrania.Firebase.Analytics): the analytics client interface the game calls (written from its callers).
using System;

namespace Telrania.Firebase.Analytics
{
    /// <summary>
    /// The analytics client of the Firebase SDK wrapper: user identity, properties and events.
    /// </summary>
    public interface IFirebaseAnalyticsClient
    {
        void SetUserId(string userId);

        void SetUserProperty(string name, string property);

        void SetAnalyticsCollectionEnabled(bool isEnabled);

        void SetSessionTimeoutDuration(TimeSpan sessionDuration);

        void LogEvent(string name);

        void LogEvent(string name, string parameterName, int parameterValue);

        void LogEvent(string name, string parameterName, long parameterValue);

        void LogEvent(string name, string parameterName, float parameterValue);

        void LogEvent(string name, string parameterName, double parameterValue);

        void LogEvent(string name, string parameterName, string parameterValue);

        void LogEvent(string name, EventParameterBundle bundle);
    }
}
