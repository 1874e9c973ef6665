/*
 * Immutable round result built from a message payload; the payload's long timestamp becomes a
 * DateTime in the constructor.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.RoundMetrics.Models
{
    public class RoundUserResult
    {
        public readonly string UserId;
        public readonly int CityId;
        public readonly DateTime DateTime;
        public readonly string PlayerRoundId;
        public readonly string SessionId;
        public readonly string Event;

        public RoundUserResult(string userId, int cityId, long timestamp, string playerRoundId, string sessionId, string @event)
        {
            UserId = userId;
            CityId = cityId;
            // ServerTime.Now is read at construction and passed to the conversion, so the stored
            // DateTime depends on when the object is built.
            DateTime = timestamp.ToServerAdjustedDateTime(ServerTime.Now);
            PlayerRoundId = playerRoundId;
            SessionId = sessionId;
            Event = @event;
        }
    }
}
