/*
 * Info response holding the contests data and the turn-off timestamp, which the converter turns
 * into CloseDate.
 */
using BB.Features.Communication.Friends.Dto;
using BB.Features.Zuul;

namespace BB.Features.BingoPoints.BingoPointsService.Dto
{
    public class GetBingoPointsInfoResponse : GatewayZuulErrorResponse
    {
        public ContestsDto contests;
        public long turnOffDateTs;
    }
}
