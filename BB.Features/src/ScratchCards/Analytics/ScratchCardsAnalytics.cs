/*
 * Reports scratch-card screen actions as custom game instrumentation events. Each public method
 * chooses an action string and sends it under one of two event names. Opening, closing and rules
 * actions go under the meta-challenge name, and the flash-scratch toggle goes under a separate
 * name. Every event carries two fields: the action and the current user id from the game session.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame;

namespace BB.Features.ScratchCards.Analytics
{
    internal class ScratchCardsAnalytics : IScratchCardsAnalytics
    {
        /// <summary>
        /// Event name shared by the open, close and rules actions.
        /// </summary>
        private const string MetaChallengeEventName = "metaChallenge";

        /// <summary>
        /// Event name used only for the flash-scratch toggle actions.
        /// </summary>
        private const string ScratchCardsEventName = "reveal";

        private const string OpenFromFeatureDockAction    = "meta_challenge_open_feature_dock";
        private const string OpenFromDeepLinkAction       = "meta_challenge_open_from_deeplink";
        private const string OpenFromBcsAction            = "meta_challenge_open_from_bcs";
        private const string CloseAction                  = "meta_challenge_close_main";
        private const string OpenRulesAction              = "meta_challenge_open_rules";
        private const string CloseRulesAction             = "meta_challenge_close_rules";
        private const string FlashScratchTurnOn           = "reveal_flash_turned_on";
        private const string FlashScratchTurnOff          = "reveal_flash_turned_off";

        /// <summary>
        /// Keys of the two fields sent with every event.
        /// </summary>
        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly GameSession                _gameSession;

        public ScratchCardsAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession               = gameSession;
        }

        /// <summary>
        /// Each known source maps to its own open action; for example, BingoRoom sends the bcs open
        /// action. A source that no case matches sends nothing.
        /// </summary>
        public void ReportOpen(SaveUpGameSource source)
        {
            switch (source)
            {
                case SaveUpGameSource.FeaturedDock:
                    ReportMetaChallengeEvent(OpenFromFeatureDockAction);
                    break;
                case SaveUpGameSource.BingoRoom:
                    ReportMetaChallengeEvent(OpenFromBcsAction);
                    break;
                case SaveUpGameSource.DeepLink:
                    ReportMetaChallengeEvent(OpenFromDeepLinkAction);
                    break;
            }
        }

        public void ReportClose()
        {
            ReportMetaChallengeEvent(CloseAction);
        }

        public void ReportOpenRules()
        {
            ReportMetaChallengeEvent(OpenRulesAction);
        }

        public void ReportCloseRules()
        {
            ReportMetaChallengeEvent(CloseRulesAction);
        }

        public void ReportToggleFlashScratch(bool isTurnOn)
        {
            // True sends the turned-on action, and false sends the turned-off action.
            ReportScratchCardsEvent(isTurnOn ? FlashScratchTurnOn : FlashScratchTurnOff);
        }

        private void ReportMetaChallengeEvent(string action)
        {
            ReportToGameInstrumentation(MetaChallengeEventName, action);
        }
        private void ReportScratchCardsEvent(string action)
        {
            ReportToGameInstrumentation(ScratchCardsEventName, action);
        }

        private void ReportToGameInstrumentation(string eventName, string action)
        {
            // The user id is read from the session at each send, so it reflects the profile at the
            // time of the event.
            var dict = new Dictionary<string, object>
            {
                [ActionKey] = action,
                [UserIdKey] = _gameSession.UserProfile.UserId
            };
            _gameInstrumentationFacade.SendCustomEvent(eventName, dict);
        }
    }
}
