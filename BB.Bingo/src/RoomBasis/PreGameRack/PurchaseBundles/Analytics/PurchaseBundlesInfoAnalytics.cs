/*
 * Sends analytics for clicks in the purchase bundles info rack. Every report is one custom event
 * under a fixed event name and carries the action string and the current user id.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.ExplanationVideo.Common;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Analytics
{
    internal class PurchaseBundlesInfoAnalytics : IPurchaseBundlesInfoAnalytics
    {
        private const string EventName = "bcs_preloader";
        private const string BcsPreloaderActivationActionName = "bcs_preloader_activation";
        private const string BcsPreloaderButtonActionName = "bcs_preloader_button_{0}";
        private const string ActionKey = "action";
        private const string UserIdKey = "user_id";
        /// <summary>
        /// Offsets added to the tab button id before it is formatted into the action name.
        /// </summary>
        private const int InitialButtonNumberWithVideo = 1;
        private const int InitialButtonNumberWithoutVideo = 2;

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly GameSession _gameSession;
        private readonly IExplanationVideoInfoProvider _explanationVideoInfoProvider;

        public PurchaseBundlesInfoAnalytics(
            IGameInstrumentationFacade gameInstrumentationFacade,
            GameSession gameSession,
            IExplanationVideoInfoProvider explanationVideoInfoProvider)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _gameSession = gameSession;
            _explanationVideoInfoProvider = explanationVideoInfoProvider;
        }

        public void ReportClickTabButton(int buttonId)
        {
            // Button numbering starts at 1 when the explanation video is active and at 2 when it
            // is not. For example, buttonId 0 gives action bcs_preloader_button_2 without the
            // video and bcs_preloader_button_1 with it.
            var actionNumber = buttonId + (_explanationVideoInfoProvider.IsActive
                                       ? InitialButtonNumberWithVideo
                                       : InitialButtonNumberWithoutVideo);
            ReportToGameInstrumentation(string.Format(BcsPreloaderButtonActionName, actionNumber));
        }

        public void ReportClickBcsInfo()
        {
            ReportToGameInstrumentation(BcsPreloaderActivationActionName);
        }

        private void ReportToGameInstrumentation(string action)
        {
            // The property keys are action and user_id, and a new dictionary is built for each
            // report.
            var eventPropertyDictionary = new Dictionary<string, object>
            {
                [ActionKey] = action,
                [UserIdKey] = _gameSession.UserProfile.UserId
            };

            _gameInstrumentationFacade.SendCustomEvent(EventName, eventPropertyDictionary);
        }
    }
}
