/*
 * Reports save-up UI analytics, with each derived game supplying its name. Opening the game sends
 * an event named after the game, carrying the user id and a place label chosen by the open source.
 * A source without a label sends nothing.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Features.SaveUpGame.Analytics
{
    internal abstract class SaveUpUiAnalyticsBase : ISaveUpAnalytics
    {
        private const string OpenGameEventName = "open{0}Action";

        private const string UserIdKey = "user_id";
        private const string OpenPlaceKey = "place";
        
        protected readonly IGameInstrumentationFacade GameInstrumentationFacade;
        protected readonly GameSession GameSession;

        protected abstract string GameName { get; }
        
        /// <summary>
        /// Maps each open source to the label sent as the place parameter. A source missing from
        /// this map is not reported.
        /// </summary>
        private readonly IReadOnlyDictionary<SaveUpGameSource, string> _openSourcePlaceIdDictionary =
            new Dictionary<SaveUpGameSource, string>
            {
                [SaveUpGameSource.FeaturedDock] = "lobby",
                [SaveUpGameSource.BingoRoom] = "bcs",
                [SaveUpGameSource.DeepLink] = "deepLink"
            };

        protected SaveUpUiAnalyticsBase(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            GameInstrumentationFacade = gameInstrumentationFacade;
            GameSession = gameSession;
        }

        public void ReportOpenGame(SaveUpGameSource source)
        {
            if (_openSourcePlaceIdDictionary.TryGetValue(source, out var placeId))
            {
                // For example, GameName "Bank" yields the event "openBankAction".
                var eventName = string.Format(OpenGameEventName, GameName);
                var parameters = CreateOpenParameters(placeId);
                ReportToGameInstrumentation(eventName, parameters);
            }
        }

        private IReadOnlyDictionary<string, object> CreateOpenParameters(string placeId)
        {
            // The user id is read from the session profile when the event is built.
            return new Dictionary<string, object>
            {
                { UserIdKey, GameSession.UserProfile.UserId },
                { OpenPlaceKey, placeId }
            };
        }

        protected void ReportToGameInstrumentation(string eventName, IReadOnlyDictionary<string, object> parameters)
        {
            GameInstrumentationFacade.SendCustomEvent(eventName, parameters);
        }
    }
}
