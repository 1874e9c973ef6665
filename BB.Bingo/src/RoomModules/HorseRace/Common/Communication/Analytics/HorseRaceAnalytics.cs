/*
 * Sends one custom analytics event with the fixed arguments horse_race, action and
 * opening_milestones_trail_bar when the pre-round widget is maximized.
 */
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomModules.HorseRace.Common.Communication.Analytics
{
    internal class HorseRaceAnalytics : IHorseRaceAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;

        public HorseRaceAnalytics(IGameInstrumentationFacade instrumentationFacade)
        {
            _instrumentationFacade = instrumentationFacade;
        }

        public void SendPreRoundWidgetMaximized()
        {
            _instrumentationFacade.SendCustomEvent("horse_race", "action", "opening_milestones_trail_bar");
        }
    }
}
