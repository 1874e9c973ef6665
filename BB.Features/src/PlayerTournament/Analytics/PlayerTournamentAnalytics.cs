/*
 * Sends player tournament analytics to game instrumentation as custom events. Every event uses the
 * same event name, and each carries an action string naming what happened plus the current user id
 * from the game session. Open events choose their action from the source of the request, and only
 * openings from a bingo room attach a city id. All the public report methods go through the one
 * private helper that builds the parameter dictionary.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Analytics
{
    class PlayerTournamentAnalytics : IPlayerTournamentAnalytics
    {
        private const string PlayerTournamentEventName = "playerTournament";
        private const string PlayerTournamentOpenFromBcsAction = "player_tournament_open_from_bcs";
        private const string PlayerTournamentOpenFromLobbyAction = "player_tournament_open_from_lobby";
        private const string PlayerTournamentOpenFromDeepLinkAction = "player_tournament_open_from_deep_link";
        private const string PlayerTournamentCloseMainAction = "player_tournament_close_main";
        private const string PlayerTournamentOpenFromRulesAction = "player_tournament_open_from_rules";
        private const string PlayerTournamentCloseRulesAction = "player_tournament_close_rules";

        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";
        private const string CityIdKey = "cityId";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly GameSession _gameSession;

        public PlayerTournamentAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession = gameSession;
        }

        /// <summary>
        /// FeaturedDock and AuthIndex both count as lobby opens, and DeepLink and ClientMethod both
        /// count as deep-link opens. A source without a case here sends no event at all.
        /// </summary>
        public void ReportOpenPlayerTournament(OpenPlayerTournamentSource source, int? cityId)
        {
            switch (source)
            {
                case OpenPlayerTournamentSource.FeaturedDock:
                case OpenPlayerTournamentSource.AuthIndex:
                    ReportToGameInstrumentation(PlayerTournamentOpenFromLobbyAction);
                    break;

                case OpenPlayerTournamentSource.DeepLink:
                case OpenPlayerTournamentSource.ClientMethod:
                    ReportToGameInstrumentation(PlayerTournamentOpenFromDeepLinkAction);
                    break;

                case OpenPlayerTournamentSource.BingoRoom:
                    // Only this branch passes cityId on. For the other sources any cityId argument
                    // is ignored, so FeaturedDock with cityId 5 still sends only action and
                    // user_id.
                    ReportToGameInstrumentation(PlayerTournamentOpenFromBcsAction, cityId);
                    break;
            }
        }

        public void ReportClosePlayerTournament()
        {
            ReportToGameInstrumentation(PlayerTournamentCloseMainAction);
        }

        public void ReportOpenPlayerTournamentPaytable()
        {
            ReportToGameInstrumentation(PlayerTournamentOpenFromRulesAction);
        }

        public void ReportClosePlayerTournamentPaytable()
        {
            ReportToGameInstrumentation(PlayerTournamentCloseRulesAction);
        }

        /// <summary>
        /// The user id is read from the session's profile each time an event is sent, not cached in
        /// the constructor.
        /// </summary>
        private void ReportToGameInstrumentation(string action, int? cityId = null)
        {
            var eventParams = new Dictionary<string, object> {
                { ActionKey, action },
                { UserIdKey, _gameSession.UserProfile.UserId }
            };

            // A null cityId leaves the key out instead of sending a null value. BingoRoom with
            // cityId 7 gives the keys action, user_id and cityId=7.
            if (cityId.HasValue)
                eventParams.Add(CityIdKey, cityId);

            _gameInstrumentationFacade.SendCustomEvent(PlayerTournamentEventName, eventParams);
        }
    }
}
