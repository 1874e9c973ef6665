/*
 * Event-bus message with a target user id, a duration in milliseconds and a Timestamp.
 */
using BB.EventBus;
using BB.Ixtalor;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpFogUsedDto : IEventBusEvent, ITimestampHolder
    {
        public string targetUserId;
        public int durationMs;
        public long Timestamp { get; set; }
    }
}
