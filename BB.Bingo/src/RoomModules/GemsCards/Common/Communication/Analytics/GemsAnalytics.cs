/*
 * Reports minigame open and close as custom instrumentation events. Both go under the same event
 * name with a different action, together with the balance as it stands at send time.
 */
using BB.Features.Analytics.GameInstrumentation;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Analytics
{
    internal class GemsAnalytics : IGemsAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;
        private readonly IGemsCardsInfoProvider _gemsCardsInfoProvider;

        public GemsAnalytics(IGameInstrumentationFacade instrumentationFacade, IGemsCardsInfoProvider infoProvider)
        {
            _instrumentationFacade = instrumentationFacade;
            _gemsCardsInfoProvider = infoProvider;
        }

        public void SendMinigameOpened()
        {
            SendEvent("reveal_open");
        }

        public void SendMinigameClosed()
        {
            SendEvent("reveal_close");
        }

        private void SendEvent(string actionName)
        {
            // Balance is read when the event is sent, so an open event and the later close event
            // can carry different values if a purchase changed the balance in between.
            _instrumentationFacade.SendCustomEvent("reveal",
                new Dictionary<string, object>()
                {
                    { "action", actionName },
                    { "indication", _gemsCardsInfoProvider.Balance }
                }
            );
        }
    }
}
