/*
 * Base event that holds the duration of a fog powerup. The millisecond count is converted once to
 * a TimeSpan that the user and opponent fog events share.
 */
using System;
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Events
{
    internal abstract class PvpFogPowerupUsedEvent : IEventBusEvent
    {
        public readonly TimeSpan Duration;

        protected PvpFogPowerupUsedEvent(int durationMs)
        {
            Duration = TimeSpan.FromMilliseconds(durationMs);
        }
    }
}
