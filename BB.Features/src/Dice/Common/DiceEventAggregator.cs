/*
 * Holds shared event sources for dice minigame signals, so code holding this instance can raise
 * and subscribe to meeple movement, auto-roll start and stop, dice hiding and reward collection.
 */
using Core.Events;
using Core.Utils;
using Facebook.Common;

namespace BB.Features.Dice.Common
{
    internal class DiceEventAggregator
    {
        public readonly EventSource<int> MeepleMoving = new EventSource<int>();
        public readonly EventSource AutoRollStarted = new EventSource();
        public readonly EventSource AutoRollStopped = new EventSource();
        public readonly AsyncEvent HideDiceRequested = new AsyncEvent();
        public readonly AsyncEvent RewardsCollected = new AsyncEvent();
    }
}
