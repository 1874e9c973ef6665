/*
 * Reports community-popup clicks as a single custom event named "Community_Popup". The "action"
 * parameter tells the clicks apart.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.Community.Analytics
{
    public class CommunityPopupAnalytics : ICommunityPopupAnalytics
    {
        private const string CommunityPopupEventName = "Community_Popup";
        private const string SideMenuInstrumentationId = "Menu_Community_Clicked";
        
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public CommunityPopupAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SideMenuButtonClicked()
        {
            // The side-menu button is sent through the same path with a fixed id, so it shows up
            // as one more action value on the same event.
            LinkButtonClicked(SideMenuInstrumentationId);
        }

        public void LinkButtonClicked(string instrumentationId)
        {
            var parameters = new Dictionary<string, object>
            {
                ["action"] = instrumentationId,
            };

            _gameInstrumentationFacade.SendCustomEvent(CommunityPopupEventName, parameters);
        }
    }
}
