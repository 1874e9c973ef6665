/*
 * Prepares the injected Firebase client and returns that same instance. Each Configure call
 * enables analytics collection and sets the user id from the server session's UserId as a string.
 */
using BB.Features.Communication;
using Telrania.Firebase.Analytics;

namespace BB.Features.Analytics.Firebase
{
	internal class FirebaseAnalyticsClientConfigurator: IFirebaseAnalyticsClientConfigurator
	{
		private readonly ServerSession _serverSession;
		private readonly IFirebaseAnalyticsClient _firebaseAnalyticsClient;

		public FirebaseAnalyticsClientConfigurator(ServerSession serverSession, IFirebaseAnalyticsClient firebaseAnalyticsClient)
		{
			_serverSession = serverSession;
			_firebaseAnalyticsClient = firebaseAnalyticsClient;
		}

		public IFirebaseAnalyticsClient Configure()
		{
			_firebaseAnalyticsClient.SetAnalyticsCollectionEnabled(true);
			_firebaseAnalyticsClient.SetUserId(_serverSession.UserId.ToString());
			return _firebaseAnalyticsClient;
		}
	}
}
