/*
 * Sends a "passport" custom event to game instrumentation when the passport opens. The event
 * carries the action name and the user id of the session's current profile.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Features.Passport.Analytics
{
	internal class PassportAnalytics : IPassportAnalytics
	{
		private const string PassportEventName = "passport";
		private const string PassportOpenAction = "open_passport";

		private const string ActionKey = "action";
		private const string UserIdKey = "user_id";
		
		private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
		private readonly GameSession _gameSession;


		public PassportAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
		{
			_gameInstrumentationFacade = gameInstrumentationFacade;
			_gameSession = gameSession;
		}

		public void ReportOpenPassport()
		{
			ReportToGameInstrumentation(PassportOpenAction);
		}

		/// <summary>
		/// Builds fresh parameters on every report, so each event gets the user id current at that
		/// moment rather than one captured at construction.
		/// </summary>
		private void ReportToGameInstrumentation(string action)
		{

			var customParameters = new Dictionary<string, object>
			{
				{ActionKey, action},
				{UserIdKey, _gameSession.UserProfile.UserId}
			};

			_gameInstrumentationFacade.SendCustomEvent(PassportEventName, customParameters);
		}
	}
}
