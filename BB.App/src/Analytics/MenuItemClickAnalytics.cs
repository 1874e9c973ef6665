/*
 * Sends one analytics event when the support button is clicked. The event carries a fixed name and
 * a single property that pairs a user-action key with the constant id below. It goes out through
 * the injected instrumentation facade.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.App.Analytics
{
    public interface IMenuItemClickAnalytics
    {
        void SendSupportButtonClick();
    }
    
    public class MenuItemClickAnalytics : IMenuItemClickAnalytics
    {
        private const string SupportClickEventName = "clickToSupportButtonAction";
        private const string DimUserActionGIDActionKey = "dimuiuseractiongid";
        private const int SupportDimUserActionGID = 2106;
        
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public MenuItemClickAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SendSupportButtonClick()
        {
            // A new dictionary is built on every call, so each event is sent with its own property
            // set. That set holds exactly one entry, SupportDimUserActionGID stored under
            // DimUserActionGIDActionKey.
            var properties = new Dictionary<string, object>
            {
                [DimUserActionGIDActionKey] = SupportDimUserActionGID
            };

            _gameInstrumentationFacade.SendCustomEvent(SupportClickEventName, properties);
        }
    }
}
