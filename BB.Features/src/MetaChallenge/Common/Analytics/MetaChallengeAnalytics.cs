/*
 * Sends meta challenge UI actions to game instrumentation. Every report is one custom event under
 * a single event name. Its data holds the action string and the user id from the game session.
 * Opening from the featured dock and opening from any of three deeplink sources map to two
 * different actions. Closing the challenge and opening or closing the rules each have their own
 * action.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Features.MetaChallenge.Common.Analytics
{
    internal class MetaChallengeAnalytics : IMetaChallengeAnalytics
    {
        private const string MetaChallengeEventName = "metaChallenge";

        private const string MetaChallengeOpenFromFeatureDockAction = "meta_challenge_open_feature_dock";
        private const string MetaChallengeOpenFromDeeplinkAction = "meta_challenge_open_from_deeplink";
        private const string MetaChallengeCloseAction = "meta_challenge_close_main";
        private const string MetaChallengeOpenRulesAction = "meta_challenge_open_rules";
        private const string MetaChallengeCloseRulesAction = "meta_challenge_close_rules";

        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly GameSession _gameSession;

        public MetaChallengeAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession = gameSession;
        }

        /// <summary>
        /// Sources other than the four listed send nothing.
        /// </summary>
        public void ReportOpenMetaChallenge(OpenMetaChallengeSource source)
        {
            switch (source)
            {    
                case OpenMetaChallengeSource.FeaturedDock:
                    ReportToGameInstrumentation(MetaChallengeOpenFromFeatureDockAction);
                    break;
                case OpenMetaChallengeSource.AutomationDeeplink:
                case OpenMetaChallengeSource.MobearnDeeplink:
                case OpenMetaChallengeSource.FavoriteGamesDeeplink:
                    ReportToGameInstrumentation(MetaChallengeOpenFromDeeplinkAction);
                    break;
                default:
                    return;
            }
        }

        public void ReportCloseMetaChallenge()
        {
            ReportToGameInstrumentation(MetaChallengeCloseAction);
        }

        public void ReportOpenMetaChallengeRules()
        {
            ReportToGameInstrumentation(MetaChallengeOpenRulesAction);
        }

        public void ReportCloseMetaChallengeRules()
        {
            ReportToGameInstrumentation(MetaChallengeCloseRulesAction);
        }
        
        /// <summary>
        /// The user id is read on each report, so it follows the session's current profile.
        /// </summary>
        private void ReportToGameInstrumentation(string action)
        {
            var gameInstrumentationEventName = MetaChallengeEventName;
            var eventData = new Dictionary<string, object>
            {
                [ActionKey] = action,
                [UserIdKey] = _gameSession.UserProfile.UserId,
            };

            _gameInstrumentationFacade.SendCustomEvent(gameInstrumentationEventName, eventData);
        }
    }
}
