/*
 * Holds the three event channels that parts of the mode share: arrived daubs keyed by an int id,
 * arrived modifier effects, and released effect cells.
 */
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using Core;
using Core.Events;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal class DaubByColorEventAggregator
    {
        public readonly EventSource<int> DaubArrived = new EventSource<int>();

        public readonly HistoricalEventSource<DaubByColorModifierModel> EffectArrived = new HistoricalEventSource<DaubByColorModifierModel>();

        public readonly EventSource<DaubByColorDaubedCellModel> EffectReleased = new EventSource<DaubByColorDaubedCellModel>();
    }
}
