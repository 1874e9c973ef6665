/*
 * Sends a hidden_objects custom event to game instrumentation when the game is opened. The event
 * carries an action name chosen by where the game was opened from, plus the current user id.
 * ReportOpenGame picks the action, and ReportToGameInstrumentation builds the parameter dictionary
 * and sends it.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame;

namespace BB.Features.HiddenObjects.Common.Communication.Analytics
{
    internal class HiddenObjectsAnalytics : IHiddenObjectsAnalytics
    {
        private const string EventName = "hidden_objects";
        private const string OpenFromLobbyActionName = "hidden_objects_open_from_lobby";
        private const string OpenFromBcsActionName = "hidden_objects_open_from_bcs";
        private const string OpenFromDeepLinkActionName = "hidden_objects_open_from_deep_link";
        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";
        
        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly GameSession _gameSession;
        
        public HiddenObjectsAnalytics(IGameInstrumentationFacade instrumentationFacade, GameSession gameSession)
        {
            _instrumentationFacade = instrumentationFacade;
            _gameSession = gameSession;
        }

        public void ReportOpenGame(SaveUpGameSource source)
        {
            // Only the featured dock, bingo room and deep link sources are reported, and any other
            // source returns without sending anything. For example, a FeaturedDock source sends
            // the action hidden_objects_open_from_lobby.
            switch (source)
            {
                case SaveUpGameSource.FeaturedDock:
                    ReportToGameInstrumentation(OpenFromLobbyActionName);
                    break;
                case SaveUpGameSource.BingoRoom:
                    ReportToGameInstrumentation(OpenFromBcsActionName);
                    break;
                case SaveUpGameSource.DeepLink:
                    ReportToGameInstrumentation(OpenFromDeepLinkActionName);
                    break;
                default:
                    return;
            }
        }
        
        private void ReportToGameInstrumentation(string actionName) {
            // The user id is read from the session at send time, so each event carries the profile
            // that is current at that moment.
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                { ActionKey, actionName },
                { UserIdKey, _gameSession.UserProfile.UserId }
            };
            _instrumentationFacade.SendCustomEvent(EventName, parameters);
        }
    }
}
