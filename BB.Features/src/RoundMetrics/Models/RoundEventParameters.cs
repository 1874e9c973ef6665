/*
 * Immutable set of values for one round-completion analytics event, built by
 * RoundMetricsController from a RoundUserResult and the optional summary dates. All times are
 * stored as Unix-time longs.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.RoundMetrics.Models
{
    public class RoundEventParameters
    {
        public readonly string UserId;
        public readonly int CityId;
        public readonly string SessionId;
        public readonly string PlayerRoundId;
        /// <summary>
        /// Despite its name, this is a long: the result's DateTime after ToUnixTime.
        /// </summary>
        public readonly long DateTime;
        public readonly string Event;
        public readonly bool IsInTime;
        /// <summary>
        /// Already Unix time when passed in; both summary timestamps are 0 when the repository had
        /// no dates.
        /// </summary>
        public readonly long RoundSummaryStartedTs;
        public readonly long RoundSummaryCompletedTs;

        public RoundEventParameters(string userId, int cityId, string sessionId, string playerRoundId, DateTime dateTime, string @event, bool isInTime,long roundSummaryStartedTs, long roundSummaryCompletedTs)
        {
            UserId = userId;
            CityId = cityId;
            SessionId = sessionId;
            PlayerRoundId = playerRoundId;
            DateTime = dateTime.ToUnixTime();
            Event = @event;
            IsInTime = isInTime;
            RoundSummaryStartedTs = roundSummaryStartedTs;
            RoundSummaryCompletedTs = roundSummaryCompletedTs;
        }
    }
}
