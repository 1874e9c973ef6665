/*
 * Event-bus message with an array of ball numbers and a Timestamp.
 */
using BB.EventBus;
using BB.Ixtalor;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpBallsDto : IEventBusEvent, ITimestampHolder
    {
        public int[] numbers;
        public long Timestamp { get; set; }
    }
}
