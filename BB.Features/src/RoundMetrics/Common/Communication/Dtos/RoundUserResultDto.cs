/*
 * Holds one round-result message payload as received; RoundMetricsDataConverter turns it into a
 * RoundUserResult.
 */
namespace BB.Features.RoundMetrics.Common.Communication.Dtos
{
    public class RoundUserResultDto
    {
        public string userId;
        public int cityId;
        public long ts;
        public string playerRoundId;
        public string sessionId;
        public string @event;
    }
}
