/*
 * Turns each CCPA popup or toggle click into a custom "ccpa" instrumentation event whose only
 * payload is an action string. Each public method is a one-line call into the shared private
 * helper with its own fixed action.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.VideoAds.Ccpa.Analytics
{
    internal class CcpaAnalytics : ICcpaAnalytics
    {
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public CcpaAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void ReportPrivacyPolicyAcceptancePopupAcceptClicked()
        {
            ReportToGameInstrumentation("ccpa_approval_yes");
        }

        public void ReportPrivacyPolicyAcceptancePopupRefuseClicked()
        {
            ReportToGameInstrumentation("ccpa_approval_no");
        }

        public void ReportRefuseConfirmationPopupConfirmClicked()
        {
            ReportToGameInstrumentation("ccpa_canceled_yes");
        }

        public void ReportRefuseConfirmationPopupCancelClicked()
        {
            ReportToGameInstrumentation("ccpa_canceled_no");
        }

        public void ReportCcpaToggleClicked()
        {
            ReportToGameInstrumentation("ccpa_ads_toggle");
        }

        /// <summary>
        /// Builds a new one-entry dictionary for each call, so no event shares its payload object
        /// with another. A new kind of reported click needs only another public method that passes
        /// a new action string here.
        /// </summary>
        private void ReportToGameInstrumentation(string action)
        {
            var customEventData = new Dictionary<string, object>
            {
                ["action"] = action
            };
            _gameInstrumentationFacade.SendCustomEvent("ccpa", customEventData);
        }
    }
}
