/*
 * Sends feature analytics for bookmark clicks through game instrumentation. Both public methods
 * send the same custom event name with an action value that tells a normal click from a locked
 * one, plus the current user id.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Features.FeaturedDocks.Analytics
{
    internal class FeaturedDocksAnalytics : IFeaturedDocksAnalytics
    {
        private const string EventName = "elite_zone_bookmark";
        private const string EliteBookmarkClickActionName = "elite_zone_bookmark_click";
        private const string EliteBookmarkLockedClickActionName = "elite_zone_bookmark_locked_click";
        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";
        
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly GameSession _gameSession;

        public FeaturedDocksAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession = gameSession;
        }

        public void ReportEliteBookmarkClick()
        {
            ReportToGameInstrumentation(EliteBookmarkClickActionName);
        }
        
        public void ReportEliteBookmarkLockedClick()
        {
            ReportToGameInstrumentation(EliteBookmarkLockedClickActionName);
        }

        /// <summary>
        /// The user id is read from the session at the moment the event is sent, not when this
        /// object is constructed.
        /// </summary>
        private void ReportToGameInstrumentation(string action)
        {
            var data = new Dictionary<string, object>
            { 
                [ActionKey] = action,
                [UserIdKey] = _gameSession.UserProfile.UserId
            };
            _gameInstrumentationFacade.SendCustomEvent(EventName, data);
        }
    }
}
