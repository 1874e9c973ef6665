/*
 * Reports that the Catch and Fire pre-round maximized mode was shown, as a single custom
 * "catch_and_fire" instrumentation event.
 */
using BB.Bingo.Common.Session;
using BB.Features.Analytics.GameInstrumentation;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Communication.Analytics
{
    internal class CatchAndFireAnalytics : ICatchAndFireAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly IBingoSession _bingoSession;

        public CatchAndFireAnalytics(IGameInstrumentationFacade instrumentationFacade, IBingoSession bingoSession)
        {
            _instrumentationFacade = instrumentationFacade;
            _bingoSession = bingoSession;
        }

        public void SendPreRoundMaximizedModEvent()
        {
            // The city id is read from the session at send time, so each event carries the city
            // that is current when it fires.
            var attributes = new Dictionary<string, object>
            {
                ["action"] = "catch_and_fire_maximized_mod_shown",
                ["cityId"] = _bingoSession.City.Id
            };
            _instrumentationFacade.SendCustomEvent("catch_and_fire", attributes);
        }
    }
}
