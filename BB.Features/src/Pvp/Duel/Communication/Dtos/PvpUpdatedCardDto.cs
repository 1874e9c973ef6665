/*
 * Event-bus message with one user's card updates, grouped into square collections, plus a
 * Timestamp.
 */
using BB.EventBus;
using BB.Ixtalor;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpUpdatedCardDto : IEventBusEvent, ITimestampHolder
    {
        public string userId;
        public PvpUpdatedSquaresCollectionDto[] updates;
        public long Timestamp { get; set; }
    }
}
