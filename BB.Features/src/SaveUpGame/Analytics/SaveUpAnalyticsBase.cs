/*
 * Reports analytics for a save-up game under one event name. Opening the game sends an event whose
 * action combines the event name with a suffix for where the game was opened from. Derived classes
 * can reuse the basic parameter builder and the send helper, which always sends under the same
 * event name.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Features.SaveUpGame.Analytics
{
    public class SaveUpAnalyticsBase
    {
        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";

        private const string OpenFromLobbyActionName = "{0}_open_from_lobby";
        private const string OpenFromBcsActionName = "{0}_open_from_bcs";
        private const string OpenFromDeepLinkActionName = "{0}_open_from_deep_link";
        
        protected readonly IGameInstrumentationFacade GameInstrumentationFacade;
        protected readonly GameSession GameSession;

        protected string EventName { get; }

        public SaveUpAnalyticsBase(string eventName, IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            EventName = eventName;
            GameInstrumentationFacade = gameInstrumentationFacade;
            GameSession = gameSession;
        }

        public void ReportOpenGame(SaveUpGameSource? source)
        {
            // A null or unlisted source leaves the action empty, but the event is still sent.
            var action = string.Empty;
            if (source.HasValue)
            {
                switch (source)
                {
                    case SaveUpGameSource.FeaturedDock:
                        // For example, EventName "game" gives the action "game_open_from_lobby".
                        action = string.Format(OpenFromLobbyActionName, EventName);
                        break;
                    case SaveUpGameSource.BingoRoom:
                        action = string.Format(OpenFromBcsActionName, EventName);
                        break;
                    case SaveUpGameSource.DeepLink:
                        action = string.Format(OpenFromDeepLinkActionName, EventName);
                        break;
                }
            }
            ReportToGameInstrumentation(CreateBasicParameters(action));
        }

        /// <summary>
        /// The user id is read from the session profile each time an event is built.
        /// </summary>
        protected Dictionary<string, object> CreateBasicParameters(string action)
        {
            return new Dictionary<string, object>
            {
                { ActionKey, action },
                { UserIdKey, GameSession.UserProfile.UserId }
            };
        }

        /// <summary>
        /// Every event goes out under EventName; only the parameters vary.
        /// </summary>
        protected void ReportToGameInstrumentation(Dictionary<string, object> parameters)
        {
            GameInstrumentationFacade.SendCustomEvent(EventName, parameters);
        }
    }
}
