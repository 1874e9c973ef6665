/*
 * Sends analytics for the progressive bingo widget through the injected game instrumentation
 * facade, turning the opening of the milestones trail bar into a single custom event built from
 * three fixed strings.
 */
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal class BingoProgressiveAnalytics : IBingoProgressiveAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;

        public BingoProgressiveAnalytics(IGameInstrumentationFacade instrumentationFacade)
        {
            _instrumentationFacade = instrumentationFacade;
        }

        public void SendOpeningMilestonesTrailBarWidget()
        {
            _instrumentationFacade.SendCustomEvent("bingo_progressive",
                "action",
                "opening_milestones_trail_bar");
        }
    }
}
