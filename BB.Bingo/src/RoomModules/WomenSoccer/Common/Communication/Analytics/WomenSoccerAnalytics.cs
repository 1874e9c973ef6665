/*
 * Builds one analytics event for the mini-game disconnection popup and passes it to the
 * instrumentation facade. The city id is read from the bingo session when the method runs, so it
 * reflects the city that is current at send time.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Analytics
{
    /// <summary>
    /// Sends mini-game analytics under the event name "aim", with the city id sent as a string.
    /// </summary>
    internal class WomenSoccerAnalytics : IWomenSoccerAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly IBingoSession _bingoSession;

        public WomenSoccerAnalytics(IGameInstrumentationFacade instrumentationFacade, IBingoSession bingoSession)
        {
            _instrumentationFacade = instrumentationFacade;
            _bingoSession = bingoSession;
        }

        public void SendMiniGameDisconnectionPopupSubmitted()
        {
            // The property keys are sent exactly as written, so renaming one changes the data the
            // analytics side receives.
            var eventProperties = new Dictionary<string, object>
            {
                { "action", "disconnection_popup_submit" },
                { "cityId", _bingoSession.City.Id.ToString() }
            };

            _instrumentationFacade.SendCustomEvent("aim", eventProperties);
        }
    }
}
