/*
 * No-op implementation of IFirebaseAnalyticsClient. Every member, including each LogEvent
 * overload, discards its arguments and returns without effect. Code that holds this client
 * therefore records no user id, property, session timeout or event, and none of these calls can
 * fail from inside this class.
 */
using System;
using Telrania.Firebase.Analytics;

namespace BB.Features.Analytics.Firebase
{
	internal class FirebaseAnalyticsClientStub : IFirebaseAnalyticsClient
	{
		public void SetUserId(string userId)
		{
		}

		public void SetUserProperty(string name, string property)
		{
		}

		public void SetAnalyticsCollectionEnabled(bool isEnabled)
		{
		}

		public void SetSessionTimeoutDuration(TimeSpan sessionDuration)
		{
		}

		public void LogEvent(string name)
		{
		}

		public void LogEvent(string name, string parameterName, int parameterValue)
		{
		}

		public void LogEvent(string name, string parameterName, long parameterValue)
		{
		}

		public void LogEvent(string name, string parameterName, float parameterValue)
		{
		}

		public void LogEvent(string name, string parameterName, double parameterValue)
		{
		}

		public void LogEvent(string name, string parameterName, string parameterValue)
		{
		}

		public void LogEvent(string name, EventParameterBundle bundle)
		{
		}
	}
}
