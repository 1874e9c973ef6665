/*
 * Sends analytics for the next-city popup. Each public method passes its fixed action text to one
 * helper. That helper sends a custom event named by UiActionEventName with a single action entry
 * holding the text. The impression, click and close calls differ only in the text they send.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Analytics
{
    public class ToNextCityPopupAnalytics : IToNextCityPopupAnalytics
    {
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private const string ActionParameter = "action";
        private const string UiActionEventName = "ftue";

        private const string GoToNextCityPopupImpression = "FTUE – Go to Next City After Completion Popup – Impression";
        private const string GoToNextCityPopupClick = "FTUE – Go to Next City After Completion Popup – Click";
        private const string GoToNextCityPopupClose = "FTUE – Go to Next City After Completion Popup – Close";

        [UsedImplicitly]
        public ToNextCityPopupAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SendGoToNextCityPopupImpression()
        {
            SendUiAction(GoToNextCityPopupImpression);
        }

        public void SendGoToNextCityPopupClick()
        {
            SendUiAction(GoToNextCityPopupClick);
        }

        public void SendGoToNextCityPopupClose()
        {
            SendUiAction(GoToNextCityPopupClose);
        }
        private void SendUiAction(string message)
        {
            // A new dictionary is built per call, so each event carries exactly one parameter.
            _gameInstrumentationFacade.SendCustomEvent(UiActionEventName, new Dictionary<string, object>
            {
                [ActionParameter] = message
            });
        }
    }
}
