/*
 * Info response variant that adds a string error field.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Dto.Zuul
{
    public class GetBingoPointsInfoZuulResponse : GetBingoPointsInfoResponse
    {
        public string error;
    }
}
