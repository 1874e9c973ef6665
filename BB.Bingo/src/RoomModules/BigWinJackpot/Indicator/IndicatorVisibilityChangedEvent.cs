/*
 * Event carrying whether the jackpot indicator became visible or hidden.
 */
using BB.Controllers;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    public class IndicatorVisibilityChangedEvent : IEvent
    {
        public readonly bool Visible;

        public IndicatorVisibilityChangedEvent(bool visible)
        {
            Visible = visible;
        }
    }
}
